using System.ComponentModel;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Undo;

namespace ElbeLia.FontUsage;

internal interface IFontUsageActions
{
    bool CanReplace(string sourceFont, string destinationFont);

    /// <summary>
    /// omitThemeFamilyNames decides whether the theme's own family names are left out of the
    /// returned view.
    /// </summary>
    ICollectionView CreateAvailableFonts(Zaldaren.Drawing.Theme.IThemeFonts themeFonts, bool omitThemeFamilyNames);

    bool IsFontMissing(string fontName);

    /// <summary>
    /// Navigates to the Slide(s)/Master/Layout containing the usage.
    /// </summary>
    void NavigateToUsage(FontUsage usage);

    /// <summary>
    /// usageCount comes from the caller and is not recounted here, so pass the count of the usages
    /// actually being replaced.
    /// </summary>
    Task ReplaceAllAsync(string sourceFont, string destinationFont, int usageCount);

    Task ReplaceUsageAsync(FontUsage usage, string destinationFont);

    /// <summary>
    /// Gets the pending per-item replacement font for this usage (the
    /// destination selected in the per-item dropdown).
    /// </summary>
    string GetPendingItemReplacementFont(FontUsage usage);
}
