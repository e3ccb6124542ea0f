/*
 * A placeholder block that shows the Unassigned text with the unassigned colors. Text, background
 * and border each have a selected variant. Only the font style is chosen by the caller.
 */
using System.Drawing;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class UnassignedTextBlock : Block
    {
        public UnassignedTextBlock(FontStyle fontStyle = FontStyle.Normal)
        {
            FontStyle = fontStyle;
        }

        public override string DisplayText => Design.Properties.Resources.Unassigned;

        public override Color Color => TriggersListStyles.UnassignedColor;
        public override Color SelectedColor => TriggersListStyles.SelectedUnassignedColor;
        public override Color BackColor => TriggersListStyles.UnassignedBackColor;
        public override Color SelectedBackColor => TriggersListStyles.SelectedUnassignedBackColor;
        public override Color BorderColor => TriggersListStyles.UnassignedBorderColor;
        public override Color SelectedBorderColor => TriggersListStyles.SelectedUnassignedBorderColor;

        public FontStyle FontStyle { get; }
    }
}
