using Zaldaren.Drawing.Text;
using Font = SharpDX.DirectWrite.Font;
using GdiInterop = SharpDX.DirectWrite.GdiInterop;
using GdiFont = Zaldaren.Drawing.Text.GdiFont;

namespace Zaldaren.Drawing.DirectWrite;

public static class GdiInteropExtensions
{
    /// <summary>
    /// Returns null instead of throwing when the log font can't be converted. Every exception is
    /// swallowed, so callers must check for null.
    /// </summary>
    public static Font SafeFromLogFont(this GdiInterop interop, GdiFont gdiFont)
    {
        try
        {
            // when using FromLogFont DWrite processes the FaceName
            // attribute using RtlMoveMemory() as a unicode string,
            // meaning the byte[] array must be 1 + N bytes in length

            // see: https://social.microsoft.com/Forums/en-US/5a403fba-dd39-47fe-aeb1-2cea88afa803/directwrite-cant-accept-ansi-fonts

            // and: https://learn.microsoft.com/en-us/windows/win32/api/dwrite_2/nf-dwrite_2-idwritegdiinterop-createfontfromlogfont

            return interop.FromLogFont(gdiFont.ToLogFont());
        }
        catch { }
        // Reached only when FromLogFont threw.
        return null;
    }
}
