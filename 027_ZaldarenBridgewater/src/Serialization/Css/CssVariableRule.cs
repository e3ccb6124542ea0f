#nullable enable

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// Represents a CSS with selector and css declarations.
  /// </summary>
  public sealed class CssVariableRule : CssColorSchemeRule
  {
    /// <summary>
    /// Gets a <see cref="CssVariableRule"/> from the given text.
    /// </summary>
    /// <param name="selector">The Css Selector</param>
    public CssVariableRule(string selector) : base(selector)
    {}

    /// <summary>
    /// A variable is stored as an ordinary declaration, and it returns the derived type so chained
    /// calls keep access to AddVariable.
    /// </summary>
    internal CssVariableRule AddVariable(string name, string value)
    {
      AddDeclaration(name, value);
      return this;
    }
  }
}
