namespace ElbeLia.Commands
{
    using System.Windows.Forms;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Properties;
    using Zaldaren.Resources;
    using Zaldaren.Design.UI.Ribbon;
    using ResourcesGlobal = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public sealed class PopupAudioEditorCommand : RibbonAudioEditorCommand
    {
        #region Constructor

        internal PopupAudioEditorCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SoundEditor);
            Shortcut = Shortcut.None;
            
            Events = ProjectEvent.CurrentSlideChanged;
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
                return Resources.EditAudioCommandText;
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
                return ResourcesGlobal.AudioEditorToolTip;
            }
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // Shown only when the formatter context has a sound and exactly one shape is selected.
            Visible = FormatterContext.Sound != null && 
                FormatterContext.Shapes.Count == 1;
        }
        #endregion
    }
}
