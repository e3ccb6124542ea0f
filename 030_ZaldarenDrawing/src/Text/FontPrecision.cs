namespace Zaldaren.Drawing.Text;

/// <summary>
/// The output precision of a GDI font (LOGFONT.lfOutPrecision); the Win32 names and the short
/// names stand for the same values.
/// </summary>
public enum FontPrecision : byte
{
    Default = 0,
    OUT_DEFAULT_PRECIS = Default,
    String = 1,
    StringPrecision = String,
    TrueType = 4,
    TTPrecis = TrueType,
    Tt = TrueType,
    OUT_TT_PRECIS = TrueType,
}
