namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using Zaldaren.Resources.Properties;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// This is slightly different to the other close query command
    /// In this case, if the ContextMenuStrip shortcut was used it will invoke this.
    /// Otherwise, the <see cref="Zaldaren.Design.Commands.CloseTabCommand"/> was used
    /// </summary>
    public sealed class CloseTabCommand : Zaldaren.Design.Commands.CloseTabCommand
    {
        #region Protected Methods

        /// <summary>
        /// Always visible. From the tab context menu it is enabled only when a tab was targeted and
        /// can close; otherwise only in the storyboard, object master, slide master and enrichment
        /// views.
        /// </summary>
        protected override void OnUpdate()
        {
            Visible = true;

            if (this.Context is CommandContextMenuStripItem)
            {
                var tab = MainForm.ContextTabPage;
                // Null covers a menu opened with no tab under it.
                Enabled = tab != null && tab.CanClose;
            }
            else
            {
                Enabled = (View == Zaldaren.Design.UI.ViewType.StoryBoard) ||
                            (View == Zaldaren.Design.UI.ViewType.MasterLayout) ||
                            (View == Zaldaren.Design.UI.ViewType.SlideMaster) ||
                            (View == Zaldaren.Design.UI.ViewType.Slide);
            }
        }

        #endregion
    }
}
