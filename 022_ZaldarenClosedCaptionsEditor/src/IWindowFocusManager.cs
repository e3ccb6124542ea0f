/*
 * Manages keyboard focus in a window, with reset, restore and dispatcher access.
 */
using System.Windows;
using System.Windows.Threading;

namespace Zaldaren.ClosedCaptionsEditor;

public interface IWindowFocusManager
{
    void Reset();

    void Focus(IInputElement element);

    void RestoreFocus();

    Dispatcher Dispatcher { get; }
}
