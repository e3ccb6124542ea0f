using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// An automatic update that could not be scheduled; it wraps the scheduler's exception and is
/// reported silently.
/// </summary>
internal sealed class AutomaticUpdateException : Exception
{
    public AutomaticUpdateException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
