/*
 * Font replacement view. Three events signal requests and name changes, and set-only inputs supply
 * the in-use fonts and whether replacing is enabled.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

internal interface IReplaceFontsView
{
	event EventHandler ReplaceFontRequested;
	event EventHandler DestinationFontNameChanged;
	event EventHandler SourceFontNameChanged;

	string SourceFontName { get; set; }
	string DestinationFontName { get; }

	bool EnableReplace { set; }

	string[] InUseFonts { set; }

	void ShowDialog(IWin32Window parentWindow);
}
