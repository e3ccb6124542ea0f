/*
 * Reports whether the named font is missing from the system.
 */
namespace Zaldaren.Design;

public interface ISystemFontService
{
    bool IsFontMissing(string fontName);
}
