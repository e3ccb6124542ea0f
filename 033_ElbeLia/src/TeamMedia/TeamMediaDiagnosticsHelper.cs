/*
 * Records each diagnostic message in two places. Every call appends a line to the in-memory Log
 * collection, stamped with the local DateTime.Now, and sends the bare message to the shared
 * Loggers.TeamMedia logger. Messages go out at trace level, except exceptions, which go out at
 * error level. When the caller-info parameters are omitted, the compiler fills them in, so each
 * entry names the calling member, source file and line. LogElapsedTime ties LogEnter to LogExit:
 * it writes an entry line at once and returns a TimeTracker, and disposing that tracker writes the
 * matching exit line with the elapsed seconds.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace ElbeLia.TeamMedia
{
    public class TeamMediaDiagnosticsHelper
    {
        /// <summary>
        /// Entries are only added here, never removed, and each has the form "&lt;timestamp&gt;:
        /// &lt;message&gt;".
        /// </summary>
        public ObservableCollection<string> Log { get; } = new ObservableCollection<string>();

        public void LogTrace(string message)
        {
            Log.Add($"{DateTime.Now}: {message}");
            Loggers.TeamMedia.LogTrace(message);
        }

        public void LogEnter([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var message = $"{memberName} in {sourceFilePath}:line {sourceLineNumber}";
            Log.Add($"{DateTime.Now}: {message}");
            Loggers.TeamMedia.LogTrace(message);
        }

        public void LogCommand(ICommand activatedCommand, object target, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The text of a RoutedUICommand is used as the readable name, and any other command
            // falls back to ToString(). A null command throws NullReferenceException at that
            // ToString call.
            var commandName = (activatedCommand as RoutedUICommand)?.Text ?? activatedCommand.ToString();
            var message = $"Executed command \"{commandName}\" with parameter \"{target}\" from {memberName} in {sourceFilePath}:line {sourceLineNumber}";
            Log.Add($"{DateTime.Now}: {message}");
            Loggers.TeamMedia.LogTrace(message);
        }

        public void LogExit(object? returnValue, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var message = $"returned \"{returnValue}\" from {memberName} in {sourceFilePath}:line {sourceLineNumber}";
            Log.Add($"{DateTime.Now}: {message}");
            Loggers.TeamMedia.LogTrace(message);
        }

        public void LogExit([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, TimeSpan? elapsed = null)
        {
            // Elapsed time is printed in seconds to three decimals, so 1.23456 s becomes "
            // (1.235s)". With no TimeSpan the suffix is empty.
            var extraInformation = elapsed is null ? "" : $" ({elapsed?.TotalSeconds:F3}s)";
            var message = $"returned from {memberName} in {sourceFilePath}:line {sourceLineNumber}{extraInformation}";
            Log.Add($"{DateTime.Now}: {message}");
            Loggers.TeamMedia.LogTrace(message);
        }

        public void LogException(Exception exc, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, bool assert = false)
        {
            // An AggregateException is written as a header line, then one separate Log entry and
            // one error log call per inner exception, in InnerExceptions order.
            if (exc is AggregateException aggregateException)
            {
                var message = $"threw {exc} from {memberName} in {sourceFilePath}:line {sourceLineNumber}. Inner exceptions:";
                Log.Add($"{DateTime.Now}: {message}");
                Loggers.TeamMedia.LogError(message);
                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    var innerMessage = innerException.ToString();
                    Log.Add($"{DateTime.Now}: {innerMessage}");
                    Loggers.TeamMedia.LogError(innerMessage);
                }
            }
            else
            {
                var message = $"threw {exc} from {memberName} in {sourceFilePath}:line {sourceLineNumber}";
                Log.Add($"{DateTime.Now}: {message}");
                Loggers.TeamMedia.LogError(message);
            }
        }

        public IDisposable LogElapsedTime([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The captured caller info is passed on explicitly, so the entry line names the caller
            // of LogElapsedTime and not LogElapsedTime itself.
            LogEnter(memberName, sourceFilePath, sourceLineNumber);
            return new TimeTracker(this, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// When used in a using block, disposal still happens if the timed code throws, so the exit
        /// line is written either way.
        /// </summary>
        private sealed class TimeTracker : IDisposable
        {
            private readonly TeamMediaDiagnosticsHelper self;
            private readonly string memberName;
            private readonly string sourceFilePath;
            private readonly int sourceLineNumber;

            /// <summary>
            /// The stopwatch starts in the constructor, so the measured span runs from
            /// LogElapsedTime's return to Dispose.
            /// </summary>
            private Stopwatch timer = new Stopwatch();

            public TimeTracker(TeamMediaDiagnosticsHelper self, string memberName, string sourceFilePath, int sourceLineNumber)
            {
                this.self = self;
                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;
                timer.Start();
            }

            /// <summary>
            /// Every Dispose call writes an exit line. A second call logs again, with the time
            /// frozen at the first stop.
            /// </summary>
            public void Dispose()
            {
                timer.Stop();
                self.LogExit(memberName, sourceFilePath, sourceLineNumber, timer.Elapsed);
            }
        }
    }
}
