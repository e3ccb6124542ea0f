using Zaldaren.Translation;
using Zaldaren.Text;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation;

/// <summary>
/// Represents a translatable three-sixty media marker document that wraps
/// an <see cref="IDocument"/> text model.
/// </summary>
public interface IMarkerDocument
{
    /// <summary>Gets the checksum of the source document.</summary>
    string SourceCheckSum { get; }

    /// <summary>Gets the underlying <see cref="IDocument"/> model.</summary>
    IDocument GetDocument();

    /// <summary>
    /// Sets the underlying <see cref="IDocument"/> model and the source checksum.
    /// </summary>
    /// <param name="document">The document model to assign.</param>
    /// <param name="sourceCheckSum">The source checksum.</param>
    void SetDocument(IDocument document, string sourceCheckSum = null);
}
