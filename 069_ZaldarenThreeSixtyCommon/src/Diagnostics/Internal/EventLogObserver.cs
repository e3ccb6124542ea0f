/*
 * Exposes entries written to a Windows event log as an observable stream. The log is opened and
 * its events enabled lazily on the first Subscribe, at most once across threads; later subscribers
 * share the same underlying observable.
 */
namespace Zaldaren.ThreeSixty.Common.Diagnostics.Internal
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Reactive.Linq;
	using System.Security;
	using Zaldaren.Doubles.Diagnostics;
	using JetBrains.Annotations;
	using Serilog;

	internal sealed class EventLogObserver : IObservable<IEventLogEntry>, IDisposable
	{
		[NotNull]
		private readonly Lazy<IObservable<IEventLogEntry>> lazyEntryWritten;

		[CanBeNull]
		private EventLog eventLog;

		public EventLogObserver([NotNull] Func<EventLog> eventLogFunc, [NotNull] ILogger logger)
		{
			this.lazyEntryWritten = new Lazy<IObservable<IEventLogEntry>>(() =>
			{
				try
				{
					// Administer permission on the local machine is demanded before opening the
					// log; a refusal or open failure is logged and turns the stream into an empty
					// one that completes immediately.
					var eventLogPermission = new EventLogPermission(EventLogPermissionAccess.Administer, Environment.MachineName);
					eventLogPermission.Demand();

					this.eventLog = eventLogFunc();
					this.eventLog.EnableRaisingEvents = true;
				}
				catch (Exception e) when (e is InvalidOperationException || e is SecurityException || e is Win32Exception)
				{
					logger.Error(e, "failed to enable event log events");
					return Observable.Empty<IEventLogEntry>();
				}

				return Observable
				   .FromEventPattern<EntryWrittenEventHandler, EntryWrittenEventArgs>(h => this.eventLog.EntryWritten += h, h => this.eventLog.EntryWritten -= h)
				   .Select(eventPattern => new EventLogEntryWrapper(eventPattern.EventArgs.Entry));
			}, isThreadSafe: true);
		}

		/// <summary>
		/// The log exists only if a subscription has triggered the lazy setup, so disposing before
		/// any Subscribe does nothing.
		/// </summary>
		public void Dispose()
		{
			this.eventLog?.Dispose();
		}

		public IDisposable Subscribe(IObserver<IEventLogEntry> observer)
		{
			return this.lazyEntryWritten.Value.Subscribe(observer);
		}
	}
}
