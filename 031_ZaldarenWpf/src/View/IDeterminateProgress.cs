using System;
using Zaldaren.Threading;

namespace Zaldaren.Wpf.View;

/// <summary>
/// A progress dialog with a step count that updates from progress reports and can be cancelled.
/// </summary>
public interface IDeterminateProgress : IProgress<ThreadedWaitDialogProgressData>
{
    string DialogTitle { get; set; }

    string Message { get; set; }

    bool IsCancelEnabled { get; set; }

    event EventHandler InitialActivated;

    event EventHandler DialogCanceled;

    void Close(bool dialogResult = true);
}
