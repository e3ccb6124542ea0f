/*
 * Declares a font generator that turns HTML, a string, a per-character map or one character range
 * into DefineFont tags, passes a progress handler into each call, and offers a call to clear
 * definitions.
 */
using System;
using System.Collections.Generic;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Fonts;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
	public interface IFontGenerator
	{
		IList<DefineFont> AddFontDefinitions(string html, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler);
		IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, Dictionary<char, Tuple<char, char>> text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null);
		IList<DefineFont> AddFontDefinition(string fontName, FontStyle style, string text, bool embedFullRanges, FontGeneratorProgressEventHandler progressHandler, string assetName = null);
		/// <summary>
		/// The range overload returns a single DefineFont and takes no embedFullRanges flag.
		/// </summary>
		DefineFont AddFontDefinition(string fontName, FontStyle style, CharacterRange range, FontGeneratorProgressEventHandler progressHandler);
		void ClearFontDefinitions();
	}
}
