using System.IO;
using System.Xml.Linq;

namespace Zaldaren.Document;

/// <summary>
/// Reads and writes a part's XML content. Writing adds no indentation, so text content reads back as written.
/// </summary>
internal static class XPartDocumentCodec
{
    public static XDocument Read(Stream stream) => XDocument.Load(stream);

    public static void Write(Stream stream, XDocument document) => document.Save(stream, SaveOptions.DisableFormatting);
}
