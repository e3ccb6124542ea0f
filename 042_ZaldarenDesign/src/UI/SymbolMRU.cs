#pragma warning disable SA1200 // Using directives should be placed correctly
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.VisualStyles;
#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

public struct SymbolMRU
{
    public char Symbol;
    public string FontName;

    /// <summary>
    /// Equality and hashing both come from the text "symbol:font", so two entries are equal when
    /// symbol and font name match.
    /// </summary>
    public override int GetHashCode() => $"{Symbol}:{FontName}".GetHashCode();

    /// <summary>
    /// Equality compares the symbol and the font name, so entries whose text hashes collide stay apart.
    /// </summary>
    public override bool Equals(object obj) => obj is SymbolMRU other ? Symbol == other.Symbol && FontName == other.FontName : base.Equals(obj);

    public SymbolMRU(char Symbol, string fontName)
    {
        this.Symbol = Symbol;
        FontName = fontName;
    }
}
