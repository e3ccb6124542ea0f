using Zaldaren.Bridgewater.Common.Drawing;
using System;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
  internal static class ColorGroupExtensions
  {
    internal static string ToColorValueString(this ICssColorGroup colorGroup, string colorName,
      Func<TranslatedColor, string> colorFormatter, bool important = false, string defaultValue = "undefined")
    {
      // SingleOrDefault throws if two colours in a group share the name. Matching is by exact,
      // case-sensitive name.
      var color = colorGroup.Colors.SingleOrDefault(c => c.Name == colorName);

      // A missing colour, or one with no fill, returns the default text unchanged, without the
      // !important suffix.
      if (color?.Fill == null)
        return defaultValue;

      TranslatedColor translated = CssColorTranslator.TranslateColor(color.Fill);
      // With important set, " !important" is appended after the formatted value, e.g. "#fff
      // !important".
      return colorFormatter(translated) + (important ? " !important" : string.Empty);
    }
  }
}
