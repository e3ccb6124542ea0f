using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Tags travel with the exception (in its Data) to the error report made from it.
/// </summary>
public static class ExceptionExtensions
{
    internal const string TagsKey = "error-report.tags";

    public static void AddTag(this Exception exception, string tag)
    {
        if (exception.Data[TagsKey] is not List<string> tags)
        {
            tags = new List<string>();
            exception.Data[TagsKey] = tags;
        }

        if (!tags.Contains(tag))
        {
            tags.Add(tag);
        }
    }

    internal static IEnumerable<string> GetTags(this Exception exception)
    {
        return exception.Data[TagsKey] is List<string> tags ? tags : Enumerable.Empty<string>();
    }

    /// <summary>
    /// The exception's message followed by those of its inner exceptions, one a line.
    /// </summary>
    public static string FullMessage(this Exception exception)
    {
        var messages = new List<string>();
        for (var current = exception; current != null; current = current.InnerException)
        {
            messages.Add(current.Message);
        }

        return string.Join(Environment.NewLine, messages);
    }

    /// <summary>
    /// Whether the exception tells that a file is in use by another process (a sharing or lock
    /// violation, HRESULTs 0x80070020 and 0x80070021).
    /// </summary>
    public static bool IsFileLockException(this Exception exception)
    {
        int code = exception.HResult & 0xFFFF;
        return exception is System.IO.IOException && (code == 32 || code == 33);
    }

    /// <summary>
    /// Whether the exception is an out-of-memory, or GDI+'s "out of memory" status, which GDI+ also
    /// gives for images it cannot handle (an OutOfMemoryException or an ExternalException with
    /// that message).
    /// </summary>
    public static bool IsOutOfMemoryOrGdiPlusOutOfMemoryStatus(this Exception exception) =>
        exception is OutOfMemoryException ||
        (exception is System.Runtime.InteropServices.ExternalException && exception.Message.IndexOf("out of memory", StringComparison.OrdinalIgnoreCase) >= 0);
}
