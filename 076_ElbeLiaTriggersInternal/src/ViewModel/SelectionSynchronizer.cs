/*
 * Keeps trigger selection and stage shape selection in step in both directions, and exposes
 * subjects the view observes to scroll triggers, groups or bounds into view. Shape selection
 * events become trigger selection through ShapesSelected. Selection Updated events become shape
 * selection through SelectShapeForTriggers. The updating flag, set by BeginUpdate for the length
 * of either path, makes the other path return at once, so the two never echo into each other.
 * After the group manager rebuilds, a current trigger that is missing from the current group
 * result is cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class SelectionSynchronizer : ISelectionSynchronizer, IDisposable {
	private bool updating;
	private readonly ISelection selection;
	private readonly ITriggerGroupManager triggerGroupManager;
	private readonly IDisposable triggerEventSubscription;
	private readonly Subject<ITrigger[]> scrollTriggersIntoViewSubject;
	private readonly Subject<Rectangle> scrollBoundsIntoViewSubject;
	private readonly Subject<IObjectGroup[]> scrollGroupsIntoViewSubject;
	private readonly IDisposable whenRebuiltSubscription;

	public IObservable<Rectangle> WhenScrollBoundsIntoView => scrollBoundsIntoViewSubject;

	public IObservable<IObjectGroup[]> WhenScrollGroupsIntoView => scrollGroupsIntoViewSubject;

	public IObservable<ITrigger[]> WhenScrollTriggersIntoView => scrollTriggersIntoViewSubject;

	public SelectionSynchronizer(ISelection selection, ITriggerGroupManager triggerGroupManager, TriggerEventObserver triggerEventObserver) {
		this.selection = selection;
		this.triggerGroupManager = triggerGroupManager;

		triggerEventSubscription = triggerEventObserver.WhenShapeSelectionChanged.Subscribe(ShapesSelected);

		scrollGroupsIntoViewSubject = new();
		scrollBoundsIntoViewSubject = new();
		scrollTriggersIntoViewSubject = new();

		whenRebuiltSubscription = triggerGroupManager.WhenRebuilt.Subscribe(_ => ClearSelectionIfNecessary());
		selection.Updated += SelectionUpdated;
	}

	public void Dispose() {
		selection.Updated -= SelectionUpdated;
		triggerEventSubscription?.Dispose();

		whenRebuiltSubscription?.Dispose();
	}

	private void SelectionUpdated(object sender, EventArgs e) {
		SelectShapeForTriggers(selection.CurrentTriggers);
	}

	private void ClearSelectionIfNecessary() {
		// Only the first current trigger is checked. Setting CurrentTrigger to null clears the
		// whole selection and raises Updated, which reaches SelectShapeForTriggers with an empty
		// array, and that does nothing.
		if (selection.CurrentTrigger is null) {
			return;
		}

		if (!triggerGroupManager.CurrentGroupResult.WrappedTriggers.Contains(selection.CurrentTrigger)) {
			selection.CurrentTrigger = null;
		}
	}

	public void SelectShapeForTriggers(params ITrigger[] triggers) {
		// An empty trigger list returns early, so clearing the trigger selection leaves the stage
		// shape selection as it was.
		if (updating || triggers is null || triggers.Length == 0) {
			return;
		}

		using var _ = BeginUpdate();

		// Get all shapes from selected triggers
		var shapesToSelect = triggers
			.SelectMany(trigger => trigger.GetDescription().SourceObjects
			.Select(sourceObject => sourceObject.Shape).Where(shape => shape is not null))
			.Distinct()
			.ToList();

		// If there are shapes to select, select them
		if (shapesToSelect.Any()) {
			SelectShapes(shapesToSelect);
		} else {
			// If there are no shapes to select, deselect all shapes
			if (triggers[0].WrapperOwner is ThreeSixtyDegreeMediaBackingSlide threeSixtyDegreeMediaBackingSlide) {
				// Only the first trigger's owner decides which slide is cleared: a 360-degree
				// media backing slide clears its own shapes, and any other owner clears its root
				// slide. ToList snapshots SelectedShapes before any Deselect call.
				threeSixtyDegreeMediaBackingSlide.SelectedShapes.ToList().ForEach(shape => shape.Deselect(ShapeSelectionReason.Trigger));
			} else {
				triggers[0].WrapperOwner.RootSlide.SelectedShapes.ToList().ForEach(shape => shape.Deselect(ShapeSelectionReason.Trigger));
			}
		}
	}

	public void ScrollBoundsIntoView(Rectangle bounds) {
		scrollBoundsIntoViewSubject.OnNext(bounds);
	}

	private IEnumerable<ITrigger> GetTriggersForShape(Zaldaren.Design.IShape shape) {
		if (shape is null) {
			return [];
		}

		// Each inner group is described by its first item's trigger. Groups are sorted by that
		// description's source object count, fewest first, then kept when any source object's
		// shape has the given shape's Guid. All triggers of the kept groups are returned. Example:
		// a group targeting only this shape comes before one targeting it and two others.
		return triggerGroupManager.Groups
			.SelectMany(group => group.Groups)
			.Select(group => Tuple.Create(group, group.Items.First().Trigger.GetDescription()))
			.OrderBy(description => description.Item2.SourceObjects.Count())
			.ToList()
			.Where(description => description.Item2.SourceObjects.Any(obj => {
				// Source objects whose shape is not an IShape never match.
				if (obj.Shape is not IShape objShape) {
					return false;
				}

				return objShape.Guid.Equals(shape.Guid);
			}))
			.SelectMany(item => item.Item1.Items.Select(tuple => tuple.Trigger));
	}

	private void ShapesSelected(IEnumerable<ITriggerProvider> triggerProviders) {
		if (updating) {
			return;
		}

		// Only providers that are design shapes are used; other trigger providers are ignored.
		var shapes = triggerProviders.OfType<Zaldaren.Design.IShape>().ToArray();

		using var _ = BeginUpdate();
		// Opens one SelectShape activity per shape Guid. All are disposed together when the method
		// returns.
		using var __ = new CompositeDisposable(shapes.Select(shape => EventSources.Triggers.Activities.SelectShape(shape.Guid)));
		ITrigger[] triggers = shapes
			.SelectMany(shape => GetTriggersForShape(shape))
			.Where(trigger => trigger is not null)
			.Distinct()
			.ToArray();

		// AddToSelection raises Updated, but updating is set, so SelectShapeForTriggers returns
		// without touching shapes. An empty trigger array leaves the selection cleared.
		selection.Clear();
		selection.AddToSelection(triggers);

		if (triggers.Any()) {
			// Scrolls to the distinct trigger object groups of the new selection.
			scrollGroupsIntoViewSubject.OnNext(selection.CurrentTriggers.Select(trigger => trigger.Context.TriggerObjectGroup).Distinct().ToArray());
		}
	}

	public void ScrollSelectionIntoView() {
		if (selection.CurrentTriggers.Any()) {
			scrollTriggersIntoViewSubject.OnNext(selection.CurrentTriggers);
		}
	}

	private static void SelectShapes(IEnumerable<IShape> shapesToSelect) {
		// Stage may be null. The shapes are then selected without the BeginSelection/EndSelection
		// batch, and finally still runs EndSelection if a select call throws.
		Layers layers = BaseCommand.Stage?.Layers;
		layers?.BeginSelection(SelectionReason.MultiSelect);

		try {
			var count = 0;

			foreach (var shape in shapesToSelect) {
				// The first shape uses SelectOnly and the rest use Select, so the selection is
				// built from the given shapes, starting with the first.
				if (count == 0) {
					shape.LegacyShape.SelectOnly(ShapeSelectionReason.Trigger);
				} else {
					shape.LegacyShape.Select(ShapeSelectionReason.Trigger);
				}

				count++;
			}
		} finally {
			layers?.EndSelection();
		}
	}

	/// <summary>
	/// Both callers return early when updating is already set, so scopes never nest and disposal
	/// can simply reset the flag.
	/// </summary>
	private IDisposable BeginUpdate() {
		updating = true;
		return Disposable.Create(() => {
			updating = false;
		});
	}
}
