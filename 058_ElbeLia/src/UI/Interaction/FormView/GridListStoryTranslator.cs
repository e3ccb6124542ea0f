/*
 * Is the top of the grid-list hierarchy: it turns a set of scenes into groups, with each group
 * built through the overridable CreateSceneGroup, and optionally leaves out one scene. Groups are
 * created lazily on the first read of GridListGroups and then kept, so derived constructors have
 * finished and their fields, such as a quiz, are set before CreateSceneGroup runs. Disposing the
 * translator disposes every group it created.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using ElbeLia.Design;
using ElbeLia.Properties;
using Zaldaren.Design;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.UI.Interaction.FormView
{
    public class GridListStoryTranslator : DisposableBase, IGridListProject
    {
        public GridListStoryTranslator(IScenes scenes)
        {
            this.scenes = scenes;
        }

        public GridListStoryTranslator(IScenes scenes, IScene sceneToHide) : this(scenes)
        {
            this.scenetohide = sceneToHide;
        }

        private readonly IScenes scenes;
        private readonly IScene scenetohide;

        protected virtual IGridListGroup CreateSceneGroup(IScene scene)
        {
           return new GridListSceneTranslator(scene);
        }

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

        private readonly List<IGridListGroup> groups = new List<IGridListGroup>();

        public IGridListGroup[] GridListGroups
        {
            get
            {
                // Builds the groups only while the list is empty; if every scene returned null,
                // the list stays empty and the build runs again on the next read.
                if (groups.Count < 1)
                {
                    foreach (IScene scene in this.scenes)
                    {
                        if (scene != this.scenetohide)
                        {
                            IGridListGroup newscenetranslator = CreateSceneGroup(scene);
                            if (newscenetranslator != null)
                                groups.Add(newscenetranslator);
                        }
                    }
                }
                // Returns a copy, so callers cannot change the cached list.
                return groups.ToArray();
            }
        }

        private void DisposeGroups()
        {
            // Each group is cast to GridListSceneTranslator, which the groups built in this
            // hierarchy derive from.
            foreach (GridListSceneTranslator translator in groups)
            {
                translator.Dispose();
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
