/*
 * Delegate signature for events that pass a sender and an ExceptionRaisedEventArgs.
 */
namespace Zaldaren.IO.Storage
{
    public delegate void ExceptionRaisedEventHandler(object sender, ExceptionRaisedEventArgs e);
}
