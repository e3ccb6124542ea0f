/*
 * Turns project, history, slide, layer-selection, variable and z-order events into observables
 * that the trigger UI can subscribe to. The constructor builds each public stream by merging
 * static project observables with per-instance ones, and filters and maps them to a trigger
 * provider or a bare signal. Some inner subscriptions follow the current target: the slide's
 * markers, the project's history and Disposing event, the loaded project's variables and the
 * selected container's z-order. Each of these is held in a field and is disposed before it is
 * replaced, so only one target is observed at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using UICommands = Zaldaren.Windows.Forms.Commands.UICommands;
using Unit = System.Reactive.Unit;

namespace Zaldaren.Triggers.Internal
{
	internal sealed class TriggerEventObserver : IDisposable
	{
		#region Private Fields

		private readonly IProjectProvider        projectProvider;
		private readonly IHistoryProvider        historyProvider;
		/// <summary>
		/// Pushed when the current project's Disposing event fires; WhenShapeSelectionChanged and
		/// WhenProviderChanged both turn it into a null provider.
		/// </summary>
		private readonly ISubject<Unit>          projectClosingSubject;
		private readonly IDisposable             currentProjectChangedSubscription;
		/// <summary>
		/// Replaced on every CurrentProjectChanged, so it is bound to the project that was current
		/// at that moment.
		/// </summary>
		private          IDisposable             whenCurrentProjectDisposingChangedSubscription;
		private          IDisposable             projectBeforeHistorySubscription;
		private          IDisposable             projectAfterHistorySubscription;
		private          IDisposable             slideChangedSubscription;
		/// <summary>
		/// Rebound on every slide change; it stays null after a change to no slide.
		/// </summary>
		private          IDisposable             markerRemovedSubscription;
		private          IDisposable             whenVariableChangedSubscription;
		private          IDisposable             whenVariableInsertedSubscription;
		private          IDisposable             whenZOrderChangesSubscription;
		private          IDisposable             whenProviderChangedSubscription;

		#endregion

		#region Public

		public IObservable<ITriggerProvider>                 WhenShapeSelectionChanged { get; }
		public IObservable<Unit>                             WhenTriggersUpdated       { get; }
		public IObservable<ITriggerProvider>                 WhenProviderChanged       { get; }
		public IObservable<Unit>                             WhenClipboardChanged      { get; }
		public IObservable<Variable>                         WhenVariableChanged       { get; }
		public IObservable<Unit>                             BeforeHistoryUpdated      { get; }
		public IObservable<Unit>                             AfterHistoryUpdated       { get; }
		public IObservable<IEnumerable<Shape>>               WhenZOrderChanged         { get; }

		#endregion

		#region Private Properties

		/// <summary>
		/// The history is read when this getter runs, which happens inside the
		/// CurrentProjectChanged handler, so the stream observes the history current at that
		/// moment. Undo and redo are merged into one stream.
		/// </summary>
		private IObservable<EventPattern<HistoryEventArgs>> ProjectAfterHistoryUpdated
		{
			get
			{
				IHistory? history = historyProvider.History;

				return   Observable.Merge(Observable.FromEventPattern<HistoryEventHandler, HistoryEventArgs>(
						   handler => history.AfterUndo += handler,
						   handler => history.AfterUndo -= handler),
						 Observable.FromEventPattern<HistoryEventHandler, HistoryEventArgs>(
							 handler => history.AfterRedo += handler,
							 handler => history.AfterRedo -= handler));
			}
		}

		private IObservable<EventPattern<HistoryEventArgs>> ProjectBeforeHistoryUpdated
		{
			get
			{
				IHistory? history = historyProvider.History;

				return   Observable.Merge(Observable.FromEventPattern<HistoryEventHandler, HistoryEventArgs>(
						   handler => history.BeforeUndo += handler,
						   handler => history.BeforeUndo -= handler),
						 Observable.FromEventPattern<HistoryEventHandler, HistoryEventArgs>(
							 handler => history.BeforeRedo += handler,
							 handler => history.BeforeRedo -= handler));
			}
		}

		/// <summary>
		/// Static and lazy: FromEventPattern attaches a handler only when subscribed, and each
		/// subscription adds its own handler, so sharing the property across instances is harmless.
		/// </summary>
		private static IObservable<EventPattern<SlideEventArgs?>>
			WhenSlideChanged { get; } = Observable.FromEventPattern<SlideEventHandler, SlideEventArgs?>(
			handler => ProjectFile.CurrentSlideChanged += handler,
			handler => ProjectFile.CurrentSlideChanged -= handler);

		/// <summary>
		/// MainFormBase.Current is read when a subscription attaches and again when it detaches,
		/// not when the type loads.
		/// </summary>
		private static IObservable<EventPattern<EventArgs>>
			WhenViewChanged { get; } = Observable.FromEventPattern<EventHandler, EventArgs>(
			handler => MainFormBase.Current.ViewChanged += handler,
			handler => MainFormBase.Current.ViewChanged -= handler);

		private IObservable<EventPattern<EventArgs<IEnumerable<ITimeManager>>>>
			WhenSlideLayerSelectionChanged { get; }

		private IObservable<ITriggerProvider> WhenProjectProviderChanged { get; }

		private static IObservable<EventPattern<SlideShapeSelectedEventArgs>>
			WhenProjectShapeSelectionChanged { get; } =
			Observable.FromEventPattern<SlideShapeSelectedEventHandler, SlideShapeSelectedEventArgs>(
				handler => ProjectFile.ShapeSelected += handler,
				handler => ProjectFile.ShapeSelected -= handler);

		private static IObservable<EventPattern<object?>>
			WhenCurrentProjectChanged { get; } = Observable.FromEventPattern(
			handler => ProjectFile.CurrentProjectChanged += handler,
			handler => ProjectFile.CurrentProjectChanged -= handler);

		private static IObservable<EventPattern<EventArgs>>
			WhenCurrentProjectDisposingChanged
		{
			get
			{
				ProjectFile currentProject = ProjectFile.Current;
				return Observable.FromEventPattern<EventHandler, EventArgs>(
					handler => currentProject.Disposing += handler,
					handler => currentProject.Disposing -= handler);
			}
		}

		private static IObservable<EventPattern<UICommandEventArgs>>
			WhenEventChanged { get; } = Observable.FromEventPattern<EventHandler<UICommandEventArgs>, UICommandEventArgs>(
			handler => UICommands.EventChanged += handler,
			handler => UICommands.EventChanged -= handler);

		private static IObservable<Unit> WhenTriggerChanges { get; }
			= Observable.FromEventPattern<TriggerEventHandler, EventArgs>(
					handler => ProjectFile.TriggerChanged += handler,
					handler => ProjectFile.TriggerChanged -= handler)
				.Select(_ => Unit.Default);

		public IObservable<Unit>    WhenProjectClosing => projectClosingSubject;
		/// <summary>
		/// Outside the slide view the base slide is the provider; in the slide view the current
		/// slide is.
		/// </summary>
		private Design.SlideBase? CurrentSlideForView => MainFormBase.Current.View != AppView.Slide
														 ? projectProvider    .CurrentSlideBase
														 : projectProvider    .CurrentSlide;

		#endregion

		#region Construction

		public TriggerEventObserver(ISlideLayerSelection slideLayerSelection,
									IProjectProvider     projectProvider, IHistoryProvider historyProvider)
		{
			this.projectProvider   = projectProvider;
			this.historyProvider   = historyProvider;
			projectClosingSubject  = new Subject<Unit>();
			ISubject<Unit>? beforeHistoryUpdatedSubject = new Subject<Unit>();
			ISubject<Unit>? afterHistoryUpdatedSubject  = new Subject<Unit>();
			AfterHistoryUpdated  = afterHistoryUpdatedSubject;
			BeforeHistoryUpdated = beforeHistoryUpdatedSubject;

			// A selection yields its first selected shape if that shape is a trigger provider,
			// otherwise null. Closing and slide changes also yield null, which GetProvider
			// resolves to the current slide's first selected shape or to the slide itself.
			// DistinctUntilChanged suppresses repeats, and nothing is emitted while no project is
			// open.
			WhenShapeSelectionChanged = Observable.Merge(WhenProjectShapeSelectionChanged
															 .Select(pattern =>
																		 pattern.EventArgs.Slide.SelectedShapes
																			 .FirstOrDefault() as ITriggerProvider)
															 .Select(GetProvider)
													   , WhenProjectClosing.Select(_ => (ITriggerProvider?)null).Select(GetProvider)
													   , WhenSlideChanged.Select(_ => (ITriggerProvider?)null).Select(GetProvider))
													 .DistinctUntilChanged()
													 .Where(unit => ProjectFile.Current != null);
			
			ISubject<Unit>? markersChangedSubject = new Subject<Unit>();

			// Subscribed eagerly here, unlike the public streams. The old marker subscription is
			// disposed before the null check, so switching to no slide leaves no marker handler
			// attached.
			slideChangedSubscription = WhenSlideChanged.Subscribe(pattern =>
			{
				markerRemovedSubscription?.Dispose();

				if(pattern.EventArgs!.Slide == null) return;

				markerRemovedSubscription = Observable.FromEventPattern<EventHandler<CollectionChangeEventArgs<Marker>>, CollectionChangeEventArgs<Marker>>(
					handler => pattern.EventArgs.Slide.Markers.Changed += handler,
					handler => pattern.EventArgs.Slide.Markers.Changed -= handler).Subscribe(eventPattern =>
				{
					// Only removals and replacements count as trigger updates; added markers are
					// ignored.
					if (eventPattern.EventArgs.Reason == CollectionChangeReason.ItemRemoved ||
						eventPattern.EventArgs.Reason == CollectionChangeReason.Replaced)
						markersChangedSubject.OnNext(Unit.Default);
				});
			});

			// Five sources are merged and their payloads are discarded: batch operations whose
			// names match, UI events carrying history or pending-change flags, ungroup selections,
			// trigger changes and marker removals.
			WhenTriggersUpdated   = Observable.Merge(Observable.Merge(WhenBatchOperationComplete
																		  .Where(pattern => FilterBatchOperationDoneEvent(pattern.EventArgs))
																		  			 .Select(_ => Unit.Default)
																	, WhenEventChanged
																		  .Where(pattern => FilterWhenEventChangedEvent(pattern.EventArgs))
																		  .Select(_ => Unit.Default))
																 , WhenProjectShapeSelectionChanged
																	 .Where(pattern => FilterWhenShapeSelectionChangedEvent(pattern.EventArgs))
																	 .Select(_ => Unit.Default)
																 , WhenTriggerChanges
																 ,markersChangedSubject);

			// Layer selection changes are ignored while there is no current slide.
			WhenSlideLayerSelectionChanged = Observable.FromEventPattern<EventHandler<EventArgs<IEnumerable<ITimeManager>>>, EventArgs<IEnumerable<ITimeManager>>>(
				handler => slideLayerSelection.SelectionChanged += handler,
				handler => slideLayerSelection.SelectionChanged -= handler)
													 .Where(_ => this.projectProvider.CurrentSlide != null);



			// A layer selection supplies its first selected time manager as the provider, or null
			// when the selection is empty; GetProvider then resolves null to a shape or slide.
			WhenProjectProviderChanged = Observable.Merge(WhenSlideChanged.Select(_ => CurrentSlideForView)
														 .Select(provider => (ITriggerProvider?)provider)
														,WhenSlideLayerSelectionChanged.Select(pattern => (ITriggerProvider?)pattern.EventArgs.Value.FirstOrDefault())
														, WhenViewChanged.Select(_ => CurrentSlideForView)
														 .Select(provider => (ITriggerProvider?)provider));

			// Closing is merged in after GetProvider, so it emits a plain null rather than a
			// resolved slide. DistinctUntilChanged then drops repeats, for example two layer
			// selections that resolve to the same slide.
			WhenProviderChanged =    WhenProjectProviderChanged.Select(GetProvider)
									.Merge(projectClosingSubject.Select(_ => (ITriggerProvider?)null))
									.DistinctUntilChanged()
									.Where(triggerProvider => ProjectFile.Current != null);

			// Only UI events whose code carries the Clipboard flag pass.
			WhenClipboardChanged = WhenEventChanged
		   .Where(pattern => ((ProjectEvent)pattern.EventArgs!.EventCode).HasFlag(ProjectEvent.Clipboard))
		   .Select(_ => Unit.Default);

			// Each of the three inner subscriptions is disposed before it is recreated, so
			// handlers on the previous project and history are detached before the new ones
			// attach.
			currentProjectChangedSubscription =
				WhenCurrentProjectChanged.Subscribe(a =>
				{
					projectBeforeHistorySubscription?.Dispose();
					projectBeforeHistorySubscription    = ProjectBeforeHistoryUpdated.Subscribe(__ => beforeHistoryUpdatedSubject.OnNext(Unit.Default));
					projectAfterHistorySubscription?.Dispose();
					projectAfterHistorySubscription     = ProjectAfterHistoryUpdated.Subscribe(__ => afterHistoryUpdatedSubject.OnNext(Unit.Default));
					whenCurrentProjectDisposingChangedSubscription?.Dispose();
					whenCurrentProjectDisposingChangedSubscription = WhenCurrentProjectDisposingChanged.Subscribe(__ => projectClosingSubject.OnNext(Unit.Default));
				});

			ISubject<Variable>? whenVariableChangedSubject =  new Subject<Variable>();

			// Rebinds to the newly loaded project's Variables. Renames, owner restores and inserts
			// all feed the same subject, each with the affected variable.
			ProjectFile.Loaded +=   (_, _) =>
									{
										Variables variables = ProjectFile.Current!.Project.Variables;
										whenVariableChangedSubscription?.Dispose();
										// One handler is attached to both VariableRenamed and
										// VariableOwnerRestored, and both are detached together.
										whenVariableChangedSubscription =
											Observable.FromEventPattern<Variables.VariableEventHandler, VariableEventArgs>(
												handler =>
												{
													variables.VariableRenamed       += handler;
													variables.VariableOwnerRestored += handler;
												},
												handler =>
												{
													variables.VariableRenamed       -= handler;
													variables.VariableOwnerRestored -= handler;
												}).Subscribe(args => whenVariableChangedSubject.OnNext(args.EventArgs.Variable));
										whenVariableInsertedSubscription?.Dispose();
										whenVariableInsertedSubscription =
											Observable.FromEventPattern<EventHandler<ItemEventArgs<Variable>>, ItemEventArgs<Variable>>(
												handler => variables.Inserted += handler,
												handler => variables.Inserted -= handler).Subscribe(args => whenVariableChangedSubject.OnNext(args.EventArgs.Value));
									};
			WhenVariableChanged = whenVariableChangedSubject;

			ISubject<IEnumerable<Shape>>? whenZOrderChangedSubject = new Subject<IEnumerable<Shape>>();
			// This subscription is released on Dispose. A provider that resolves to no shape container
			// leaves the previous container's z-order subscription active.
			whenProviderChangedSubscription = WhenProviderChanged.Subscribe(provider =>
			{
				// A ShapeContainer is used directly. A SubSlide contributes its parent Slide. Any
				// other provider, or null, gives null.
				ShapeContainer? shapeContainer = provider as ShapeContainer ?? (provider as SubSlide)?.Slide;

				if(shapeContainer == null) return;

				// The old container's subscription is dropped only once a new container is known.
				whenZOrderChangesSubscription?.Dispose();
				// Window followed by SelectMany flattens each 30 ms window back into one stream,
				// so the shape lists from three events inside one window still arrive as three
				// separate items, in order. ObserveOn(Scheduler.Default) delivers them on a
				// thread-pool thread, not the UI thread.
				whenZOrderChangesSubscription =   Observable.FromEventPattern<ShapeEventHandler, ShapeEventArgs>(
														 handler => shapeContainer.ShapeZOrderChanged += handler,
														 handler => shapeContainer.ShapeZOrderChanged -= handler)
													 .Select(args => args.EventArgs.Shapes)
													 .Window(ZOrderWindow)
													 .SelectMany(shapes => shapes)
													 .ObserveOn(Scheduler.Default)
													 .Subscribe(shapes => whenZOrderChangedSubject.OnNext(shapes));
			});

			WhenZOrderChanged = whenZOrderChangedSubject;
			
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases every subscription held in fields. The Loaded handler is not held in a field,
		/// so it stays attached after disposal.
		/// </summary>
		public void Dispose()
		{
			// The marker subscription is disposed before slideChangedSubscription.
			markerRemovedSubscription?.Dispose();
			slideChangedSubscription?.Dispose();
			currentProjectChangedSubscription?.Dispose();
			projectBeforeHistorySubscription?.Dispose();
			projectAfterHistorySubscription?.Dispose();
			whenCurrentProjectDisposingChangedSubscription?.Dispose();
			whenVariableChangedSubscription?.Dispose();
			whenVariableInsertedSubscription?.Dispose();
			whenProviderChangedSubscription?.Dispose();
			whenZOrderChangesSubscription?.Dispose();
		}

		#endregion

		/// <summary>Removes the ShapeState as a Provider</summary>
		/// <param name="provider">The provider to filter.</param>
		private ITriggerProvider? GetProvider(ITriggerProvider? provider)
		{
			// The ShapeState arm comes first, so a ShapeState never matches the non-null arm. For
			// null, a current slide with selected shapes gives its first selected shape, and one
			// with no selection gives the slide itself. With no current slide the result is null.
			return provider switch
			{
				ShapeState => null,
				{ }  => provider,
				null => ((Design.SlideBase?)projectProvider.CurrentSlide)?.SelectedShapes.FirstOrDefault() ?? (ITriggerProvider?) projectProvider.CurrentSlide
			};
		}

		private static readonly TimeSpan ZOrderWindow = TimeSpan.FromMilliseconds(30);

		private static bool FilterWhenEventChangedEvent(UICommandEventArgs eventArgs)
		{
			// HasFlag needs every bit of the tested flag to be set, so a code combining
			// History_Executing with other flags still passes.
			ProjectEvent projectEvent = (ProjectEvent) eventArgs.EventCode;

			if(projectEvent.HasFlag(ProjectEvent.History_Executing) ||
			   projectEvent.HasFlag(ProjectEvent.ChangesPending))
				return true;

			return false;
		}

		/// <summary>
		/// Passes only when the Ungrouped bit is among the reason bits, whatever other bits are
		/// also set.
		/// </summary>
		private static bool FilterWhenShapeSelectionChangedEvent(SlideShapeSelectedEventArgs eventArgs) => (eventArgs.SelectionArgs.Reason & ShapeSelectionReason.Ungrouped) == ShapeSelectionReason.Ungrouped;

		/// <summary>
		/// Contains is ordinal and case-sensitive, so "Delet" matches names containing both
		/// "Delete" and "Deleted", and "add" in lower case does not match. "PlayerLayoutName" must
		/// match exactly.
		/// </summary>
		private static bool FilterBatchOperationDoneEvent(BatchOperationEventArgs batchOperationEventArgs) => 
			batchOperationEventArgs.BatchOperation.Name.Contains("Add") || 
			batchOperationEventArgs.BatchOperation.Name.Contains("Delet") || 
			batchOperationEventArgs.BatchOperation.Name == "PlayerLayoutName";

		/// <summary>
		/// Returns a new observable on each get. The constructor reads it once.
		/// </summary>
		private static IObservable<EventPattern<BatchOperationEventArgs>>
			WhenBatchOperationComplete => Observable.FromEventPattern<BatchOperationEventHandler, BatchOperationEventArgs>(
			handler => ProjectFile.BatchOperationDone += handler,
			handler => ProjectFile.BatchOperationDone -= handler);
	}
}
