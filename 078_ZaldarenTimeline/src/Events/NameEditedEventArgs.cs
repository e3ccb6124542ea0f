/*
 * Event data with no members beyond EventArgs, so raising the event is the only signal it carries.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class NameEditedEventArgs : EventArgs
{
    public NameEditedEventArgs()
    { }
}
