#nullable enable

using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// Represents a CSS @font-face rule.
  /// </summary>
  internal sealed class CssFontFaceRule : CssRule
  {
    private const string FontFaceSelector = "@font-face";
    private const string SrcDeclarationName = "src";
    private const string FontStyleDeclarationName = "font-style";
    private const string FontWeightDeclarationName = "font-weight";
    private const string NormalStyleName = "normal";
    private const string BoldWeightName = "bold";
    private const string ItalicStyleName = "italic";

    private readonly string fontName;
    private readonly string? woffFileData;
    private readonly bool isBold;
    private readonly bool isItalic;

    private Dictionary<string, string>? fontCssDeclarations;

    /// <summary>
    /// Gets the selector for the the rule.
    /// </summary>
    public override string Selector => FontFaceSelector;

    /// <summary>
    /// Gets the CSS declaration(s) for the selector.
    /// </summary>
    public override IDictionary<string, string> Declarations
    {
      // Built once and cached, so the same dictionary instance is returned on every read.
      get
      {
        if (fontCssDeclarations != null)
        {
          return fontCssDeclarations;
        }

        // A missing font payload still yields a src declaration, written as url('null'), rather
        // than dropping the declaration.
        return fontCssDeclarations = new Dictionary<string, string>
        {
          { "font-family", $"'{fontName}'" },
          { SrcDeclarationName, $"url('{woffFileData ?? "null"}')" },
          { FontStyleDeclarationName, isItalic ? ItalicStyleName : NormalStyleName },
          { FontWeightDeclarationName, isBold ? BoldWeightName : NormalStyleName }
        };
      }
    }

    /// <summary>
    /// Gets a CSS @font-face rule from the provided <see cref="bwVectorFont"/>.
    /// </summary>
    /// <param name="fontName">The names under which the fonts will be cached.</param>
    /// <param name="woffFileData">The actual font base-64 encoded data.</param>
    /// <param name="isBold">Whether the @font-face is used with <code>font-weight:bold;</code> declaration.</param>
    /// <param name="isItalic">Whether the @font-face is used with <code>font-style:italic;</code> declaration.</param>
    public CssFontFaceRule(string fontName, string? woffFileData, bool isBold, bool isItalic)
    {
      this.fontName = fontName;
      this.woffFileData = woffFileData;
      this.isBold = isBold;
      this.isItalic = isItalic;
    }
  }
}
