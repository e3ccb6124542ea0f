using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.IO;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Fonts;
using InteropSwfGen = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;

namespace Zaldaren.SwfGen;

/// <summary>
/// Builds font definitions from installed fonts and writes them into movies. The glyph outlines
/// come from the interop assembly's generator (same ranges, same styles); this one adds the
/// writing: embedding into a movie, font movies and a loader that imports them.
/// </summary>
public sealed class FontGenerator : IFontGenerator
{
    private readonly InteropSwfGen.FontGenerator generator = new InteropSwfGen.FontGenerator();

    /// <summary>
    /// Every font made so far, once each, in the order they were first made.
    /// </summary>
    private readonly List<DefineFont> fonts = new List<DefineFont>();

    public bool IsCharacterInRange(char c)
    {
        return generator.IsCharacterInRange(c);
    }

    public IList<DefineFont> AddFontDefinitions(string html, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler)
    {
        return Keep(generator.AddFontDefinitions(html, embedFullRanges, Convert(progressHandler)));
    }

    public IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, Dictionary<char, Tuple<char, char>> text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null)
    {
        return Keep(generator.AddFontDefinition(fontName, Convert(style), text, embedFullRanges, Convert(progressHandler), assetName));
    }

    public IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, string text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null)
    {
        return Keep(generator.AddFontDefinition(fontName, Convert(style), text, embedFullRanges, Convert(progressHandler), assetName));
    }

    public DefineFont AddFontDefinition(string fontName, FontStyle style, CharacterRange range, FontGeneratorProgressEventHandler progressHandler)
    {
        return Keep(new[] { generator.AddFontDefinition(fontName, Convert(style), (InteropSwfGen.CharacterRange)range, Convert(progressHandler)) })[0];
    }

    public void ClearFontDefinitions()
    {
        generator.ClearFontDefinitions();
        fonts.Clear();
    }

    /// <summary>
    /// Writes the input movie to the output with every font defined at its start, the fonts
    /// numbered from startId on.
    /// </summary>
    public OutputFontResults EmbedFonts(string inputPath, string outputPath, FontOutputOptions options, int startId)
    {
        var results = new OutputFontResults();
        var movie = new SwfFile(inputPath);
        using (var tags = new NativeMemoryStream())
        {
            WriteFonts(tags, fonts, startId, false);
            movie.InsertAfterHeader(tags);
        }
        movie.SaveAs(outputPath);
        results.FontFiles.Add(outputPath);
        return results;
    }

    /// <summary>
    /// Writes the fonts as movies that export them: all in one movie, or with UseMultipleFiles one
    /// movie a font, named after the font. The path is a folder, or with PathIsFilename the file
    /// of the single movie. SkipExisiting keeps movies that are already there.
    /// </summary>
    public OutputFontResults OutputFonts(string path, FontOutputOptions options)
    {
        var results = new OutputFontResults();
        var groups = (options & FontOutputOptions.UseMultipleFiles) != 0
            ? fonts.Select(f => new List<DefineFont> { f }).ToList()
            : new List<List<DefineFont>> { fonts };
        foreach (var group in groups)
        {
            var fileName = (options & FontOutputOptions.PathIsFilename) != 0
                ? path
                : Path.Combine(path, (groups.Count == 1 && group.Count != 1 ? "fonts" : FontName(group[0])) + ".swf");
            if ((options & FontOutputOptions.SkipExisiting) != 0 && File.Exists(fileName))
            {
                results.FontFiles.Add(fileName);
                continue;
            }
            using (var tags = new NativeMemoryStream())
            {
                WriteFonts(tags, group, 1, true);
                var writer = new BitStreamWriter(tags);
                writer.Write(new SwfSource.Tags.Display.ShowFrame());
                writer.Write(new End());
                writer.Flush();
                WriteMovie(fileName, tags);
            }
            results.FontFiles.Add(fileName);
        }
        return results;
    }

    /// <summary>
    /// Writes a movie that imports every font by name from the font movie at fontPath.
    /// </summary>
    public void OutputFontLoader(string path, string fontPath)
    {
        using var tags = new NativeMemoryStream();
        var writer = new BitStreamWriter(tags);
        var imports = new ImportAssets { LibraryUrl = fontPath };
        ushort id = 1;
        foreach (var font in fonts)
        {
            imports.Assets.Add(new Asset(FontName(font), id++));
        }
        writer.Write(imports);
        writer.Write(new SwfSource.Tags.Display.ShowFrame());
        writer.Write(new End());
        writer.Flush();
        WriteMovie(path, tags);
    }

    private static void WriteFonts(Stream stream, IList<DefineFont> fonts, int startId, bool export)
    {
        var writer = new BitStreamWriter(stream);
        var exports = new ExportAssets();
        var id = startId;
        foreach (var font in fonts)
        {
            font.CharacterID = (ushort)id++;
            writer.Write(font);
            exports.Assets.Add(new Asset(FontName(font), font.CharacterID));
        }
        if (export && exports.Assets.Count > 0)
        {
            writer.Write(exports);
        }
        writer.Flush();
    }

    private static void WriteMovie(string fileName, Stream tags)
    {
        var header = new SwfHeader(8, 0, new System.Drawing.Rectangle(0, 0, 20, 20), 12, 1);
        using var output = File.Create(fileName);
        tags.Position = 0;
        SwfHeader.WriteSwf(output, header, tags);
    }

    private static string FontName(DefineFont font)
    {
        return font is DefineFont2 font2 && !string.IsNullOrEmpty(font2.Name) ? font2.Name : "font" + font.CharacterID;
    }

    private IList<DefineFont> Keep(IEnumerable<DefineFont> made)
    {
        var list = made.ToList();
        foreach (var font in list)
        {
            if (!fonts.Contains(font))
            {
                fonts.Add(font);
            }
        }
        return list;
    }

    private static InteropSwfGen.FontStyle Convert(FontStyle style)
    {
        // Both keep Bold and Italic in the same bits.
        return (InteropSwfGen.FontStyle)(int)style;
    }

    private static InteropSwfGen.FontGeneratorProgressEventHandler Convert(FontGeneratorProgressEventHandler handler)
    {
        return handler == null ? null : new InteropSwfGen.FontGeneratorProgressEventHandler(handler.Invoke);
    }
}
