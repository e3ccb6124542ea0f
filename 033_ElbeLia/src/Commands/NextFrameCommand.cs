namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using ElbeLia;

    /// <summary>
    /// Steps forward one frame.
    /// </summary>
    public sealed class NextFrameCommand : BaseCommand
    {
        #region Constructor

        /// <summary>
        /// Constructs the command.
        /// </summary>
        internal NextFrameCommand()
        {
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
                return Properties.Resources.NextFrame;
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
                return Properties.Resources.NextFrame;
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
            // Enabled only when the main form shows a slide; the command stays hidden whenever it
            // is disabled.
            Enabled = (ProgramState.MainForm != null) && (ProgramState.MainForm.SlideView.Slide != null);
            // The command is hidden whenever it is disabled.
            Visible = Enabled;
        }

        #endregion
    }
}
