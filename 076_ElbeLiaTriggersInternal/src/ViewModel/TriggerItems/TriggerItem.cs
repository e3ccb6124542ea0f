/*
 * View-model item for one trigger in a list. It exposes the trigger's text lines, its selection
 * state, whether it can move, and actions to focus or edit it. The line properties are rebuilt
 * from triggerLines on every read rather than cached, and each one that takes an index is passed
 * 0. Edit calls Focus before LaunchEdit, so the trigger is the current selection and its shape is
 * selected by the time the wizard is launched.
 */
using Zaldaren.Design.Triggers;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerItems;

internal sealed class TriggerItem : ITriggerItem
{
	private readonly ITriggerLines triggerLines;
	private readonly ISelection selection;
	private readonly ITriggerWizardLauncher wizardLauncher;
	private readonly ISelectionSynchronizer selectionSynchronizer;

	public bool CanMoveUp { get; }
	public bool CanMoveDown { get; }

	public IReadOnlyList<ILineItem> TriggerName => triggerLines.CreateTriggerName();
	public IReadOnlyList<ILineItem> Action => triggerLines.CreateFullAction(0);
	public IReadOnlyList<ILineItem> Event => triggerLines.CreateFullEvent(0);
	public IReadOnlyList<IConditionLineItem> Conditions => triggerLines.CreateConditions();
	public IReadOnlyList<ILineItem> Options => triggerLines.CreateOptions(0);
	public IReadOnlyList<ILineItem> ElseLines => triggerLines.CreateElseLines(0);
	/// <summary>
	/// Reads the shared selection on each access, so the value reflects selection changes made
	/// elsewhere.
	/// </summary>
	public bool IsSelected => selection.Contains(Trigger);
	public bool Enabled => Trigger.Enabled;
	public ITrigger Trigger => triggerLines.Trigger;

	public TriggerItem(ITriggerLines triggerLines, bool canMoveUp, bool canMoveDown, ISelection selection, ITriggerWizardLauncher wizardLauncher, ISelectionSynchronizer selectionSynchronizer)
	{
		this.triggerLines = triggerLines;
		this.selection = selection;
		this.wizardLauncher = wizardLauncher;
		this.selectionSynchronizer = selectionSynchronizer;
		CanMoveUp = canMoveUp;
		CanMoveDown = canMoveDown;
	}

	public void Focus()
	{
		selection.CurrentTrigger = Trigger;
		selectionSynchronizer.SelectShapeForTriggers(Trigger);
	}

	public void Edit()
	{
		Focus();
		wizardLauncher.LaunchEdit();
	}

	/// <summary>
	/// Takes only the three per-item constructor arguments. The selection, the wizard launcher and
	/// the synchronizer are left to whatever creates the delegate.
	/// </summary>
	public delegate ITriggerItem Factory(ITriggerLines triggerLines, bool canMoveUp, bool canMoveDown);
}
