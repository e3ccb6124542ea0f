// Stand-in for SerilogTracing (LoggerActivity and the StartActivity extension of Serilog's ILogger),
// which no registry here serves. Only the members the program calls. An activity writes one
// "completed" event through the logger when it is completed or disposed, carrying the properties
// added to it, its elapsed time, and the level and exception it was completed with.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Serilog;
using Serilog.Events;

namespace SerilogTracing
{
    /// <summary>A timed span of work written to the log when it ends.</summary>
    public sealed class LoggerActivity : IDisposable
    {
        private readonly ILogger logger;
        private readonly string messageTemplate;
        private readonly object[] propertyValues;
        private readonly LogEventLevel defaultLevel;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly List<KeyValuePair<string, object>> properties = new List<KeyValuePair<string, object>>();
        private bool completed;

        internal LoggerActivity(ILogger logger, string messageTemplate, object[] propertyValues, LogEventLevel defaultLevel = LogEventLevel.Information)
        {
            this.defaultLevel = defaultLevel;
            this.logger = logger;
            this.messageTemplate = messageTemplate;
            this.propertyValues = propertyValues;
        }

        public void AddProperty(string propertyName, object value, bool destructureObjects = false)
        {
            properties.Add(new KeyValuePair<string, object>(propertyName, value));
        }

        public void Complete(LogEventLevel? level = null, Exception exception = null)
        {
            if (completed)
            {
                return;
            }

            completed = true;
            var log = logger.ForContext("Elapsed", stopwatch.Elapsed);
            foreach (var property in properties)
            {
                log = log.ForContext(property.Key, property.Value, true);
            }

            log.Write(level ?? defaultLevel, exception, messageTemplate + " completed", propertyValues);
        }

        public void Dispose() => Complete();
    }

    /// <summary>Starts activities from a Serilog logger.</summary>
    public static class LoggerTracingExtensions
    {
        public static LoggerActivity StartActivity(this ILogger logger, string messageTemplate, params object[] propertyValues) =>
            new LoggerActivity(logger, messageTemplate, propertyValues ?? new object[0]);

        /// <summary>An activity written at the given level unless completed with another.</summary>
        public static LoggerActivity StartActivity(this ILogger logger, LogEventLevel level, string messageTemplate, params object[] propertyValues) =>
            new LoggerActivity(logger, messageTemplate, propertyValues ?? new object[0], level);
    }
}
