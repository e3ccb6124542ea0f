namespace ElbeLia.Commands
{
    using System.Windows.Forms;
    using Zaldaren.Design.Commands;
    using Properties;
    using ElbeLia.Shared;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public sealed class PreviewSceneCommand : BaseCommand
    {
        #region Constructor

        internal PreviewSceneCommand()
        {
            // The command starts disabled until the first update sees a project and a current
            // scene.
            Enabled = false;
            Visible = true;
            Image = SR.GetSharedImage(SharedImages.Play);

            // The enabled state is refreshed on scene changes.
            Events = ProjectEvent.CurrentSceneChanged;
            QuickAccessKey = "V";
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the display name of the object. This property can be bound to Word<p/>
        /// templates that control the way menus are configured when an object is added to them.
        /// </summary>
        public override string Text
        {
            get
            {
                return Resources.AndPreview;
            }
        }

        /// <summary>
        /// Gets the title to be used as the top line of the tool tip for the command in the
        /// task pane.  If string is left blank, the tool tip will not be displayed.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                return Resources.PreviewSceneToolTip;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        /// <remarks>
        /// This method is guarenteed to have exception handling - do not add any.
        /// </remarks>
        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // Enabled only with an open project and a current scene.
            Enabled = HasProject && (ProjectProvider.CurrentScene != null);
            Visible = true;
        }
        #endregion
    }
}
