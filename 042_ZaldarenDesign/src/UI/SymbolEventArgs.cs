/*
 * Event data carrying one character symbol, fixed at construction.
 */
using System;

namespace Zaldaren.Design.UI;

public class SymbolEventArgs : EventArgs
{
    public char Symbol { get; }

    public SymbolEventArgs(char symbol) => Symbol = symbol;
}
