namespace ElbeLia.Commands
{
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Resources;
    using ResourcesGlobal = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public sealed class PopupTimelineAudioEditorCommand : RibbonAudioEditorCommand
    {
        #region Constructor

        internal PopupTimelineAudioEditorCommand()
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
            // The command is hidden unless the sound is also a shape.
            ISound sound = GetSound();

            IShape shape = sound as IShape;

            if ((sound != null) && (shape != null))
            {
                // Exactly one selected time layer is required, and the selected layer context must be
                // a sound layer.
                var selected = shape.TimeLayerContexts.FindAll(item => item.Layer.Selected);
                // selected[0] throws on an empty list, but that cannot happen here because the
                // count check runs first and the && stops evaluation.
                Visible = selected.Count == 1 && selected[0] is ISoundTimeLayerContext;
            }
            else
            {
                Visible = false;
            }
        }
        #endregion
    }
}
