using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace Zaldaren.Drawing.Text
{
    /// <summary>
    /// The font families installed on the machine, each with the styles it has, read once when
    /// the definitions are made.
    /// </summary>
    public class FontNameDefinitions : IFontNameDefinitions, IDisposable
    {
        private const float DefinitionSize = 12f;

        private static readonly FontStyle[] Styles = { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic };

        private readonly Dictionary<string, GdiFont> families = new Dictionary<string, GdiFont>(StringComparer.OrdinalIgnoreCase);

        public FontNameDefinitions()
        {
            using (var installed = new InstalledFontCollection())
            {
                foreach (FontFamily family in installed.Families)
                {
                    var styles = new List<GdiFont>();
                    foreach (FontStyle style in Styles)
                    {
                        if (family.IsStyleAvailable(style))
                        {
                            styles.Add(new GdiFont(family.Name, DefinitionSize, style));
                        }
                    }
                    if (styles.Count == 0 || families.ContainsKey(family.Name))
                    {
                        styles.ForEach(s => s.Dispose());
                        continue;
                    }
                    families[family.Name] = styles[0];
                    FontStyles[family.Name] = styles;
                }
            }
        }

        public Dictionary<string, List<GdiFont>> FontStyles { get; } = new Dictionary<string, List<GdiFont>>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<GdiFont> FontFamilies => families.Values;

        public int Count => families.Count;

        /// <summary>
        /// The family's first style, or null when no such family is installed.
        /// </summary>
        public GdiFont GetFontNameDefinition(string fontName)
        {
            return fontName != null && families.TryGetValue(fontName, out var font) ? font : null;
        }

        public bool IsInstalled(string fontName)
        {
            return fontName != null && families.ContainsKey(fontName);
        }

        public GdiFont[] ToArray()
        {
            return families.Values.ToArray();
        }

        public void Dispose()
        {
            foreach (var styles in FontStyles.Values)
            {
                styles.ForEach(s => s.Dispose());
            }
            FontStyles.Clear();
            families.Clear();
        }
    }
}
