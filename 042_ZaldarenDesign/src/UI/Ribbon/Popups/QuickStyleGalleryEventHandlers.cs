/*
 * Defines the delegate and event args that carry one IQuickStyle to event handlers. The style is
 * set in the constructor and can only be read afterwards.
 */
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public delegate void QuickStyleEventHandler(object sender, QuickStyleEventArgs e);

public sealed class QuickStyleEventArgs : EventArgs
{
    public QuickStyleEventArgs(IQuickStyle quickStyle)
    {
        this.QuickStyle = quickStyle;
    }

    public IQuickStyle QuickStyle { get; }
}
