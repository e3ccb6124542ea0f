/*
 * Keeps a set of selected trigger Guids and raises Updated after adds and removes. Selected
 * triggers are resolved against the current group result, so a stored Guid whose trigger is no
 * longer wrapped there drops out of CurrentTriggers without being removed from the set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class Selection : ISelection {
	private readonly HashSet<Guid> selectedTriggers;
	private readonly ITriggerGroupManager triggerGroupManager;

	public event EventHandler Updated;

	public ITrigger CurrentTrigger {
		get => CurrentTriggers.FirstOrDefault();
		// Assigning null reaches the clear branch of AddToSelection, because it is passed as a
		// one-element array holding null. Either way the old selection is replaced and Updated is
		// raised once.
		set {
			selectedTriggers.Clear();
			AddToSelection(value);
		}
	}

	public ITrigger[] CurrentTriggers => triggerGroupManager.CurrentGroupResult.WrappedTriggers.Where(trigger => selectedTriggers.Contains(trigger.Guid)).ToArray();

	public Selection(ITriggerGroupManager triggerGroupManager) {
		this.triggerGroupManager = triggerGroupManager;
		selectedTriggers = new();
	}

	public void AddToSelection(params ITrigger[] triggers) {
		// Checks whether selected triggers are null or have only null value
		if (triggers is null || triggers.Length == 0 || (triggers.Length == 1 && triggers[0] is null)) {
			Clear();
		} else {
			selectedTriggers.UnionWith(triggers.Select(trigger => trigger.Guid));
		}

		NotifyUpdated();
	}

	/// <summary>
	/// Unlike the add and remove methods, this does not raise Updated.
	/// </summary>
	public void Clear() {
		selectedTriggers.Clear();
	}

	public bool Contains(params ITrigger[] triggers) {
		if (triggers is null || triggers.Length == 0 || (triggers.Length == 1 && triggers[0] is null)) {
			return false;
		}

		// When there is only one trigger selected it checks whether the trigger is contained in selectedTriggers
		return triggers.Length == 1 ? selectedTriggers.Contains(triggers[0].Guid) : selectedTriggers.IsSupersetOf(triggers.Select(trigger => trigger.Guid));
	}

	public void RemoveFromSelection(params ITrigger[] triggers) {
		// Guids that are not in the set are skipped by Remove.
		foreach (var trigger in triggers.Select(trigger => trigger.Guid)) {
			_ = selectedTriggers.Remove(trigger);
		}

		NotifyUpdated();
	}

	private void NotifyUpdated() {
		OnUpdated(EventArgs.Empty);
	}

	[SuppressMessage("Design", "CA1030:Use events where appropriate", Justification = "Event")]
	private void OnUpdated(EventArgs args) {
		Updated?.Invoke(this, args);
	}
}
