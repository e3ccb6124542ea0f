/*
 * Serializes a Translations object to a .json file in the output folder, named translations by
 * default, and then passes the written path to addFileAction.
 */
using System.IO;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.IO;
using Zaldaren.Doubles.IO;

namespace Zaldaren.Player;

public static class TranslationsJsonWriter
{
    private const string FileName = "translations";
    private const string JsonExt = "json";

    public static void WriteJson(Translations translations, IFileSystem fileSystem, ISerializer serializer, string outputFolder, System.Action<string> addFileAction)
    {
        WriteJson(translations, fileSystem, serializer, outputFolder, FileName, addFileAction);
    }

    public static void WriteJson(Translations translations, IFileSystem fileSystem, ISerializer serializer, string outputFolder, string filename, System.Action<string> addFileAction)
    {
        // ChangeExtension replaces any existing extension, so "strings.txt" becomes "strings.json"
        // and plain "strings" becomes "strings.json".
        var jsonPath = Path.ChangeExtension(Path.Combine(outputFolder, filename), JsonExt);

        using (var writer = fileSystem.FileCreateText(jsonPath))
        {
            writer.Write(serializer.Serialize(translations));
        }

        addFileAction(jsonPath);
    }
}
