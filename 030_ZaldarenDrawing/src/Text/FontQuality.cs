namespace Zaldaren.Drawing.Text;

/// <summary>
/// The output quality of a GDI font (LOGFONT.lfQuality); the Win32 names and the short names
/// stand for the same values.
/// </summary>
public enum FontQuality : byte
{
    Default = 0,
    AntiAliased = 4,
    ClearType = 5,
    FONT_QUALITY_CLEARTYPE = ClearType,
    AntiAliasedClaerType = ClearType,
    ClearTypeNatural = 6,
    CLEARTYPE_NATURAL = ClearTypeNatural,
    CLEARTYPE_NATURAL_QUALITY = ClearTypeNatural,
    FONT_QUALITY_CLEARTYPE_NATURAL = ClearTypeNatural,
}
