namespace Zaldaren.Drawing.Text;

/// <summary>
/// GDI font weights (LOGFONT.lfWeight), from 1 to 1000.
/// </summary>
public enum FontWeight
{
    Normal = 400,
    Bold = 700,
}
