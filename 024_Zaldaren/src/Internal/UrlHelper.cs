using System;
using System.IO;

namespace Zaldaren.Internal;

/// <summary>
/// Checks the web addresses and file paths that authors type for links and open-URL triggers.
/// </summary>
public static class UrlHelper
{
    /// <summary>
    /// True for an absolute http or https address.
    /// </summary>
    public static bool IsValidUrl(string value)
    {
        return Uri.TryCreate(value?.Trim(), UriKind.Absolute, out var uri)
               && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    /// <summary>
    /// The typed address as it is stored: trimmed; an address with a scheme (http, mailto, file
    /// ...) or a rooted file path is kept, and a web address typed without one ("www.site.com")
    /// gets http://.
    /// </summary>
    public static string ValidateFileOrUrl(string value)
    {
        var text = value?.Trim() ?? string.Empty;
        if (text.Length == 0 || Uri.TryCreate(text, UriKind.Absolute, out _) || IsRootedPath(text))
        {
            return text;
        }

        return text.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? Uri.UriSchemeHttp + Uri.SchemeDelimiter + text : text;
    }

    private static bool IsRootedPath(string text)
    {
        try
        {
            return Path.IsPathRooted(text);
        }
        catch (ArgumentException)
        {
            return false;
        }
    }
}
