/*
 * Raises percent-progress events until disposed.
 */
using System;

namespace ElbeLia.Bootstrapper.Application;

internal interface IProgressReporter : IDisposable
{
    event EventHandler<ProgressPercentEventArgs> ProgressUpdated;
}
