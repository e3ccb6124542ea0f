
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Properties;
    using Zaldaren.Windows.Forms;
    using System;
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// A flyout menu that displays additional available icon colors.
    /// </summary>
    public sealed class MorePictogramColorsCommand : MoreColorsCommand
    {
        MorePictogramColorsCommand()
        {
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreIconColorsDotDotDot; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreIconColors; }
        }

        /// <summary>
        /// Raises the <see cref="ColorPickerCommand.ColorChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
        protected override void OnColorChanged(EventArgs e)
        {
            // Base ColorChanged is raised before the icon colour changes.
            base.OnColorChanged(e);

            // Grouping both assignments means one undo reverts the icon colour and the remembered
            // colour together.
            using (CommandBase.UndoManager.BeginUndoGrouping(Resources.IconColor))
            {
                // The last icon colour follows every pick from this flyout.
                FormatterContext.LastPictogramColor = Color;
                FormatterContext.PictogramColor = Color;
            }
        }
    }
}
