/*
 * Contract for building DefineFont tags from HTML, from text, from a character map or from a
 * CharacterRange, with progress reported through FontGeneratorProgressEventHandler. The fonts are
 * then written out with OutputFontLoader, OutputFonts or EmbedFonts, and ClearFontDefinitions
 * clears the definitions.
 */
namespace Zaldaren.SwfGen
{
    using Zaldaren.SwfSource.Tags.Fonts;
    using System;
    using System.Collections.Generic;

    public interface IFontGenerator
    {
        IList<DefineFont> AddFontDefinitions(string html, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler);
        /// <summary>
        /// Both text overloads default assetName to null, so callers may omit it. The
        /// CharacterRange overload takes neither assetName nor embedFullRanges and returns one
        /// DefineFont instead of a list.
        /// </summary>
        IList<DefineFont> AddFontDefinition(
            string fontName,
            FontStyle style,
            Dictionary<char, Tuple<char, char>> text,
            bool embedFullRanges,
            FontGeneratorProgressEventHandler progressHandler,
            string assetName = null);
        IList<DefineFont> AddFontDefinition(
            string fontName,
            FontStyle style,
            string text,
            bool embedFullRanges,
            FontGeneratorProgressEventHandler progressHandler,
            string assetName = null);

        DefineFont AddFontDefinition(
            string fontName,
            FontStyle style,
            CharacterRange range,
            FontGeneratorProgressEventHandler progressHandler);


        void OutputFontLoader(string path, string fontPath);

        /// <summary>
        /// Embed the generated font into an swf file
        /// </summary>
        /// <param name="inputPath">The source swf</param>
        /// <param name="outputPath">The target swf</param>
        /// <param name="options">Single or multiple output files</param>
        /// <param name="startId">start search for id's here</param>
        OutputFontResults EmbedFonts(string inputPath, string outputPath, FontOutputOptions options, int startId);
        /// <summary>
        /// Unlike EmbedFonts, it takes no input SWF and no start ID.
        /// </summary>
        OutputFontResults OutputFonts(string path, FontOutputOptions options);
        void ClearFontDefinitions();
    }
}
