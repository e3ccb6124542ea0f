/*
 * A document-text HTML generator whose one change is passing null to its base constructor.
 */
using Zaldaren.Text.TextConversion.DocumentStateToHtml;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation.
    DocumentStateToHtml;

internal sealed class MarkerDocumentBodyTextHtmlGenerator : DocumentTextHtmlGenerator
{
    public MarkerDocumentBodyTextHtmlGenerator()
        : base(null)
    {
    }
}
