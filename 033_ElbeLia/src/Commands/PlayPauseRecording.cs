namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using ElbeLia.Capture.Recording;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Play pause command.
    /// </summary>
    public sealed class PlayPauseRecording : BaseCommand
    {
        #region Constructor

        /// <summary>
        /// Constructs the command.
        /// </summary>
        internal PlayPauseRecording()
        {
            Enabled = true;
            Visible = true;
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
                return Properties.Resources.PlayPauseRecording;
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
                return Properties.Resources.PlayPauseRecording;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // Toggles play and pause on the shared screen recording instance.
            StorylineScreenRecording.Instance.PlayPauseRecording();
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // The command is always enabled and visible, whatever the project state.
            Enabled = true;
            Visible = true;
        }
        #endregion
    }
}
