namespace ElbeLia.Commands
{
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Resources;
    using ElbeLia.Properties;
    using ResourcesGlobal = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public sealed class PopupTimelineAudioExportCommand : RibbonAudioEditorCommand
    {
        #region Constructor

        internal PopupTimelineAudioExportCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Save);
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
                return Resources.ExportSound;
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
                return ResourcesGlobal.ExportSoundToolTip;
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
                // Exactly one selected time layer is required, and that selected layer context must be
                // a sound layer.
                var selected = shape.TimeLayerContexts.FindAll(item => item.Layer.Selected);
                // Indexing [0] is reached only after the count check passes, so the list is never
                // empty at that point.
                Visible = selected.Count == 1 && selected[0] is ISoundTimeLayerContext;
            }
            else
            {
                Visible = false;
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
            // invoke ribbon command
            Command.GetCommand("RibbonExportSound").Execute();
        }
        #endregion
    }
}
