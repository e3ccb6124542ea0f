using System.Net;
using System.Text.RegularExpressions;

namespace Zaldaren.Design;

/// <summary>
/// The parts of a web video's embed code (an iframe, embed, object or video tag): the address it
/// shows and its width and height. Anything that is no such tag with an address, such as a plain
/// URL, gives the empty components.
/// </summary>
public sealed class EmbedCodeComponents
{
    public static readonly EmbedCodeComponents Empty = new EmbedCodeComponents(string.Empty, 0, 0);

    private static readonly Regex TagRegex = new Regex(@"<(iframe|embed|object|video)\b[^>]*>", RegexOptions.IgnoreCase);

    private EmbedCodeComponents(string url, int width, int height)
    {
        Url = url;
        Width = width;
        Height = height;
    }

    public string Url { get; }

    public int Width { get; }

    public int Height { get; }

    public bool IsEmpty => string.IsNullOrEmpty(Url);

    public static EmbedCodeComponents FromEmbedCode(string embedCode)
    {
        if (string.IsNullOrWhiteSpace(embedCode))
        {
            return Empty;
        }

        var tag = TagRegex.Match(embedCode);
        if (!tag.Success)
        {
            return Empty;
        }

        var url = GetAttribute(tag.Value, "src") ?? GetAttribute(tag.Value, "data");
        if (string.IsNullOrWhiteSpace(url))
        {
            return Empty;
        }

        int.TryParse(GetAttribute(tag.Value, "width"), out var width);
        int.TryParse(GetAttribute(tag.Value, "height"), out var height);
        return new EmbedCodeComponents(WebUtility.HtmlDecode(url.Trim()), width, height);
    }

    /// <summary>
    /// An attribute's value, quoted or not; null when the tag has no such attribute.
    /// </summary>
    private static string GetAttribute(string tag, string name)
    {
        var match = Regex.Match(tag, @"(?<=\s)" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            return null;
        }

        return match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
    }
}
