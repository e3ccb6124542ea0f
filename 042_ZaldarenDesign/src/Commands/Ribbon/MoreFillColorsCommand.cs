
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Windows.Forms;
    using System;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// A flyout menu that displays additional available shape fill colors.
    /// </summary>
    public sealed class MoreFillColorsCommand : MoreColorsCommand
    {
        internal MoreFillColorsCommand()
        {
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreFillColorsCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreFillColorsCommandToolTipTitle; }
        }

        /// <summary>
        /// Raises the <see cref="ColorPickerCommand.ColorChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
        protected override void OnColorChanged(EventArgs e)
        {
            // The base class raises ColorChanged before the formatting change is applied.
            base.OnColorChanged(e);

            // One undo group makes the remembered colour and the applied fill a single undo step.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.MoreFillColorsCommandTransactionName))
            {
                // Store the picked colour as the last fill colour as well as applying it, so later
                // uses of the last fill colour match this choice.
                FormatterContext.LastFillColor = Color;
                FormatterContext.FillColor = Color;
            }
        }
    }
}
