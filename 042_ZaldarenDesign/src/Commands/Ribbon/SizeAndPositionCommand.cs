/*
 * This command opens the size and position dialog for the shapes in the formatter context. It is
 * shown only while there are shapes on a slide being edited and no sound is selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// Command for showing the size and position dialog.
    /// </summary>
    public sealed class SizeAndPositionCommand : BaseCommand 
    {
        internal SizeAndPositionCommand()
        {
            // The command subscribes to no project events, so its state changes only when an
            // update call reaches it.
            Events = ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.PositionAndSize2_16x16_72);
        }

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.SizeAndPositionCommandText; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            var shapes = FormatterContext.Shapes;
            
            // An empty shape list opens nothing.
            if (shapes.Count > 0)
            {
                SizeAndPosition.Show(shapes);
            }
        }

        protected override void OnUpdate()
        {
            // The command defaults to disabled, so leaving slide editing or losing the current
            // slide turns it off.
            Enabled = false;
            
            if(EditingSlide && ProjectProvider.CurrentSlide != null)
            {
                var shapes = FormatterContext.Shapes;

                // Enabling needs at least one shape and no sound in the context; for example, a
                // selected sound disables it.
                Enabled = shapes.Count > 0 && FormatterContext.Sound == null;
            }

            // Visible follows Enabled, so the command is hidden whenever it cannot run.
            Visible = Enabled;
        }
    }
}
