using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Zaldaren.IO;

namespace Zaldaren.Design.StockMedia;

/// <summary>
///     Internally does a find and replace to convert 1.2-2.54 into 1.2 -2.54 and 2.55-6.58 into 2.55 -6.58 etc..
///     The reason being is that PowerPoint doesn't like negative signs right up against floating-point numbers.
///     So we are doing this special normalization in order to make the resulting SVG drawing within PowerPoint.
/// </summary>
public sealed class SvgPathCoordinatesNormalizer : ISvgPathCoordinatesNormalizer
{
    /// <summary>
    ///     Replace all floating point to normalize against a symmetrical replacement string.
    /// </summary>
    private const string FloatingPointRegex = @"[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?";

    /// <summary>
    ///     Pad the floating point number with some spaces to normalize against.
    /// The reason being is that PowerPoint doesn't like negative signs right up against floating-point numbers.
    /// So we are doing this special normalization in order to make the resulting SVG drawing within PowerPoint.
    /// </summary>
    private const string PadFloatingPointSubstitution = " $& ";

    // This we then do another regex and replace multiple 2+ consecutive spaces with just a single space
    private const string ExtraSpacesRegEx = "[ ]{2,}";
    private const string PathElementName  = "path";
    private const string DataAttributeName = "d";

    /// <summary>
    /// Returns a stream containing an SVG enclosed with all coordinates normalized within any d="path" element.
    /// </summary>
    public Stream Normalize(Stream svgStream)
    {
        XDocument doc     = LoadSvg(svgStream);
        // Matches on local name so that paths in the SVG namespace are found, whatever their
        // prefix.
        var pathElements = doc.Root?.Descendants()
                              .Where(element => element.Name.LocalName == PathElementName)
                              .ToArray();

        if (pathElements == null || pathElements.Length == 0)
        {
            // Returns the caller's own stream, already rewound by LoadSvg, not a copy.
            return svgStream;
        }

        // replace all path element values with normalized data
        foreach (XElement pathElement in pathElements)
        {
            NormalizePathCoordinates(pathElement);
        }

        // return the stream containing the processed svg
        NativeMemoryStream processedSvg = new();

        try
        {
            doc.Save(processedSvg, SaveOptions.DisableFormatting);
            // The Save left the position at the end, so this rewinds it for the caller to read.
            processedSvg.Seek(offset: 0, SeekOrigin.Begin);
            return processedSvg;
        }
        catch
        {
            // On failure the new stream is released here. On success the caller owns it and must
            // dispose it.
            processedSvg.Dispose();
            throw;
        }
    }

    private static XDocument LoadSvg(Stream svgStream)
    {
        try
        {
            return XDocument.Load(svgStream);
        }
        finally
        {
            // Rewinds even when loading throws, so the caller gets the input back at its start
            // either way. This requires a seekable stream.
            svgStream.Seek(offset: 0, SeekOrigin.Begin);
        }
    }

    private static void NormalizePathCoordinates(XElement pathElement)
    {
        XAttribute? dataAttribute = pathElement.Attribute(DataAttributeName);

        // Paths without a d attribute are left unchanged.
        dataAttribute?.SetValue(NormalizePathCoordinates(dataAttribute.Value));
    }

    private static string NormalizePathCoordinates(string dataAttributeValue)
    {
        // Null or empty path data is returned unchanged.
        if (string.IsNullOrEmpty(dataAttributeValue))
        {
            return dataAttributeValue;
        }

        // Each number gets a space on both sides, so "1.2-2.54" becomes " 1.2  -2.54 ". The next
        // replace collapses the double space to " 1.2 -2.54 ". Single spaces at the ends are kept.
        var processedDAttribute = Regex.Replace(dataAttributeValue, FloatingPointRegex, PadFloatingPointSubstitution);

        return Regex.Replace(processedDAttribute, ExtraSpacesRegEx, " ");
    }
}
