/*
 * Delegate and interface for objects that raise progress events.
 */
namespace Zaldaren.ComponentModel
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    public interface INotifyProgress
    {
        event ProgressEventHandler Progress;
    }
}
