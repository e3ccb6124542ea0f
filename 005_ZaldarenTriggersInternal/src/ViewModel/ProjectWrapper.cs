using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Slide = Zaldaren.Design.Slide;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Adapts the design project to IProject. Scenes is rebuilt as a new list of new wrappers on
    /// every read.
    /// </summary>
    internal sealed class ProjectWrapper : IProject
    {
        private readonly Design.IProject project;

        public IEnumerable<IScene> Scenes => project.Scenes.Select(scene => new SceneWrapper(scene)).Cast<IScene>().ToList();

        public ISlide FindSlideFromGuid(Guid guid)
        {
            Slide slide = project.FindSlideFromGuid(guid);
            // A missing slide is returned as null, not as a wrapper around null.
            if (slide == null)
            {
                return null;
            }
            return new SlideWrapper(slide);
        }

        public ProjectWrapper(Zaldaren.Design.IProject project)
        {
            this.project = project;
        }
    }

    /// <summary>
    /// Scene adapter; Slides, like Scenes, builds fresh wrappers on each access, so wrappers cannot
    /// be compared by reference.
    /// </summary>
    internal sealed class SceneWrapper : IScene
    {
        private readonly Scene scene;

        public IEnumerable<ISlide> Slides => scene.Slides.Select(slide => new SlideWrapper(slide)).Cast<ISlide>().ToList();

        public string DisplayName => scene.DisplayName;

        public Guid Guid => scene.Guid;

        public SceneWrapper(Scene scene)
        {
            this.scene = scene;
        }
    }
}
