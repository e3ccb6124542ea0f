using System;
using System.Collections.Generic;

namespace Zaldaren.Diagnostics;

/// <summary>
/// An exception as the properties of an analytics event.
/// </summary>
public static class ExceptionEventData
{
    public static IDictionary<string, object> ExtractEventData(this Exception exception)
    {
        var data = new Dictionary<string, object>
        {
            ["exception_type"] = exception.GetType().FullName,
            ["exception_message"] = exception.Message,
            ["exception_stack_trace"] = exception.StackTrace,
        };
        if (exception.InnerException != null)
        {
            data["inner_exception_type"] = exception.InnerException.GetType().FullName;
            data["inner_exception_message"] = exception.InnerException.Message;
        }

        return data;
    }
}
