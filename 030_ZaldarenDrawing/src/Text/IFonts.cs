/*
 * Contract for asking whether a font, given by its name, is installed.
 */
namespace Zaldaren.Drawing.Text
{
    public interface IFonts
    {
        bool IsInstalled(string fontName);
    }
}
