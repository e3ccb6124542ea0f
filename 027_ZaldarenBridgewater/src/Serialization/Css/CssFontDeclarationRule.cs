#nullable enable

using Zaldaren.Bridgewater.Frame;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// Represents CSS declarations for font-family used in a typical rule-set consisting of a 
  /// selector and a set of declarations. e.g. 
  /// .fn-Proxima-Nova{font-family:Tahoma,Geneva,sans-serif;-webkit-font-variant-ligatures:no-common-ligatures;font-variant-ligatures:no-common-ligatures}
  /// </summary>
  public sealed class CssFontDeclarationRule : CssRule
  {
    /// <summary>
    /// The selector is built from the layout name and the declarations from its HTML5 font name, so
    /// both follow the layout passed in.
    /// </summary>
    private readonly bwLayout layout;
    private readonly bool useCssVariable;

    private Dictionary<string, string>? fontCssDeclarations;

    /// <summary>
    /// Gets the selector for the the rule.
    /// </summary>
    public override string Selector => $".fn-{layout.Name}";

    /// <summary>
    /// Gets the CSS declaration(s) for the selector.
    /// </summary>
    public override IDictionary<string, string> Declarations
    {
      get
      {
        // The declarations are built once on first read and the same dictionary is returned after
        // that, so later changes to the layout do not show up.
        if (fontCssDeclarations != null)
        {
          return fontCssDeclarations;
        }

        // In variable mode only the custom property is set and the ligature declarations are left
        // out; otherwise the font-family is set directly along with both ligature forms.
        return fontCssDeclarations = (this.useCssVariable ? new Dictionary<string, string>
        {
          { "--fn-font-family", $"'{layout.Html5FontName}'" }
        } : new Dictionary<string, string>
        {
          { "font-family", $"'{layout.Html5FontName}'" },
          { "-webkit-font-variant-ligatures", "no-common-ligatures" },
          { "font-variant-ligatures", "no-common-ligatures" }
        });
      }
    }

    /// <summary>
    /// initializes a new instance of the <see cref="CssFontDeclarationRule"/> class with the
    /// given <paramref name="layout"/>.
    /// </summary>
    /// <param name="layout">The <see cref="bwLayout"/> instance to generate the rule for.</param>
    /// <param name="useCssVariable">Default value is <code>false</code>, indicates whether should use css-variable</param>
    public CssFontDeclarationRule(bwLayout layout, bool useCssVariable = false)
    {
      this.layout = layout;
      this.useCssVariable = useCssVariable;
    }
  }
}
