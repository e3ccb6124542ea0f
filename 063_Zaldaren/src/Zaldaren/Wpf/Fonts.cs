/*
 * Supplies the shared typography for the WPF layer: font families loaded from fonts embedded in
 * this assembly, standard sizes, and menu padding. Each FontFamily and Thickness property builds a
 * new object on every access.
 */
namespace Zaldaren.Wpf
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;

    public static class Fonts
    {
        private const string DefaultFontName = "Lato Regular";
        private const string BoldFontName = "Lato Bold";
        private const string LightFontName = "Lato Light";
        private const string SemiboldFontName = "Lato Semibold";
        private const string ItalicFontName = "Lato Italic";
        private const string ProductLogoFontName = "Raleway";

        private const int ProductMenuItemPadding = 6;
        private const int ProductMenuSeparatorHorizontalPadding = 12;

        /// <summary>
        /// Pack URI pointing at the Resources/Fonts folder inside this assembly. The assembly name
        /// is read at runtime, so the path still resolves if the assembly is renamed.
        /// </summary>
        private static readonly Uri FontUri = new Uri($"pack://application:,,,/{Assembly.GetAssembly(typeof(Fonts)).GetName().Name};component/Resources/Fonts/");

        /// <summary>
        /// The "./#Name" form asks WPF for the family with that name among the fonts in the FontUri
        /// folder. The default family goes through DefaultFontFamilyName, which equals
        /// DefaultFontName.
        /// </summary>
        public static FontFamily DefaultFontFamily => new FontFamily(FontUri, "./#" + DefaultFontFamilyName);
        public static FontFamily BoldFontFamily => new FontFamily(FontUri, "./#" + BoldFontName);
        public static FontFamily LightFontFamily => new FontFamily(FontUri, "./#" + LightFontName);
        public static FontFamily SemiboldFontFamily => new FontFamily(FontUri, "./#" + SemiboldFontName);
        public static FontFamily ItalicFontFamily => new FontFamily(FontUri, "./#" + ItalicFontName);
        public static FontFamily ProductLogoFontFamily => new FontFamily(FontUri, "./#" + ProductLogoFontName);

        public static FontWeight BoldFontWeight => FontWeights.Bold;

        public static string DefaultFontFamilyName => DefaultFontName;
        public static string ItalicFontFamilyName => ItalicFontName;

        public static double LargeFontSize => 16d;
        public static double DefaultFontSize => 14d;
        public static double SmallFontSize => 12d;

        /// <summary>
        /// Applies 6 on all four sides.
        /// </summary>
        public static Thickness ProductMenuItemPaddingThickness => new Thickness(ProductMenuItemPadding);
        /// <summary>
        /// Thickness takes left, top, right and bottom, which gives 12, 6, 12, 6: wider
        /// horizontally than the menu item padding.
        /// </summary>
        public static Thickness ProductMenuSeparatorPaddingThickness => new Thickness(ProductMenuSeparatorHorizontalPadding, ProductMenuItemPadding, ProductMenuSeparatorHorizontalPadding, ProductMenuItemPadding);
    }
}
