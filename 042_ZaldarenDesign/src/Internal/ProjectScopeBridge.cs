/*
 * Forwards project switches to the scope coordinator, advancing its epoch and telling it whether a
 * project is now open.
 */
using Zaldaren.Configuration;
using System;

namespace Zaldaren.Design.Internal;

internal sealed class ProjectScopeBridge : IDisposable
{
	private readonly IProjectScopeCoordinator projectScopeCoordinator;

	public ProjectScopeBridge(IProjectScopeCoordinator projectScopeCoordinator)
	{
		this.projectScopeCoordinator = projectScopeCoordinator;
		// The static event keeps this instance alive until Dispose unsubscribes it.
		ProjectFile.CurrentProjectChanged += OnCurrentProjectChanged;
	}

	public void Dispose() => ProjectFile.CurrentProjectChanged -= OnCurrentProjectChanged;

	private void OnCurrentProjectChanged(object? sender, EventArgs e)
		=> projectScopeCoordinator.AdvanceProjectEpoch(ProjectFile.Current is not null);
}
