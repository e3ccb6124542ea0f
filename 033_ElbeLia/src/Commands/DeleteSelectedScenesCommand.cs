/*
 * Deletes every scene in the current scene selection after a single warning. All removals are
 * grouped into one undo step, and the current scene and slide are cleared afterwards. The
 * selection comes from an ISelectedScenesProvider resolved from the Autofac container on each
 * access.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Autofac;
using System.Linq;
using StrRes = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public class DeleteSelectedScenesCommand : BaseCommand
    {
        public override string Text => string.Empty;

        public override string ToolTipTitle => string.Empty;

        private ISelectedScenesProvider SelectedScenesProvider => Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISelectedScenesProvider>();

        protected override void OnExecute(params object[] values)
        {
            // The selection is copied into a list, so the count is taken once and the loop walks a
            // fixed snapshot while scenes are removed. An empty selection returns without a
            // prompt.
            var selection = this.SelectedScenesProvider.SelectedScenes.ToList();
            if (!selection.Any()) { return; }

            // For example, three selected scenes get the plural message formatted with 3 and the
            // DeleteSpaceScenes undo name. One scene gets the single-scene message and
            // DeleteSpaceScene.
            var confirmDeletion = MessageBoxEx.ShowWarning(
                selection.Count > 1
                    ? string.Format(StrRes.DeleteSelectedScenesConfirmation, selection.Count)
                    : StrRes.DeleteSceneConfirmation,
                System.Windows.Forms.MessageBoxButtons.YesNo);
            if (confirmDeletion != System.Windows.Forms.DialogResult.Yes) { return; }

            using (UndoManager.BeginUndoGrouping(selection.Count == 1 ? StrRes.DeleteSpaceScene : StrRes.DeleteSpaceScenes))
            {
                foreach (var scene in selection)
                {
                    scene.Scenes.Remove(scene);
                    foreach (var slide in scene.Slides)
                    {
                        slide.ClearAllThumbnailProviders();
                    }
                }

                ProjectProvider.CurrentScene = null;
                ProjectProvider.CurrentSlide = null;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
