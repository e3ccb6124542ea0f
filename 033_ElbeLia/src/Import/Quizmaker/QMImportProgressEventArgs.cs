/*
 * Event data carrying one integer progress value, fixed at construction.
 */
using System;

namespace ElbeLia.Import.Quizmaker;

public sealed class QMImportProgressEventArgs : EventArgs
{
    public QMImportProgressEventArgs(int progress)
    {
        Progress = progress;
    }

    public int Progress { get; }
}
