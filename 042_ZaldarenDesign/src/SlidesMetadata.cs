/*
 * Describes a group of slides by a count and singular and plural monikers, and builds a short
 * description from them.
 */
using Zaldaren.Model;

namespace Zaldaren.Design;

public sealed class SlidesMetadata : ISlidesMetadata
{
    private readonly int count;
    private readonly string monikerSingular;
    private readonly string monikerPlural;

    public int Count => count;

    /// <summary>
    /// Lowercased on every read; the stored moniker keeps its original case.
    /// </summary>
    public string MonikerSingular => monikerSingular.ToLower();

    public string MonikerPlural => monikerPlural.ToLower();

    public string Description => FormatDescription(Count, MonikerSingular, MonikerPlural);

    public static string FormatDescription(int count, string monikerSingular, string monikerPlural)
    {
        // One slide or multiple slides...
        return string.Format("{0} {1}", count, count > 1 ? monikerPlural : monikerSingular);
    }

    public SlidesMetadata(int count, string monikerSingular, string monikerPlural)
    {
        this.count = count;
        this.monikerSingular = monikerSingular;
        this.monikerPlural = monikerPlural;
    }
}
