using System;

namespace Zaldaren.Doubles;

/// <summary>
/// The clock, replaceable in tests.
/// </summary>
public interface IDateTimeOffset
{
    DateTimeOffset Now { get; }

    DateTimeOffset UtcNow { get; }
}
