/*
 * Holds counts of changed text and media items; any positive count means updates exist.
 */
namespace Zaldaren.Globalization
{
    public sealed record TranslationUpdateCount(int TextItems, int MediaItems)
    {
        public bool HasUpdates => TextItems > 0 || MediaItems > 0;
    }
}
