/*
 * Collects per-publish phase timings, counters, failure details and output size.
 * PublishTelemetry.Begin installs a collector in an AsyncLocal, so publish code can report without
 * passing the collector around, and its static methods do nothing when no collector is installed.
 * Each Scope call returns a handle whose Dispose adds the elapsed time for that phase and restores
 * the enclosing phase. Start, stop, failure and abandonment events go to PublishEventSource, and
 * AddAnalyticsProperties finally copies a summary into an analytics event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Zaldaren.Diagnostics.Instrumentation;

namespace Zaldaren.Analytics;

public sealed class PublishTelemetryCollector
{
	/// <summary>
	/// currentPhase follows the nesting of open scopes, while the lastStarted and lastCompleted
	/// fields keep leaf phases after their scopes close, so a failure reported after unwinding can
	/// still be attributed.
	/// </summary>
	private PublishTelemetryPhase? currentPhase;
	private PublishTelemetryPhase? lastStartedPhase;
	private PublishTelemetryPhase? lastStartedDiagnosticPhase;
	private PublishTelemetryPhase? lastCompletedPhase;
	/// <summary>
	/// The first RecordFailure sets failedPhase, the exception type and the category once, and
	/// later failures never overwrite them.
	/// </summary>
	private PublishTelemetryPhase? failedPhase;
	private string normalizedErrorCategory;
	private string exceptionType;
	private int? outputFileCount;
	private long? outputBytes;
	private readonly string publishInstanceIdText;
	private readonly object gate = new object();
	private readonly Dictionary<PublishTelemetryPhase, long> elapsedTicksByPhase = new Dictionary<PublishTelemetryPhase, long>();
	private readonly Dictionary<PublishTelemetryCounter, long> counters = new Dictionary<PublishTelemetryCounter, long>();

	public PublishTelemetryCollector(Guid publishInstanceId)
	{
		PublishInstanceId = publishInstanceId;
		this.publishInstanceIdText = publishInstanceId.ToString("D");
	}

	public Guid PublishInstanceId { get; }

	/// <summary>
	/// Scope marks the phase as current and captures the previous one for restoring. For example,
	/// if WriteContent is opened inside Publish, disposing WriteContent sets the current phase back
	/// to Publish.
	/// </summary>
	public IDisposable Scope(PublishTelemetryPhase phase)
	{
		long startedAt = Stopwatch.GetTimestamp();
		PublishTelemetryPhase? previousPhase;
		lock (gate)
		{
			previousPhase = currentPhase;
			currentPhase = phase;
			lastStartedPhase = phase;

			// Only phases other than Publish and DoPublish count as leaves, so failure attribution
			// prefers the concrete step over the wrappers.
			if (IsDiagnosticLeafPhase(phase))
			{
				lastStartedDiagnosticPhase = phase;
			}
		}

		PublishEventSource.Log.PhaseStart(
			publishInstanceIdText,
			GetPhaseName(phase));
		return new ScopeHandle(this, phase, previousPhase, startedAt);
	}

	public void Increment(PublishTelemetryCounter counter, long value = 1)
	{
		// Zero and negative increments are ignored, so a counter never decreases and stays out of
		// the summary until it first receives a positive value.
		if (value <= 0)
		{
			return;
		}

		lock (gate)
		{
			counters.TryGetValue(counter, out long existing);
			counters[counter] = existing + value;
		}
	}

	public void RecordFailure(Exception exception)
	{
		if (exception is null)
		{
			return;
		}

		PublishTelemetryPhase? failedPhaseForEvent;
		string exceptionTypeForEvent;
		string normalizedErrorCategoryForEvent;
		lock (gate)
		{
			// The fallback order is the last started leaf, then the open scope, then the last
			// started phase of any kind. For example, if WriteFrame is opened and closed inside
			// Publish and then something throws, the failed phase is WriteFrame even though
			// Publish is current.
			failedPhase ??= lastStartedDiagnosticPhase ?? currentPhase ?? lastStartedPhase;
			// Because of ??=, a repeated RecordFailure emits an event with the first failure's
			// type and category, not those of the new exception.
			exceptionType ??= exception.GetType().Name;
			normalizedErrorCategory ??= GetErrorCategory(exception);
			failedPhaseForEvent = failedPhase;
			exceptionTypeForEvent = exceptionType;
			normalizedErrorCategoryForEvent = normalizedErrorCategory;
		}

		// GetPhaseName turns a null phase into an empty string, for example when a failure is
		// recorded before any scope was opened.
		PublishEventSource.Log.PublishFailure(
			publishInstanceIdText,
			GetPhaseName(failedPhaseForEvent),
			exceptionTypeForEvent ?? string.Empty,
			normalizedErrorCategoryForEvent ?? string.Empty);
	}

	public void SetOutputMetrics(int fileCount, long bytes)
	{
		lock (gate)
		{
			outputFileCount = fileCount;
			outputBytes = bytes;
		}
	}

	/// <summary>
	/// Copies a safe analytics summary into a player publish event.
	///
	/// This method intentionally emits only phase names, counters, durations, file counts,
	/// output bytes, and normalized error categories. It must not include paths, titles,
	/// narration text, metadata, audio identifiers, exception messages, stack traces, or hashes.
	/// </summary>
	public void AddAnalyticsProperties(IDictionary<string, object> properties)
	{
		if (properties is null)
		{
			return;
		}

		// All values are snapshotted under the lock and the caller's dictionary is filled
		// afterwards, so writing to it never holds the gate.
		Dictionary<PublishTelemetryPhase, long> elapsedCopy;
		Dictionary<PublishTelemetryCounter, long> countersCopy;
		PublishTelemetryPhase? lastCompletedCopy;
		PublishTelemetryPhase? failedPhaseCopy;
		string normalizedErrorCategoryCopy;
		int? outputFileCountCopy;
		long? outputBytesCopy;
		lock (gate)
		{
			elapsedCopy = new Dictionary<PublishTelemetryPhase, long>(elapsedTicksByPhase);
			countersCopy = new Dictionary<PublishTelemetryCounter, long>(counters);
			lastCompletedCopy = lastCompletedPhase;
			failedPhaseCopy = failedPhase;
			normalizedErrorCategoryCopy = normalizedErrorCategory;
			outputFileCountCopy = outputFileCount;
			outputBytesCopy = outputBytes;
		}

		foreach (var phase in elapsedCopy)
		{
			// Only phases listed in PhaseAnalyticsProperties are emitted, so Publish and DoPublish
			// durations are accumulated but never appear in the summary. The values are totals, so
			// a phase entered twice reports the sum of both scopes.
			if (PhaseAnalyticsProperties.TryGetValue(phase.Key, out string propertyName))
			{
				properties[propertyName] = ToMilliseconds(phase.Value);
			}
		}

		foreach (var counter in countersCopy)
		{
			if (CounterAnalyticsProperties.TryGetValue(counter.Key, out string propertyName))
			{
				properties[propertyName] = counter.Value;
			}
		}

		// Optional values are written only when they are set, so a missing key means the value was
		// never recorded rather than zero.
		if (lastCompletedCopy.HasValue)
		{
			properties["publish-last-completed-phase"] = GetPhaseName(lastCompletedCopy);
		}

		if (failedPhaseCopy.HasValue)
		{
			properties["publish-failed-phase"] = GetPhaseName(failedPhaseCopy);
		}

		if (!string.IsNullOrEmpty(normalizedErrorCategoryCopy))
		{
			properties["publish-normalized-error-category"] = normalizedErrorCategoryCopy;
		}

		if (outputFileCountCopy.HasValue)
		{
			properties["publish-output-file-count"] = outputFileCountCopy.Value;
		}

		if (outputBytesCopy.HasValue)
		{
			properties["publish-output-bytes"] = outputBytesCopy.Value;
		}
	}

	/// <summary>
	/// Adds the elapsed ticks to the phase total and sets currentPhase back to the value captured
	/// when Scope ran. Only leaf phases update lastCompletedPhase.
	/// </summary>
	private void StopScope(PublishTelemetryPhase phase, PublishTelemetryPhase? previousPhase, long startedAt)
	{
		long elapsedTicks = Stopwatch.GetTimestamp() - startedAt;
		lock (gate)
		{
			elapsedTicksByPhase.TryGetValue(phase, out long existing);
			elapsedTicksByPhase[phase] = existing + elapsedTicks;
			currentPhase = previousPhase;

			if (IsDiagnosticLeafPhase(phase))
			{
				lastCompletedPhase = phase;
			}
		}

		PublishEventSource.Log.PhaseStop(
			publishInstanceIdText,
			GetPhaseName(phase),
			ToMilliseconds(elapsedTicks));
	}

	/// <summary>
	/// Called from the handle's finalizer when a scope was never disposed. It records no duration
	/// and leaves currentPhase unchanged.
	/// </summary>
	private void RecordAbandonedScope(PublishTelemetryPhase phase)
	{
		PublishEventSource.Log.PublishScopeAbandoned(publishInstanceIdText, GetPhaseName(phase));
	}

	public static string GetPhaseName(PublishTelemetryPhase? phase)
	{
		return phase switch
		{
			PublishTelemetryPhase.Publish => "publish",
			PublishTelemetryPhase.DoPublish => "do-publish",
			PublishTelemetryPhase.WriteContent => "write-content",
			PublishTelemetryPhase.WriteFrame => "write-frame",
			PublishTelemetryPhase.AudioPublish => "audio-publish",
			PublishTelemetryPhase.VideoObjectData => "video-object-data",
			PublishTelemetryPhase.CaptionsPublish => "captions-publish",
			PublishTelemetryPhase.TranscriptsPublish => "transcripts-publish",
			_ => string.Empty
		};
	}

	private static readonly IReadOnlyDictionary<PublishTelemetryPhase, string> PhaseAnalyticsProperties =
		new Dictionary<PublishTelemetryPhase, string>
		{
			[PublishTelemetryPhase.WriteContent] = "publish-phase-write-content-duration-ms",
			[PublishTelemetryPhase.WriteFrame] = "publish-phase-write-frame-duration-ms",
			[PublishTelemetryPhase.AudioPublish] = "publish-phase-audio-duration-ms",
			[PublishTelemetryPhase.VideoObjectData] = "publish-phase-video-object-data-duration-ms",
			[PublishTelemetryPhase.CaptionsPublish] = "publish-phase-captions-duration-ms",
			[PublishTelemetryPhase.TranscriptsPublish] = "publish-phase-transcripts-duration-ms"
		};

	private static readonly IReadOnlyDictionary<PublishTelemetryCounter, string> CounterAnalyticsProperties =
		new Dictionary<PublishTelemetryCounter, string>
		{
			[PublishTelemetryCounter.AudioFilesOpened] = "publish-telemetry-audio-files-opened",
			[PublishTelemetryCounter.AudioPublishes] = "publish-telemetry-audio-publishes",
			[PublishTelemetryCounter.VideoObjectDataCreated] = "publish-telemetry-video-object-data-created",
			[PublishTelemetryCounter.CaptionsPublished] = "publish-telemetry-captions-published",
			[PublishTelemetryCounter.TranscriptsPublished] = "publish-telemetry-transcripts-published"
		};

	/// <summary>
	/// Converts Stopwatch ticks to milliseconds rounded to three decimals. For example, 2,500,000
	/// ticks at a frequency of 10,000,000 gives 250.0.
	/// </summary>
	private static double ToMilliseconds(long stopwatchTicks)
	{
		return Math.Round(stopwatchTicks * 1000.0 / Stopwatch.Frequency, 3);
	}

	/// <summary>
	/// The switch arms match subclasses too, so TaskCanceledException maps to "cancellation" and
	/// FileNotFoundException to "io", while anything else becomes "unknown". Only the category is
	/// kept, never the message.
	/// </summary>
	private static string GetErrorCategory(Exception exception)
	{
		return exception switch
		{
			TimeoutException => "timeout",
			OperationCanceledException => "cancellation",
			UnauthorizedAccessException => "permissions",
			IOException => "io",
			_ => "unknown"
		};
	}

	private static bool IsDiagnosticLeafPhase(PublishTelemetryPhase phase)
	{
		return phase != PublishTelemetryPhase.Publish && phase != PublishTelemetryPhase.DoPublish;
	}

	/// <summary>
	/// Interlocked.Exchange swaps owner to null, so Dispose and the finalizer between them act at
	/// most once, and a second Dispose finds null and returns.
	/// </summary>
	private sealed class ScopeHandle : IDisposable
	{
		private PublishTelemetryCollector owner;
		private readonly PublishTelemetryPhase phase;
		private readonly PublishTelemetryPhase? previousPhase;
		private readonly long startedAt;

		public ScopeHandle(PublishTelemetryCollector owner, PublishTelemetryPhase phase, PublishTelemetryPhase? previousPhase, long startedAt)
		{
			this.owner = owner;
			this.phase = phase;
			this.previousPhase = previousPhase;
			this.startedAt = startedAt;
		}

		~ScopeHandle()
		{
			// A handle that was disposed has already suppressed finalization and cleared owner, so
			// this path runs only for a handle dropped without Dispose.
			PublishTelemetryCollector abandonedOwner = Interlocked.Exchange(ref owner, null);
			if (abandonedOwner is null)
			{
				return;
			}

			abandonedOwner.RecordAbandonedScope(phase);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			PublishTelemetryCollector activeOwner = Interlocked.Exchange(ref owner, null);
			if (activeOwner is null)
			{
				return;
			}

			activeOwner.StopScope(phase, previousPhase, startedAt);
		}
	}
}

/// <summary>
/// Publish and DoPublish are treated as wrappers, and every other member is a leaf step that counts
/// for failure attribution and appears as a duration property.
/// </summary>
public enum PublishTelemetryPhase
{
	Publish,
	DoPublish,
	WriteContent,
	WriteFrame,
	AudioPublish,
	VideoObjectData,
	CaptionsPublish,
	TranscriptsPublish
}

public enum PublishTelemetryCounter
{
	AudioFilesOpened,
	AudioPublishes,
	VideoObjectDataCreated,
	CaptionsPublished,
	TranscriptsPublished
}

public static class PublishTelemetry
{
	/// <summary>
	/// AsyncLocal lets the collector flow into awaits and child tasks started after Begin, while a
	/// value set inside a child flow does not reach the parent.
	/// </summary>
	private static readonly AsyncLocal<PublishTelemetryCollector> CurrentCollector = new();

	public static PublishTelemetryCollector Current => CurrentCollector.Value;

	/// <summary>
	/// Replaces the ambient collector and returns a handle that puts back the previous one, which
	/// is null for an outermost Begin, so nested calls unwind when disposed in reverse order.
	/// </summary>
	public static IDisposable Begin(Guid publishInstanceId)
	{
		PublishTelemetryCollector previous = CurrentCollector.Value;
		PublishTelemetryCollector collector = new PublishTelemetryCollector(publishInstanceId);
		CurrentCollector.Value = collector;
		return new ContextHandle(previous);
	}

	public static IDisposable Scope(PublishTelemetryPhase phase)
	{
		// With no active collector this returns a shared no-op handle, so callers can always wrap
		// their code in a using block.
		return CurrentCollector.Value?.Scope(phase) ?? NoopDisposable.Instance;
	}

	public static void Increment(PublishTelemetryCounter counter, long value = 1)
	{
		CurrentCollector.Value?.Increment(counter, value);
	}

	public static void RecordFailure(Exception exception)
	{
		CurrentCollector.Value?.RecordFailure(exception);
	}

	public static void SetOutputMetrics(int fileCount, long bytes)
	{
		CurrentCollector.Value?.SetOutputMetrics(fileCount, bytes);
	}

	public static void AddAnalyticsProperties(IDictionary<string, object> properties)
	{
		CurrentCollector.Value?.AddAnalyticsProperties(properties);
	}

	private sealed class ContextHandle : IDisposable
	{
		private bool disposed;
		private readonly PublishTelemetryCollector previous;

		public ContextHandle(PublishTelemetryCollector previous)
		{
			this.previous = previous;
		}

		~ContextHandle()
		{
			// AsyncLocal is intentionally restored only by Dispose.
			_ = this.disposed;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			if (disposed)
			{
				return;
			}

			CurrentCollector.Value = previous;
			disposed = true;
		}
	}

	private sealed class NoopDisposable : IDisposable
	{
		public static readonly NoopDisposable Instance = new NoopDisposable();

		private NoopDisposable()
		{
		}

		public void Dispose()
		{
		}
	}
}
