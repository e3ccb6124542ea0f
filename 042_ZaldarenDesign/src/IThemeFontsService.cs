/*
 * Creates theme font sets from a base set, supplies unique file names and saves them.
 */
namespace Zaldaren.Design;
using Zaldaren.Drawing.Theme;

public interface IThemeFontsService
{
    string GetUniqueFileName();

    bool SaveToFile(string fileName, IThemeFonts themeFonts);

    IThemeFonts Create(IThemeFonts baseThemeFonts);
}
