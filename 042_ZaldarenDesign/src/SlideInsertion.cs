/*
 * Inserts slides produced by an ISlideSource into the selected scene, or into the current slide's
 * scene, placing them right after the current slide or at the end. Project file events are
 * suspended while the slides are created and indexed, and resumed in a finally block. After that,
 * only the first new slide is reported as added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    public sealed class SlideInsertion : ISlideInsertion
    {
        private readonly ISelection<IScene> sceneSelection;
        private readonly ISelection<ISlide> slideSelection;
        
        public SlideInsertion(ISelection<IScene> sceneSelection, ISelection<ISlide> slideSelection)
        {
            this.sceneSelection = sceneSelection;
            this.slideSelection = slideSelection;
        }

        public IEnumerable<ISlide> Execute(IProjectFileEvents projectFileEvents, ISlideSource slideSource)
        {
            IEnumerable<ISlide> slides = Enumerable.Empty<ISlide>();
            IScene scene = sceneSelection.Current ?? slideSelection.Current?.Scene;

            if (scene == null)
            {
                return slides;
            }

            // Example: with the current slide at index 2, three new slides get indices 3, 4 and 5.
            int startIndex = slideSelection.Current != null ? slideSelection.Current.Index + 1 : scene.Slides.Count();

            projectFileEvents.Suspend();

            try
            {
                // ToList runs Create once, so the loop, Any and First do not call it again. If
                // Create throws, slides stays empty and nothing is reported.
                slides = slideSource.Create(scene).ToList();

                foreach (var slide in slides)
                {
                    slide.Index = startIndex++;
                }
            }

            finally
            {
                projectFileEvents.Resume();

                // Ensure that the notify slide insert methods are last.
                if (slides.Any())
                {
                    projectFileEvents.NotifySlideAdded(slides.First());
                }
            }

            return slides;
        }
    }
}
