/*
 * Text block that always shows its text in italics.
 */
namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class OptionBlock : TextBlock
    {
        public OptionBlock(string text) : base(text, FontStyle.Italic)
        {
        }
    }
}
