using System;

namespace Zaldaren.Utility;

/// <summary>
///     Allows an operation to be cancelled by Zaldaren
/// </summary>
public interface ICancelableOperation : IDisposable
{
    /// <summary>
    /// Canceled has a setter, so any holder of the operation can mark it cancelled.
    /// </summary>
    bool Canceled { get; set; }
}
