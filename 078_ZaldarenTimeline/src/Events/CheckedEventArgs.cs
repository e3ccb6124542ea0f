/*
 * Event data carrying a settable checked flag given at construction.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class CheckedEventArgs : EventArgs
{
    public bool Checked { get; set; }

    public CheckedEventArgs(bool isChecked)
    {
        Checked = isChecked;
    }
}
