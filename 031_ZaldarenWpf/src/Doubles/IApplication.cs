using System.Windows;
using System.Windows.Threading;

namespace Zaldaren.Doubles.Windows;

/// <summary>
/// The members of the WPF application that its users call, so that code can take the application
/// or a double of it.
/// </summary>
public interface IApplication
{
    Window MainWindow { get; }

    event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;
}
