/*
 * Main window contract with a native handle, its project, and ISynchronizeInvoke for marshalling
 * calls onto its thread.
 */
using System.ComponentModel;
using System;

namespace Zaldaren.Capture.Recording;

public interface IRecordingMainForm : ISynchronizeInvoke
{
    IntPtr Handle { get; }
    int GetHashCode();
    ICaptureProject Project { get; }
}
