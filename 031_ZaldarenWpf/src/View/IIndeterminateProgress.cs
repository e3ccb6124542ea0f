/*
 * Progress dialog that takes ThreadedWaitDialogProgressData reports. It has a settable title,
 * message and cancel flag, and events for its first activation and for cancel. It can be shown
 * centered over either a window handle or a Window.
 */
using System;
using Zaldaren.Threading;

namespace Zaldaren.Wpf.View;

public interface IIndeterminateProgress : IProgress<ThreadedWaitDialogProgressData>
{
    string DialogTitle { get; set; }

    string Message { get; set; }

    bool IsCancelEnabled { get; set; }

    event EventHandler InitialActivated;

    event EventHandler DialogCanceled;

    void Close(bool dialogResult = true);

    bool? ShowCenteredDialog(IntPtr parentWindow);

    bool? ShowCenteredDialog(System.Windows.Window parentWindow);
}
