using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ElbeLia.FontUsage;

/// <summary>
/// The designer's stand-in for the dialog's actions: a few sample installed fonts, Zapfino missing,
/// and no replacing or navigating.
/// </summary>
internal sealed class DesignTimeFontUsageActions : IFontUsageActions
{
    private static readonly string[] InstalledFonts = ["Arial", "Calibri", "Lato", "Open Sans", "Times New Roman"];

    public bool CanReplace(string sourceFont, string destinationFont) =>
        !string.Equals(sourceFont, destinationFont, StringComparison.OrdinalIgnoreCase);

    public ICollectionView CreateAvailableFonts(Zaldaren.Drawing.Theme.IThemeFonts themeFonts, bool omitThemeFamilyNames) =>
        FontUsageFontListBuilder.CreateGroupedView(InstalledFonts, themeFonts, omitThemeFamilyNames);

    public bool IsFontMissing(string fontName) =>
        Array.IndexOf(InstalledFonts, Zaldaren.Windows.Forms.ThemeFontNames.CreateFontNameWithoutTheme(fontName)) < 0;

    public void NavigateToUsage(FontUsage usage)
    {
    }

    public Task ReplaceAllAsync(string sourceFont, string destinationFont, int usageCount) => Task.CompletedTask;

    public Task ReplaceUsageAsync(FontUsage usage, string destinationFont) => Task.CompletedTask;

    public string GetPendingItemReplacementFont(FontUsage usage) => string.Empty;
}
