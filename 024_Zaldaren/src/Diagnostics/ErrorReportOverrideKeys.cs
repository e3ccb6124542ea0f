/*
 * Defines two constant string keys, each prefixed with "raygun.".
 */
namespace Zaldaren.Diagnostics;

public static class ErrorReportOverrideKeys
{
    /// <summary>
    /// As consts, these values are compiled into every assembly that references them.
    /// </summary>
    public const string GroupingKey = "raygun.grouping-key";
    public const string SubstituteStackFrames = "raygun.stack-frames";
}
