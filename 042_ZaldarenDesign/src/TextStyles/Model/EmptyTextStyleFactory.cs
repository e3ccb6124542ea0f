/*
 * A style factory that ignores every reference and answers each request, hyperlink included, with
 * TextStyle.Empty.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.Model
{
    internal sealed class EmptyTextStyleFactory : ITextStyleFactory
    {
        public ITextStyle GetTextStyle(ITextStyleRef styleRef)
        {
            return TextStyle.Empty;
        }

        public ITextStyle GetHyperlinkTextStyle()
        {
            return TextStyle.Empty;
        }
    }
}
