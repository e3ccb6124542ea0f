/*
 * Carries the numbering format picked in a ribbon popup to its event handlers; the value is fixed
 * when the args are built.
 */
using Zaldaren.Text;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class NumberingFormatEventArgs : EventArgs
{
    public NumberingFormatEventArgs(NumberingFormat numberingFormat)
    {
        NumberingFormat = numberingFormat;
    }

    public NumberingFormat NumberingFormat { get; }
}
