/*
 * Caps a string taken from a link at 200 characters before it is logged; a 250-character host is
 * logged as its first 200 characters.
 */
namespace ElbeLia.Internal.Moniker;

internal static class StorylineLinkLogging
{
    private const int MaxLoggedLinkPartLength = 200;

    public static string Truncate(string value) =>
        value.Length <= MaxLoggedLinkPartLength
            ? value
            : value[..MaxLoggedLinkPartLength];
}
