/*
 * Exposes a Windows event log as an observable stream of entries. The constructor first tries to
 * demand administer permission and turn on event raising, logging instead of throwing when that
 * fails. It then builds a stream that attaches to EntryWritten for each subscriber and wraps every
 * written entry; Subscribe only forwards to that stream.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Security;

using Zaldaren.Doubles.Diagnostics;

using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class EventLog : IObservable<IEventLogEntry>
    {
        private readonly IObservable<IEventLogEntry> entryWritten;

        public EventLog(System.Diagnostics.EventLog eventLog, ILogger logger)
        {
            try
            {
                new EventLogPermission(EventLogPermissionAccess.Administer, Environment.MachineName).Demand();
                eventLog.EnableRaisingEvents = true;
            }
            catch (Exception e) when (e is InvalidOperationException || e is SecurityException)
            {
                // Construction still goes on after this failure, so the stream exists, but with
                // event raising left off subscribers may never receive entries.
                logger.Error(e, "failed to enable event log events");
            }

            // FromEventPattern adds the handler when a subscription starts and removes it when
            // that subscription is disposed, so each subscriber holds its own handler on the
            // underlying log.
            this.entryWritten = Observable.FromEventPattern<EntryWrittenEventHandler, EntryWrittenEventArgs>(
                                              handler => eventLog.EntryWritten += handler,
                                              handler => eventLog.EntryWritten -= handler)
                                          .Select(
                                              eventPattern => new EventLogEntryWrapper(eventPattern.EventArgs.Entry));
        }

        public IDisposable Subscribe(IObserver<IEventLogEntry> observer) => entryWritten.Subscribe(observer);
    }
}
