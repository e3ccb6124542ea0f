using System.Windows;
using System.Windows.Threading;

namespace Zaldaren.Doubles.Windows;

/// <summary>
/// The current WPF application behind <see cref="IApplication"/>.
/// </summary>
public sealed class ApplicationWrapper : IApplication
{
    public Window MainWindow => Application.Current?.MainWindow;

    public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException
    {
        add => Application.Current.DispatcherUnhandledException += value;
        remove => Application.Current.DispatcherUnhandledException -= value;
    }
}
