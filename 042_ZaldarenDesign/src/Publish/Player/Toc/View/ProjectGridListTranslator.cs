/*
 * Adapts a project to the grid list's IGridListProject interface. At construction it wraps each
 * scene, in order, in a SceneGridListGroup. Scenes added to or removed from the project later are
 * not reflected.
 */
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class ProjectGridListTranslator : IGridListProject
    {
        private List<SceneGridListGroup> scenes = new List<SceneGridListGroup>();

        public ProjectGridListTranslator(IProject project)
        {
            CreateGroups(project);
        }

        private void CreateGroups(IProject project)
        {
            // A null project or null Scenes collection leaves the group list empty instead of
            // failing.
            if (null != project && null != project.Scenes)
                scenes.AddRange(project.Scenes.Select(scene => new SceneGridListGroup(scene)));
        }

        #region IGridListProject

        public string Title
        {
            get
            {
                // The title is always the Project resource string, and assignments are ignored.
                return Resources.Project;
            }
            set
            {
            }
        }

        public IGridListGroup[] GridListGroups
        {
            get
            {
                // A fresh array is built on each read, so callers cannot add or remove groups
                // through it.
                var groups = this.scenes.ToArray();
                return groups;
            }
        }
        #endregion
    }
}
