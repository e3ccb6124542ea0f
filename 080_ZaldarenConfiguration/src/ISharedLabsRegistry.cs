using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Json;
using Newtonsoft.Json;

namespace Zaldaren.Configuration;

public interface ISharedLabsRegistry
{
	/// <summary>
	/// Raised after saved Labs state changes. Handlers recapture runtime state on
	/// their own notification synchronization context.
	/// </summary>
	event EventHandler StateChanged;

	/// <summary>
	/// State captured at launch. Restart Storylines keep using it during a change.
	/// </summary>
	SharedLabsState StartupState { get; }

	/// <summary>
	/// State saved most recently by this or another same-environment Storyline.
	/// </summary>
	SharedLabsState CurrentState { get; }

	/// <summary>
	/// Atomically replaces the Labs snapshot while no restart Storylines are alive.
	/// </summary>
	void Save(SharedLabsState state);

	/// <summary>
	/// Atomically applies a transition while no restart Storylines are alive.
	/// </summary>
	bool Update(Func<SharedLabsState, SharedLabsState> update);

	/// <summary>
	/// Reads the saved snapshot without deserializing it into this instance.
	/// </summary>
	SharedLabsState ReadSaved();
}
