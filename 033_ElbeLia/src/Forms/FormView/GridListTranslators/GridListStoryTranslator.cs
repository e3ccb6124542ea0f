/*
 * Turns a project's scenes into grid-list groups, one per scene, leaving out an optional hidden
 * scene. Groups are created through CreateSceneGroup, which subclasses override, on the first read
 * of GridListGroups. They are then kept for the translator's lifetime, and disposing the
 * translator disposes them.
 */
using Zaldaren.Dialogs;
using Zaldaren.Properties;
using ElbeLia.Forms;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public class GridListStoryTranslator : DisposableBase, IGridListProject
    {
        private readonly IScenes scenes;
        /// <summary>
        /// Scene left out of the groups. It is null when the one-argument constructor is used.
        /// </summary>
        private readonly IScene scenetohide;
        private readonly List<IGridListGroup> groups = new List<IGridListGroup>();

        public GridListStoryTranslator(IScenes scenes)
        {
            this.scenes = scenes;
        }

        public GridListStoryTranslator(IScenes scenes, IScene sceneToHide) : this (scenes)
        {
            this.scenetohide = sceneToHide;
        }

        /// <summary>
        /// Title edits go to the project's title, not to this translator.
        /// </summary>
        public string Title
        {
            get
            {
                return scenes.Project.Title;
            }

            set
            {
                scenes.Project.Title = value;
            }
        }


        public IGridListGroup[] GridListGroups
        {
            get
            {
                // Groups are built only while the list is empty, so scenes added later do not
                // appear. When no scene qualifies, each read tries again.
                if (groups.Count < 1)
                {
                    foreach (IScene scene in scenes)
                    {
                        if (scene != scenetohide)
                        {
                            groups.Add(CreateSceneGroup(scene));
                        }
                    }
                }
                return groups.ToArray();
            }
        }

        protected virtual IGridListGroup CreateSceneGroup(IScene scene)
        {
            return new GridListSceneTranslator(scene);
        }

        private void DisposeGroups()
        {
            // The cast relies on every group coming from CreateSceneGroup. Each version of it here
            // returns GridListSceneTranslator or a subclass.
            foreach (GridListSceneTranslator igt in groups)
            {
                igt.Dispose();
            }
        }

        protected override void DisposeManagedResources()
        {
            DisposeGroups();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
