/*
 * Ribbon command that deletes the current scene and is re-evaluated whenever the undo history
 * changes.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonSBDeleteSceneCommand : DeleteSceneCommand
    {
        internal RibbonSBDeleteSceneCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.DeleteSmallPng);
            // Assigning here replaces any event set the base had, rather than adding to it.
            Events = ProjectEvent.HistoryChanged;
            Enabled = false;
            QuickAccessKey = "D";
        }

        #region Properties

        public override string Text => ZaldarenResources.DeleteNewLineScene;

        public override string ToolTipTitle => ZaldarenResources.DeleteSceneToolTip;

        #endregion

        protected override void OnUpdate()
        {
            // Enabled only with an open project and a current scene that reports it can be
            // deleted; always visible.
            Enabled = HasProject && ProjectProvider.CurrentScene != null && ProjectProvider.CurrentScene.CanDelete;
            Visible = true;
        }
    }
}
