/*
 * UseTime is int.MinValue; the other two values sit one and two above it.
 */
namespace Zaldaren.Design.Triggers;

public static class TriggerTimeConstants
{
    public const int UseTime = -2147483648;
    public const int UnassignedCuePoint = UseTime + 1;
    public const double UnassignedTime = -2147483646.0;
}
