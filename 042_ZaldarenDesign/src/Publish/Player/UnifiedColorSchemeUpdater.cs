/*
 * Replaces the accent color of an unmodified "unified" player scheme with a builder default. This
 * happens only when the accent fill stop still points at Accent1 and the project's default content
 * master uses the default theme colors. Any failed check returns without changes. Also declares an
 * XmlTextWriter that carries the language it writes with.
 */
using System;
using System.Text;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Translation;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.Publish.Player
{
    internal static class UnifiedColorSchemeUpdater
    {
        private const string DefaultColorTheme = "Office";
        private const string DefaultLegacyColorTheme = "clrLst";
        private const string DefaultAccent1Color = "0x4f81bd";

        internal static void UpdateDefaultAccentColor(PlayerColorScheme scheme)
        {
            if (scheme.Theme != "unified")
                return;

            if (scheme.Modified)
                return;

            var accentstop = scheme.FindAccentSchemeColorFillStop();

            if (accentstop == null)
                return;

            if (accentstop.ThemeColor.ThemeColorType == ThemeColorType.None)
                return;

            if (accentstop.ThemeColor.ThemeColorType != ThemeColorType.Accent1)
                return;

            // A null at any link of this chain stops without changes.
            IMasterSlide master = ProjectFile.Current?.Project?.DefaultTheme?.DefaultContentMaster;

            if (master == null)
                return;

            IThemeColors primetheme = master.ThemeColors;

            if (DefaultColorTheme != primetheme.Name && DefaultLegacyColorTheme != primetheme.Name)
                return;

            // The hex text is compared ignoring case, so for example "0x4F81BD" also matches.
            if (!DefaultAccent1Color.Equals(primetheme.Accent1.ToHexString(), StringComparison.OrdinalIgnoreCase))
                return;

            // Light schemes get the builder's light default accent, and all other schemes get the
            // dark one.
            Color color = scheme.IsLightScheme() ? UnifiedColorSchemeBuilder.DefaultLightColors.Accent : UnifiedColorSchemeBuilder.DefaultDarkColors.Accent;

            accentstop.ThemeColor = ThemeColor.FromColor(color, 100000); //force theme color to be an explicit value so the player can't change it.
        }        
    }

    /// <summary>
    /// Adds nothing to XmlTextWriter except Language, which is set once in the constructor.
    /// </summary>
    internal sealed class XmlTextLanguageWriter : System.Xml.XmlTextWriter
    {
        public ILanguage Language { get; }

        public XmlTextLanguageWriter(System.IO.Stream stream, Encoding encoding, ILanguage language)
            : base(stream, encoding)
        {
            Language = language;
        }

    }
}
