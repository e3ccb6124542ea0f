/*
 * Holds the content type string constant for story XML content.
 */
namespace ElbeLia;

internal static class ContentTypes
{
    public const string Story = "application/story+xml";
}
