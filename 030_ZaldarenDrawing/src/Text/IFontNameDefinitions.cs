using System.Collections.Generic;

namespace Zaldaren.Drawing.Text
{
    /// <summary>
    /// Lookups may return null, and FontStyles is a mutable Dictionary that callers can change.
    /// </summary>
    public interface IFontNameDefinitions
    {
        /// <summary>
        /// Gets the font name definition. Returns null if definition not found
        /// </summary>
        GdiFont GetFontNameDefinition(string fontName);
        
        /// <summary>
        /// Key is FontFamily.Family
        /// </summary>
        Dictionary<string,List<GdiFont>> FontStyles { get; }

        /// <summary>
        /// All FontFamilies of Fonts that are mapped
        /// </summary>
        IEnumerable<GdiFont> FontFamilies { get; }
    }
}
