/*
 * Caches TextRenderer.MeasureText results, keyed on the font and text pair, so repeat measurements
 * skip the renderer. One entry is added per new pair, and nothing here removes entries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers
{
    public class MeasureTextCache : Dictionary<System.Tuple<Font, string>, Size>
    {
        public Size MeasureText(string text, Font font)
        {
            var key = new System.Tuple<Font, string>(font, text);
            if (ContainsKey(key))
            {
                return this[key];
            }
            var result = TextRenderer.MeasureText(text, font);
            this[key] = result;
            return result;
        }
    }
}
