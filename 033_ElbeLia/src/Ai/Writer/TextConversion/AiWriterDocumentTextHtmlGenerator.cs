/*
 * Document-state-to-HTML generator for the AI writer that adds no behaviour and only passes the
 * text style factory to its base.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.TextConversion.DocumentStateToHtml;

namespace ElbeLia.Ai.Writer.TextConversion
{
    internal sealed class AiWriterDocumentTextHtmlGenerator : DocumentTextHtmlGenerator
    {
        public AiWriterDocumentTextHtmlGenerator(ITextStyleFactory textStyleFactory)
            : base(textStyleFactory)
        {
        }
    }
}
