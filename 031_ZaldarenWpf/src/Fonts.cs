/*
 * Central source of font families, font sizes and menu paddings for XAML and code. Each family
 * property builds a new FontFamily on every access. The fonts are embedded under Resources/Fonts
 * in this assembly and addressed through a pack URI, and the "./#Name" fragment picks a face by
 * its family name.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf;

public static class Fonts
{
	public static FontFamily DefaultFontFamily => new(FontUri, "./#" + DefaultFontFamilyName);

	public static FontFamily BoldFontFamily => new (FontUri, "./#" + BoldFontName);

	public static FontFamily LightFontFamily => new(FontUri, "./#" + LightFontName);

	public static FontFamily SemiboldFontFamily => new(FontUri, "./#" + SemiboldFontName);

	public static FontFamily ItalicFontFamily => new(FontUri, "./#" + ItalicFontName);

	public static FontFamily ProductLogoFontFamily => new(FontUri, "./#" + ProductLogoFontName);

	public static FontWeight BoldFontWeight => FontWeights.Bold;

	public static string DefaultFontFamilyName => DefaultFontName;

	public static string ItalicFontFamilyName => ItalicFontName;

	public static double LargeFontSize => 16;

	public static double DefaultFontSize => 14;

	public static double SmallFontSize => 12;

	public static Thickness ProductMenuItemPaddingThickness => new (ProductMenuItemPadding);

	/// <summary>
	/// Worked example: the horizontal padding is 6 × 2 = 12 and the vertical padding is 6, which
	/// gives Thickness(12, 6, 12, 6).
	/// </summary>
	public static Thickness ProductMenuSeparatorPaddingThickness => new (ProductMenuSeparatorHorizontalPadding, ProductMenuItemPadding, ProductMenuSeparatorHorizontalPadding, ProductMenuItemPadding);

	/// <summary>
	/// The URI is built from this assembly's own name, so it resolves to the embedded fonts no
	/// matter which assembly is the entry point.
	/// </summary>
	private static readonly Uri FontUri = new ($"pack://application:,,,/{Assembly.GetAssembly(typeof(Fonts)).GetName().Name};component/Resources/Fonts/");
	/// <summary>
	/// These strings must match the family names stored inside the embedded font files, or the
	/// fragment lookup falls back to a default font.
	/// </summary>
	private const string DefaultFontName = "Lato Regular";
	private const string BoldFontName = "Lato Bold";
	private const string LightFontName = "Lato Light";
	private const string SemiboldFontName =  "Lato Semibold";
	private const string ItalicFontName = "Lato Italic";
	private const string ProductLogoFontName = "Raleway";
	private const int ProductMenuItemPadding = 6;
	private const int ProductMenuSeparatorHorizontalPadding = 6 * 2;
}
