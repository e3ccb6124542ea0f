using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// One report of an exception: its tags are those added to the exception and to the report,
    /// its event data the exception's Data entries.
    /// </summary>
    internal sealed class ErrorReport : IErrorReport
    {
        private readonly List<string> tags;

        public ErrorReport(Exception exception, IIdentification identification)
        {
            Exception = exception;
            Identification = identification;
            ErrorId = Guid.NewGuid();
            tags = exception.GetTags().ToList();
        }

        public Guid ErrorId { get; }

        public IIdentification Identification { get; }

        public Exception Exception { get; }

        public string Details { get; set; }

        public string[] Tags => tags.ToArray();

        public Dictionary<string, object> GetEventData()
        {
            var eventData = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in Exception.Data)
            {
                if (!Equals(entry.Key, ExceptionExtensions.TagsKey))
                {
                    eventData[entry.Key.ToString()] = entry.Value;
                }
            }

            return eventData;
        }

        public void AddTag(ErrorReportTag tag)
        {
            if (!HasTag(tag))
            {
                tags.Add(tag.ToString());
            }
        }

        public bool HasTag(ErrorReportTag tag)
        {
            return tags.Contains(tag.ToString());
        }
    }
}
