/*
 * Event data naming an event and carrying one untyped extra value, both fixed at construction.
 */
namespace Zaldaren.Windows.Forms;

public sealed class CustomEventArgs : System.EventArgs
{
    public CustomEventArgs(string eventName, object extraInfo)
    {
        EventName = eventName;
        ExtraInfo = extraInfo;
    }

    public string EventName { get; }

    public object ExtraInfo { get; }
}
