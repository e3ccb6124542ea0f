
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Windows.Forms;
    using System;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// A flyout menu that displays additional available shape outline colors.
    /// </summary>
    public sealed class MoreOutlineColorsCommand : MoreColorsCommand
    {
        internal MoreOutlineColorsCommand()
        {
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreOutlineColorsCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreOutlineColorsCommandToolTipTitle; }
        }

        /// <summary>
        /// Raises the <see cref="ColorPickerCommand.ColorChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
        protected override void OnColorChanged(EventArgs e)
        {
            // Base ColorChanged is raised first.
            base.OnColorChanged(e);

            // One undo group makes the remembered outline colour and the applied line colour a
            // single undo step.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.MoreOutlineColorsCommandTransactionName))
            {
                // Record the colour as the last line colour before applying it, so both stay equal
                // after the pick.
                FormatterContext.LastLineColor = Color;
                FormatterContext.LineColor = Color;
            }
        }
    }
}
