using System;

namespace Zaldaren.Bootstrapper.Application;

internal interface IProgressReporter : IDisposable
{
    event EventHandler<ProgressPercentEventArgs> ProgressUpdated;
}
