using System;
using System.Threading;
using Autofac;
using Zaldaren.Configuration;
using Newtonsoft.Json;
using Serilog;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Holds the machine-wide Labs snapshot in one registry value shared by every running copy, guarded
/// by a named mutex so read-modify-write steps from different processes never interleave.
/// </summary>
internal sealed class SharedLabsRegistry : FeatureFlagRegistry, ISharedLabsRegistry
{
	private const string RegistryKey = @"SharedLabsFeatureFlags\State";
	/// <summary>
	/// The Local\ prefix scopes the mutex to the current session, so only copies in the same logon
	/// session serialize on it.
	/// </summary>
	private const string LockName = @"Local\ElbeLia.SharedLabsState";
	/// <summary>
	/// Update waits this long for another process before giving up, and Save then throws
	/// TimeoutException.
	/// </summary>
	private static readonly TimeSpan LockTimeout = TimeSpan.FromSeconds(5);

	/// <summary>
	/// Replace makes deserialized collections overwrite any values a constructor already filled in,
	/// instead of being appended to them.
	/// </summary>
	private static readonly JsonSerializerSettings SerializerSettings = new()
	{
		ObjectCreationHandling = ObjectCreationHandling.Replace,
	};

	private SharedLabsState currentState;
	private readonly ILogger logger;

	/// <summary>
	/// Raised after the shared state changes so active Storylines can elect of their
	/// own notification synchronization context.
	/// </summary>
	public event EventHandler StateChanged;

	/// <summary>
	/// State captured at launch. Restart Storylines keep using it during a change.
	/// </summary>
	public SharedLabsState StartupState { get; }

	/// <summary>
	/// State saved most recently by this or another same-environment Storyline.
	/// </summary>
	public SharedLabsState CurrentState => Volatile.Read(ref currentState);

	public SharedLabsRegistry(
		ICommonChannelSettings settings,
		INetworkEnvironmentSettingsSource networkEnvironmentSettings,
		ILogger logger) : base(settings)
	{
		this.logger = logger;
		var savedState = ReadSaved();
		// A snapshot saved under the other network environment is ignored at startup, so a stage
		// opt-in never leaks into a production run or the reverse.
		StartupState = savedState.IsStage == networkEnvironmentSettings.UseStage
			? savedState
			: SharedLabsState.Empty;
		// CurrentState starts equal to StartupState and moves only when Update writes a new
		// snapshot.
		currentState = StartupState;
	}

	/// <summary>
	/// Atomically replaces the registry's current Labs snapshot.
	/// Callers use this while no other Storylines can restart and observe the change.
	/// </summary>
	public void Save(SharedLabsState state)
	{
		if (state is null)
		{
			throw new ArgumentNullException(nameof(state));
		}

		// Save is Update with a transition that ignores the saved value; a false result only means
		// the lock timed out.
		if (!Update(_ => state))
		{
			throw new TimeoutException("Another Storyline held the shared Labs state too long.");
		}
	}

	/// <summary>
	/// Atomically applies one transition to this machine's Labs state.
	/// The update delegate must not wait for a Storyline action: another entrant can
	/// hold this lock while that action waits on LaunchDarkly.
	/// </summary>
	public bool Update(Func<SharedLabsState, SharedLabsState> update)
	{
		if (update is null)
		{
			throw new ArgumentNullException(nameof(update));
		}

		// The mutex is disposed on exit, but it must be released in the finally block first,
		// because disposing alone does not release ownership.
		using var mutex = new Mutex(false, LockName);
		if (!TryEnter(mutex))
		{
			logger.Warning("Timed out waiting for another Storyline to save shared Labs features");
			return false;
		}

		SharedLabsState state;
		try
		{
			// The transition always sees the registry value read under the lock, not this
			// instance's cached state, so changes from other processes are never overwritten
			// blindly.
			state = update(ReadSaved());
			// A null result means no change: nothing is written and StateChanged is not raised,
			// yet the call still reports success.
			if (state is null)
			{
				return true;
			}

			// Every write gets a new Revision, so two saves with equal content can still be told
			// apart.
			state = state with { Revision = Guid.NewGuid() };
			// The cached state is published before the registry write, so a failing write leaves
			// this instance ahead of the saved value.
			Volatile.Write(ref currentState, state);
			var rawValue = JsonConvert.SerializeObject(state, Formatting.None);
			SetRawValue(RegistryKey, rawValue);
		}
		finally
		{
			mutex.ReleaseMutex();
		}
		// Raised after the mutex is released, so handlers that call Update again or take time do
		// not block other processes.
		StateChanged?.Invoke(this, EventArgs.Empty);
		return true;
	}

	/// <summary>
	/// Reads the registry without applying this instance's environment guard.
	/// </summary>
	public SharedLabsState ReadSaved()
	{
		var rawValue = GetRawValue(RegistryKey);
		// A missing or empty value reads as SharedLabsState.Empty.
		if (string.IsNullOrEmpty(rawValue))
		{
			return SharedLabsState.Empty;
		}

		try
		{
			return JsonConvert.DeserializeObject<SharedLabsState>(rawValue, SerializerSettings)
				?? SharedLabsState.Empty;
		}
		catch (JsonException exception)
		{
			logger.Warning(exception, "Discarding an unreadable shared Labs state");
			// Unreadable JSON is deleted so later reads do not log the same failure again.
			Delete(RegistryKey);
			return SharedLabsState.Empty;
		}
	}

	/// <summary>
	/// Treats an abandoned mutex as an acquisition. The system releases it when its
	/// owning process exits unexpectedly, unlike a long-running Storyline explicitly
	/// taking this lock.
	/// </summary>
	private static bool TryEnter(Mutex mutex)
	{
		try
		{
			// Returns false on timeout; the caller logs a warning and reports failure.
			return mutex.WaitOne(LockTimeout);
		}
		catch (AbandonedMutexException)
		{
			// The exception means this thread now owns the mutex, so entry counts as acquired and
			// the release in Update still applies.
			return true;
		}
	}
}
