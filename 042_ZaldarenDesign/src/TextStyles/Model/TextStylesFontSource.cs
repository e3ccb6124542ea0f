/*
 * Adapts a text style collection to a font source: it lists each style's base span font family and
 * renames fonts across the styles. A null collection yields no faces and makes renaming do
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.Model;

public sealed class TextStylesFontSource : IFontSource {
   private readonly ITextStyles textStyles;

   public TextStylesFontSource(ITextStyles textStyles) => this.textStyles = textStyles;

   /// <summary>
   /// Except also drops duplicates, so each family appears once, minus the placeholder fonts.
   /// </summary>
   public IEnumerable<string> GetFontFaces() => textStyles?.Select(textStyle => textStyle.BlockStyle.BaseSpanStyle.FontFamily).Except(TextStylePlaceholders.PlaceHolderFonts) ?? Enumerable.Empty<string>();

   public void ReplaceFont(string oldFontName, string newFontName) {
      if (textStyles == null) {
         return;
      }

      // Matching ignores case, so "arial" also matches styles set to "Arial".
      foreach (var textStyle in textStyles.Where(textStyle => oldFontName.Equals(textStyle.BlockStyle.BaseSpanStyle.FontFamily, System.StringComparison.OrdinalIgnoreCase))) {
         textStyle.BlockStyle.BaseSpanStyle.FontFamily = newFontName;
      }
   }
}
