/*
 * Moves keyboard focus for the main window by queuing each change on the window's dispatcher at
 * ContextIdle priority, so it runs after pending input, layout and render work. Focus remembers
 * the element so RestoreFocus can focus it again later. Reset forgets that element and focuses the
 * window itself.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

/// <summary>
/// Provides a mechanism for managing the keyboard focus for the main window
/// </summary>
public sealed class WindowFocusManager : IWindowFocusManager
{
    private readonly MainWindow mainWindow;
    private IInputElement? focusedElement;
    public Dispatcher Dispatcher { get; }


    public WindowFocusManager(MainWindow mainWindow)
    {
        this.mainWindow = mainWindow;
        this.Dispatcher = mainWindow.Dispatcher;
    }

    public void Reset()
    {
        this.focusedElement = null;
        this.mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
        {
            Keyboard.ClearFocus();
            Keyboard.Focus(this.mainWindow);
        }));
    }

    public void Focus(IInputElement element)
    {
        this.focusedElement = element;
        this.mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
        {
            Keyboard.ClearFocus();
            Keyboard.Focus(element);
        }));
    }

    public void RestoreFocus()
    {
        // Does nothing if no element has been focused since construction or since the last Reset.
        if (this.focusedElement == null)
        {
            return;
        }

        this.Focus(this.focusedElement);
    }
}
