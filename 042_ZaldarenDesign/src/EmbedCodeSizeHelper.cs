using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zaldaren.Design;

/// <summary>
/// Sets the width and height attributes of the elements of an embed code (iframe, object, embed,
/// video): to the full size of the web object that shows it, or to a fixed size.
/// </summary>
public static class EmbedCodeSizeHelper
{
    private const string FullSize = "100%";

    private static readonly Regex SizeAttribute = new(
        @"\b(?<name>width|height)\s*=\s*(?<quote>[""']?)(?<value>[^""'\s>]*)\k<quote>",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>Every width and height of the code becomes the full size.</summary>
    public static string GetEmbedCodeWithoutSize(string embedCode) =>
        ReplaceSize(embedCode, (_, _) => FullSize);

    /// <summary>
    /// The widths and heights that are the source's own (its pixel size) become the full size;
    /// other sizes stay.
    /// </summary>
    public static string GetEmbedCodeWithoutSize(string embedCode, int sourceWidth, int sourceHeight) =>
        ReplaceSize(embedCode, (name, value) =>
        {
            var source = IsWidth(name) ? sourceWidth : sourceHeight;
            return int.TryParse(value.Replace("px", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out var pixels) && pixels == source
                ? FullSize
                : value;
        });

    /// <summary>Every width and height of the code becomes the size's.</summary>
    public static string GetEmbedCodeWithFixedSize(string embedCode, Size size) =>
        ReplaceSize(embedCode, (name, _) => (IsWidth(name) ? size.Width : size.Height).ToString(CultureInfo.InvariantCulture));

    private static bool IsWidth(string name) => string.Equals(name, "width", System.StringComparison.OrdinalIgnoreCase);

    private static string ReplaceSize(string embedCode, System.Func<string, string, string> newValue)
    {
        if (string.IsNullOrEmpty(embedCode))
        {
            return embedCode;
        }

        return SizeAttribute.Replace(embedCode, match =>
        {
            var name = match.Groups["name"].Value;
            return $"{name}=\"{newValue(name, match.Groups["value"].Value)}\"";
        });
    }
}
