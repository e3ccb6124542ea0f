using System;

namespace Zaldaren.ErrorReporting;

/// <summary>
/// An exception made only to carry a message into an error report (nothing throws it).
/// </summary>
[Serializable]
public sealed class ErrorReporterException : Exception
{
    public ErrorReporterException(string message) : base(message)
    {
    }
}
