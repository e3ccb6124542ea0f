#nullable enable

using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// Represents a CSS ColorScheme rule with selector and css declarations.
  /// </summary>
  public class CssColorSchemeRule: CssRule
  {
    private readonly Dictionary<string, string> declarations;

    /// <summary>
    /// Gets the selector for the the rule.
    /// </summary>
    public override string Selector { get; }

    /// <summary>
    /// Gets the CSS declaration(s) for the selector.
    /// </summary>
    public override IDictionary<string, string> Declarations => declarations;

    /// <summary>
    /// Gets a <see cref="CssColorSchemeRule"/> from the given text.
    /// </summary>
    /// <param name="selector">The Css Selector (with dot or hash prefix)</param>
    public CssColorSchemeRule(string selector)
    {
      Selector = selector;
      declarations = new Dictionary<string, string>();
    }

    /// <summary>
    /// The declarations are a Dictionary, so adding the same property name twice throws. Returns
    /// this so calls can be chained.
    /// </summary>
    internal CssColorSchemeRule AddDeclaration(string key, string value)
    {
      declarations.Add(key, value);
      return this;
    }
  }
}
