/*
 * An error report keyed by a Guid, carrying identification, the exception, editable details and
 * string tags. Tags are added and queried through ErrorReportTag values, and GetEventData returns
 * a string-keyed dictionary.
 */
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface IErrorReport
{
    Guid ErrorId { get; }

    IIdentification Identification { get; }

    Exception Exception { get; }

    string Details { get; set; }

    string[] Tags { get; }

    Dictionary<string, object> GetEventData();

    void AddTag(ErrorReportTag tag);

    bool HasTag(ErrorReportTag tag);
}
