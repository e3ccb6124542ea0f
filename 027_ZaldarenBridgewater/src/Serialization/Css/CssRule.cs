#nullable enable

using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// A CSS rule: a selector and its declarations, written as "selector{name:value;name:value}".
  /// </summary>
  public abstract class CssRule
  {
    /// <summary>
    /// Gets the selector for the rule.
    /// </summary>
    public abstract string Selector { get; }

    /// <summary>
    /// Gets the CSS declaration(s) for the selector, in the order they are written.
    /// </summary>
    public abstract IDictionary<string, string> Declarations { get; }

    public override string ToString() =>
      Selector + "{" + string.Join(";", Declarations.Select(declaration => declaration.Key + ":" + declaration.Value)) + "}";
  }
}
