/*
 * Symbol event data that also carries the font name.
 */
namespace Zaldaren.Design.UI;

public sealed class SymbolMRUEventArgs : SymbolEventArgs
{
    public string FontName { get; }

    public SymbolMRUEventArgs(char symbol, string fontName)
        : base(symbol)
            => FontName = fontName;
}
