/*
 * Describes a disposable, cloneable theme font set. It holds major and minor font names with Asian
 * variants, title and body GdiFont styles and an installed check. It maps between placeholders and
 * font names in both directions and produces XML output.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Linq;

namespace Zaldaren.Drawing.Theme
{
    public interface IThemeFonts : IDisposable, ICloneable
    {
        string Name { get; set; }
        string MajorFontName { get; set; }
        string MinorFontName { get; set; }
        string Filename { get; set; }
        string AsianMajorFontName { get; set; }
        string AsianMinorFontName { get; set; }
        bool IsInstalled { get; }
        GdiFont TitleStyle { get; }
        GdiFont BodyStyle { get; }

        bool EqualFonts(IThemeFonts themeFont);

        /// <summary>
        /// includeThemeFontSuffix is optional and stays false unless set, and only this direction
        /// of the mapping takes it.
        /// </summary>
        string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false);
        string MapFontNameToPlaceholder(string fontName);

        XElement CreateXElement(IXWriter writer, XName name);
    }
}
