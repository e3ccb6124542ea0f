/*
 * Maps a font name to the family name DirectWrite reports for its closest regular-style match, and
 * falls back to the given name.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.DirectWrite;
using Microsoft.Extensions.Logging;
using System.Drawing;

namespace Zaldaren.Design.Internal;

internal sealed class DirectWriteFontFontFaceTranslator : IFontFaceTranslator
{
	public string Translate(string fontName)
	{
		var systemFont = DirectWrite.GetMatchingFontData(fontName, FontStyle.Regular);
		var translation = systemFont == null ? fontName : systemFont.FamilyName;

		// Logs only when the name changed, so a name with no match comes back unchanged and logs
		// nothing.
		if (translation != fontName)
		{
			Loggers.CheckMissingFonts.LogInformation("DirectWriteFontFontFaceTranslator.Translate translated {FontName} to {TranslatedFontName}", fontName ?? string.Empty, translation ?? string.Empty);
		}

		return translation;
	}
}
