/*
 * Declares a callback that receives any number of restored-property arguments in one call.
 */
namespace Zaldaren.Undo;

public interface INotifyPropertyRestored
{
    void PropertyRestored(params NotifyPropertyRestoredArgs[] properties);
}
