/*
 * Creates and saves custom theme fonts files in the user's theme fonts folder. Create clones a
 * base scheme, names it after a fresh unique file, writes it as tab-indented XML and registers it
 * with the injected themes.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Drawing.Theme;
using Zaldaren.IO;

using System.IO;
namespace Zaldaren.Design;

public sealed class ThemeFontsService(IThemes themes) : IThemeFontsService
{
    public string GetUniqueFileName()
    {
        var path = Path.Combine(ThemesProvider.Current.UserThemeFontsPath, $"{Properties.Resources.Custom}.xml");
        return FileHelper.GetUniqueFileName(path);
    }

    public bool SaveToFile(string fileName, IThemeFonts themeFonts)
    {
        var factory = new XmlSerializerFactory();
        // The serializer is built for the concrete ThemeFonts type, so it cannot write an
        // IThemeFonts of another type.
        var serializer = factory.CreateSerializer(typeof(ThemeFonts));
        using (var writer = new XmlTextWriter(fileName, Encoding.UTF8))
        {
            writer.Indentation = 1;
            writer.IndentChar = '\t';
            writer.Formatting = Formatting.Indented;
            serializer.Serialize(writer, themeFonts);
        }
        themeFonts.Filename = fileName;
        return File.Exists(fileName);
    }

    public IThemeFonts Create(IThemeFonts baseThemeFonts)
    {
        var themeFonts = (IThemeFonts)baseThemeFonts.Clone();
        var fileName = GetUniqueFileName();
        // The theme name is the unique file name without its extension, which keeps the scheme
        // name and its file in step.
        var name = Path.GetFileNameWithoutExtension(fileName);
        themeFonts.Name = name;
        SaveToFile(fileName, themeFonts);
        themes.AddCustomFonts(themeFonts);
        return themeFonts;
    }
}
