/*
 * Finds the fonts used by a font source that are not installed. GetMissingFonts first rewrites
 * theme heading and body font names in the source to their cleaned forms. It then lists the
 * source's font faces and keeps those that IsFontMissing reports. Each stage is logged when
 * information logging is enabled, and the IsEnabled checks avoid building joined strings
 * otherwise.
 */
using System.Linq;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Zaldaren.Design.Internal;

internal sealed class SystemFontService : ISystemFontService
{
	private readonly IFonts systemFonts;
	private readonly IFontFaceTranslator fontFaceTranslator;

	public SystemFontService(
		IFonts systemFonts,
		IFontFaceTranslator fontFaceTranslator)
	{
		this.systemFonts = systemFonts;
		this.fontFaceTranslator = fontFaceTranslator;
	}

	public IEnumerable<string> GetMissingFonts(IFontSource fontSource)
	{
		if (Loggers.CheckMissingFonts.IsEnabled(LogLevel.Information))
		{
			Loggers.CheckMissingFonts.LogInformation("SystemFontService.GetMissingFonts({FontSource})", fontSource?.ToString() ?? string.Empty);
		}

		// This changes the source itself, so later GetFontFaces calls and any other users of the
		// source see the cleaned names.
		StripThemeFontSuffix(fontSource);

		var inUseFontFaces = fontSource
			.GetFontFaces()
			.ToList();

		if (Loggers.CheckMissingFonts.IsEnabled(LogLevel.Information))
		{
			Loggers.CheckMissingFonts.LogInformation("{Service}.{Method} in use fonts are {InUseFontFaces}", nameof(SystemFontService), nameof(GetMissingFonts), string.Join(", ", inUseFontFaces)); }

		var missingFonts = inUseFontFaces
			.Where(IsFontMissing)
			.ToList();

		if (Loggers.CheckMissingFonts.IsEnabled(LogLevel.Information))
		{
			var missingFontFaces = string.Join(", ", missingFonts);
			Loggers.CheckMissingFonts.LogInformation("SystemFontService.GetMissingFonts({FontSource}) returned {MissingFontFaces}", fontSource?.ToString() ?? string.Empty, missingFontFaces);
		}

		return missingFonts;
	}

	public bool IsFontMissing(string fontName)
	{
		// A font counts as present if either its own name or its translated family name is
		// installed.
		var isMissingFont = !systemFonts.IsInstalled(fontName) && !systemFonts.IsInstalled(fontFaceTranslator.Translate(fontName));

		return isMissingFont;
	}

	private static void StripThemeFontSuffix(IFontSource fontSource)
	{
		// Iterates a snapshot so that ReplaceFont can change the source during the loop. Both
		// checks test the original name.
		foreach (var fontName in fontSource.GetFontFaces().ToList())
		{
			if (ThemeFontNames.IsHeadingFontName(fontName))
			{
				fontSource.ReplaceFont(fontName, ThemeFontNames.CleanHeadingFontName(fontName));
			}

			if (ThemeFontNames.IsBodyFontName(fontName))
			{
				fontSource.ReplaceFont(fontName, ThemeFontNames.CleanBodyFontName(fontName));
			}
		}
	}
}
