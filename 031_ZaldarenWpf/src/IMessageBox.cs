/*
 * Message box contract on top of IDialog, adding a cancelable Closing event, startup location,
 * dispatcher, settable DialogResult, Topmost and Close.
 */
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;

namespace Zaldaren.Wpf;

public interface IMessageBox : IDialog
{
    event System.ComponentModel.CancelEventHandler Closing;

    WindowStartupLocation WindowStartupLocation { get; set; }

    IDispatcher Dispatcher { get; }

    bool? DialogResult { get; set; }

    bool Topmost { get; }

    void Close();
}
