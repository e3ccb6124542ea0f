using System;

namespace Zaldaren.Doubles;

public sealed class DateTimeOffsetWrapper : IDateTimeOffset
{
    public DateTimeOffset Now => DateTimeOffset.Now;

    public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
}
