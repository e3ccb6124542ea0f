using System;

namespace Zaldaren.Configuration;

/// <summary>
/// Lets product services know when PPT projects enter or leave a live project scope.
/// </summary>
/// <remarks>
/// In <c>InProjectScope</c> mode PPT publishes the scope before notifying services
/// and clears it after work completes, so the epoch always identifies the project
/// whose external-service setup is underway. <c>UnscopedMultiProject</c> mode has
/// no active scope; there, only the <c>false</c> value is meaningful until the base
/// service is split into per-controller services.
/// </remarks>
public interface IProjectScopeCoordinator
{
	/// <summary>Raised after an event's epoch and state have been updated.</summary>
	event EventHandler<ProjectEpochChangedEventArgs> ProjectEpochChanged;

	/// <summary>The active scope's generation; zero means no custom scope.</summary>
	long ProjectEpoch { get; }

	/// <summary>True when live project work may use a specific controller scope.</summary>
	bool IsInProjectScope { get; }

	/// <summary>Records a project event that must discard prior telemetry setup.</summary>
	void AdvanceProjectEpoch(bool isInProjectScope);
}
