namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public sealed class OpenReferenceCommand : BaseCommand
    {
        #region Constructor

        /// <summary>
        /// Constructs the command.
        /// </summary>
        internal OpenReferenceCommand()
        {
            // don't show an image this options should only show when used from the home tab
            Image = null;
            // The command is always enabled and has no image.
            Enabled = true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets the display name of the object. This property can be bound to Word<p/>
        /// templates that control the way menus are configured when an object is added to them.
        /// </summary>
        public override string Text
        {
            get
            {
                // Resource key is used as it stands.
                return Properties.Resources.AndOpenSpaceReference;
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
                // An empty title means no tool tip is shown.
                return string.Empty;
            }
        }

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
            // The command is always visible and always enabled.
            Visible = true;
            Enabled = Visible;
        }

        #endregion
    }
}
