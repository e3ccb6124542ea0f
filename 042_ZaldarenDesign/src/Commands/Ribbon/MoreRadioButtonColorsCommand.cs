
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Windows.Forms;
    using System;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// A flyout menu that displays additional available radio button colors.
    /// </summary>
    public sealed class MoreRadioButtonColorsCommand : MoreColorsCommand
    {
        MoreRadioButtonColorsCommand()
        {
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreRadioColorsDotDotDot; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreRadioColors; }
        }

        /// <summary>
        /// Raises the <see cref="ColorPickerCommand.ColorChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
        protected override void OnColorChanged(EventArgs e)
        {
            // Base ColorChanged is raised first.
            base.OnColorChanged(e);

            // Grouping both assignments means one undo reverts the radio button colour and the
            // remembered colour together.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.RadioColor))
            {
                // The last radio button colour follows every pick from this flyout.
                FormatterContext.LastRadioButtonColor = Color;
                FormatterContext.RadioButtonColor = Color;
            }
        }
    }
}
