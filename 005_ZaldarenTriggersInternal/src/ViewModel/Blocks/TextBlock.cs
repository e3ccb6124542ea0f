/*
 * A block with fixed display text, a font style and the item font colors. The text and style are
 * set once by the constructor.
 */
using System.Drawing;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class TextBlock : Block
    {
        public TextBlock(string text, FontStyle fontStyle = FontStyle.Normal)
        {
            DisplayText = text;
            FontStyle = fontStyle;
        }

        public override string DisplayText { get; }

        public FontStyle FontStyle { get; }

        public override Color Color => TriggersListStyles.ItemFontColor;
        public override Color SelectedColor => TriggersListStyles.SelectedItemFontColor;
    }
}
