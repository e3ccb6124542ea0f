using Zaldaren.Design;
using Zaldaren.Drawing.Theme;

namespace ElbeLia.FontUsage;

/// <summary>
/// Theme-font rules for masters: theme typography of a feedback master is read from the
/// content master of the same theme when one exists.
/// </summary>
internal static class FontUsageMasterThemeFonts
{
    /// <summary>
    /// Swaps a feedback master to the content master of its theme when that sibling exists.
    /// </summary>
    public static IMasterSlide? ResolvePersistedThemeFontMaster(IMasterSlide? masterSlide)
    {
        if (masterSlide is null)
        {
            return null;
        }

        // Role is matched by exact, case-sensitive comparison. A feedback master with no Content
        // sibling keeps itself.
        if (masterSlide.Role == "Feedback")
        {
            return masterSlide.MasterSlides?.Theme?.GetMasterForRole("Content") ?? masterSlide;
        }

        return masterSlide;
    }

    public static IThemeFonts? GetPersistedThemeFonts(IMasterSlide? masterSlide)
    {
        masterSlide = ResolvePersistedThemeFontMaster(masterSlide);
        if (masterSlide is null)
        {
            return null;
        }

        // Internal fonts take precedence. The private data fonts are used only when InternalFonts
        // is null.
        var fonts = masterSlide.InternalFonts;
        fonts ??= masterSlide.MasterSlidePrivateData?.Fonts;

        return fonts;
    }
}
