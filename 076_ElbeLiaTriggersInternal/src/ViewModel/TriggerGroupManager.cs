using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using ElbeLia.Shapes.Controls;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Zaldaren.Enums;
using static Zaldaren.Design.Shape.Messages;
using static Zaldaren.Design.SlideBase.Messages;
using static Zaldaren.Design.Triggers.Variables.Messages;
using static Zaldaren.Globalization.Translation.Messages;
using static Zaldaren.Design.BackgroundAudio.BackgroundPlaylists.Messages;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Keeps the trigger panel's grouping for the selected slide up to date, rebuilding it on
    /// related messages and holding rebuilds back while an update scope is open.
    /// </summary>
    internal sealed class TriggerGroupManager : UndoableObject, ITriggerGroupManager
    {
        #region Fields(3)

        private readonly IDisposable whenTimelineCuePointAddedSubscription;

        private readonly ISubject<System.Reactive.Unit> whenRebuiltSubject;

        private readonly ISubject<System.Reactive.Unit> whenUpdatingSubject;

        private readonly IDisposable shapeRebuildSubscription;

        /// <summary>
        /// One entry per BeginUpdate call in the current scope; a call without a cancel function
        /// adds one that returns false, so the closing rebuild runs unless every caller asks to
        /// skip it.
        /// </summary>
        private readonly List<Func<Boolean>> currentUpdateCancellationFunctions = new List<Func<Boolean>>();

        private readonly IGrouper grouper;

        private readonly ShapeWrapperService shapeWrapperService;

        private readonly SlideWrapperService slideWrapperService;

        private ISlideBase currentSlideBase;

        /// <summary>
        /// Non-null exactly while an update scope is open; Rebuild returns early during that time.
        /// </summary>
        private RefCountDisposable currentUpdateDisposable;

        private readonly ITriggerViewSettings triggerViewSettings;

        private readonly IWaitCursor waitCursor;

        private readonly IDisposable batchOperationChangedSubscription;
        private readonly ICollapsedPersistence collapsedPersistence;

        private IDisposable displayLanguageChangedSubscription;

        private readonly IDisposable historyAfterUpdatedSubscription;

        private readonly IDisposable historyBeforeUpdatedSubscription;

        private readonly IDisposable languageChangedSubscription;

        private readonly IDisposable modeChangedSubscription;

        private readonly TriggerEventObserver triggerEventObserver;

        private readonly IDisposable triggersChangedSubscription;

        private readonly IDisposable triggersUpdatedSubscription;

        #endregion Fields

        #region Constructors(1)

        public TriggerGroupManager
            (
                IGrouper grouper,
                ITriggerViewSettings triggerViewSettings,
                IWaitCursor waitCursor,
                TriggerEventObserver triggerEventObserver,
                ICollapsedPersistence collapsedPersistence,
                ShapeWrapperService shapeWrapperService,
                SlideWrapperService slideWrapperService,
                IMessageDispatcher messageDispatcher
            )
        {
            this.grouper = grouper;
            this.triggerViewSettings = triggerViewSettings;
            this.waitCursor = waitCursor;
            this.triggerEventObserver = triggerEventObserver;
            this.collapsedPersistence = collapsedPersistence;
            this.shapeWrapperService = shapeWrapperService;
            this.slideWrapperService = slideWrapperService;
            this.CurrentGroupResult = GroupResult.Empty;

            // Rebuild slide when a cue point referenced by a trigger is added
            this.whenTimelineCuePointAddedSubscription = (
              this.triggerEventObserver.WhenTimelineCuePointAdded
                .Where(
                    marker => this.CurrentGroupResult.WrappedTriggers.Any(wrapper =>
                    {
                        // Only cue point triggers can depend on a newly added cue point, so any
                        // other trigger time does not count as a match.
                        if (!(wrapper.TriggerTime is CuePointTriggerTime cuePointTriggerTime))
                        {
                            return false;
                        }

                        return cuePointTriggerTime.CuePointId.Equals(marker.Id);
                    })
                ))
               .Subscribe(_ => this.Rebuild(this.CurrentGroupResult.Slide?.LegacySlide));

            this.shapeRebuildSubscription = messageDispatcher.Observe(
                    typeof(Zaldaren.Design.Shape.Messages.NameChanged),
                    typeof(Zaldaren.Design.Shape.Messages.Removed),
                    typeof(Zaldaren.Design.Shape.Messages.TextChanged),
                    typeof(Zaldaren.Design.SlideBase.Messages.NameChanged),
                    typeof(InsertComplete),
                    typeof(OwnerRestored),
                    typeof(Zaldaren.Design.Triggers.Variables.Messages.Renamed),
                    typeof(Zaldaren.Design.BackgroundAudio.BackgroundPlaylists.Messages.Renamed),
                    typeof(Zaldaren.Design.BackgroundAudio.BackgroundPlaylists.Messages.Removed)
                )
                .Where(
                    message =>
                    {
                        // Only respond to variable events that are for variables that are/were referenced by a trigger
                        if (!(message is IVariableEvent variableEvent))
                        {
                            // Shape, slide, insert and playlist messages always rebuild; only
                            // variable events are filtered by reference.
                            return true;
                        }

                        // Matches the guid against variables that the current triggers referenced
                        // before the change, so a rename of a variable that was in use is still
                        // caught.
                        return GetReferencedVariablesGuids(this.CurrentGroupResult.WrappedTriggers)
                            .Any(guid => variableEvent.Variable.Guid.Equals(guid));
                    }
                ).Subscribe(
                    _ => Rebuild(this.CurrentGroupResult.Slide?.LegacySlide)
                );

            this.languageChangedSubscription = messageDispatcher.Observe(
                    typeof(LanguagesChanged)
                )
                .Where(
                    _ => this.CurrentGroupResult.WrappedTriggers.Any(trigger => trigger.ConditionsList.Any(condition => condition.TriggerConditionDataType == TriggerConditionDataType.Language)))
                 .Subscribe(
                    _ => Rebuild(this.CurrentGroupResult.Slide?.LegacySlide)
                );
            this.displayLanguageChangedSubscription = messageDispatcher.GetObservable<DisplayLanguageUpdated>().Subscribe
            (
                _ => Rebuild(this.CurrentGroupResult.Slide?.LegacySlide)
            );

            // Shared by the batch callbacks; an end with no matching start finds it null and does
            // nothing.
            IDisposable batchOperationUpdate = null;

            this.batchOperationChangedSubscription = triggerEventObserver.BatchOperationChanged.Subscribe(
                started =>
                {
                    if (started)
                    {
                        // The rebuild is deferred until the batch ends, so a bulk edit produces
                        // one rebuild instead of one per change.
                        batchOperationUpdate = BeginUpdate();
                    }
                    else
                    {
                        batchOperationUpdate?.Dispose();
                    }
                }
            );

            this.triggersChangedSubscription = (
               this.triggerEventObserver.WhenProviderChanged
                .Where(
                    provider => provider == null || provider is Zaldaren.Design.ISlide || provider is Zaldaren.Design.ISubSlide || provider is Zaldaren.Design.IShapeState)
                .Select(provider => provider?.GetSlideBase())
                .DistinctUntilChanged())
               .Subscribe(
                    slideBase =>
                    {
                        var selectedSlideChanged = !ReferenceEquals(this.currentSlideBase, slideBase);
                        // The field is stored before the check so that later trigger and mode
                        // updates rebuild the slide that is selected now.
                        this.currentSlideBase = slideBase;
                        if (!selectedSlideChanged)
                        {
                            return;
                        }
                        this.Rebuild(slideBase);
                    });

            this.triggersUpdatedSubscription = this.triggerEventObserver.WhenTriggersUpdated.Subscribe(
                _ => this.Rebuild(this.currentSlideBase)
            );

            this.modeChangedSubscription = this.triggerEventObserver.WhenModeChanged.Subscribe(
                _ => this.Rebuild(this.currentSlideBase)
            );

            // Before and after messages pair up around each undo or redo; popping on an After
            // without a matching Before would throw.
            var historyUpdateTokenStack = new Stack<IDisposable>();

            this.historyBeforeUpdatedSubscription = messageDispatcher.Observe(
                    typeof(BeforeRedo),
                    typeof(BeforeUndo)
                )
                .Subscribe(_ => historyUpdateTokenStack.Push(this.BeginUpdate()));

            this.historyAfterUpdatedSubscription = messageDispatcher.Observe(
                    typeof(AfterRedo),
                    typeof(AfterUndo)
                )
                .Subscribe(_ =>
                {
                    // Closing the token lets the deferred rebuild run once, after the history step
                    // has finished.
                    IDisposable disposable = historyUpdateTokenStack.Pop();

                    disposable.Dispose();
                });

            whenUpdatingSubject = new Subject<System.Reactive.Unit>();
            whenRebuiltSubject = new Subject<System.Reactive.Unit>();
        }

        #endregion Constructors

        #region Properties(6)

        public Boolean IsClassicView
        {
            get => triggerViewSettings.ClassicView;
            set => triggerViewSettings.ClassicView = value;
        }

        public GroupResult CurrentGroupResult { get; private set; }

        public System.IObservable<System.Reactive.Unit> WhenUpdating => this.whenUpdatingSubject;

        public System.IObservable<System.Reactive.Unit> WhenRebuilt => this.whenRebuiltSubject;

        public IEnumerable<IObjectGroup> Groups => CurrentGroupResult.Groups ?? Enumerable.Empty<IObjectGroup>();

        private Boolean IsWithinUpdate => this.currentUpdateDisposable != null;

        #endregion Properties

        #region Methods(8)

        public void Dispose()
        {
            this.whenTimelineCuePointAddedSubscription?.Dispose();
            // The cue point, language and display language subscriptions use null checks here and
            // the others do not; displayLanguage is also set to null.
            this.shapeRebuildSubscription.Dispose();
            this.batchOperationChangedSubscription.Dispose();
            this.triggersChangedSubscription.Dispose();
            this.triggersUpdatedSubscription.Dispose();
            this.historyAfterUpdatedSubscription.Dispose();
            this.historyBeforeUpdatedSubscription.Dispose();
            this.modeChangedSubscription.Dispose();
            this.languageChangedSubscription?.Dispose();
            this.displayLanguageChangedSubscription?.Dispose();
            this.displayLanguageChangedSubscription = null;
        }

        public IDisposable BeginUpdate() => BeginUpdate(cancelFunc: null);

        /// <summary>
        /// Nested calls share a single RefCountDisposable; the inner dispose delegate runs only
        /// when the outer handle and every handle from GetDisposable have been disposed.
        /// </summary>
        public IDisposable BeginUpdate(Func<bool> cancelFunc)
        {
            lock (this.currentUpdateCancellationFunctions)
            {
                this.currentUpdateCancellationFunctions.Add(cancelFunc ?? (() => false));
            }

            if (this.currentUpdateDisposable != null)
            {
                return this.currentUpdateDisposable.GetDisposable();
            }

            this.currentUpdateDisposable = new RefCountDisposable(
                System.Reactive.Disposables.Disposable.Create(
                    delegate
                    {
                        Func<bool>[] cancelFunctions;

                        lock (this.currentUpdateCancellationFunctions)
                        {
                            cancelFunctions = this.currentUpdateCancellationFunctions.ToArray();
                            // Cleared under the lock so a BeginUpdate that arrives after this
                            // point starts a new scope.
                            this.currentUpdateDisposable = null;
                            this.currentUpdateCancellationFunctions.Clear();
                        }

                        // The rebuild is skipped only when every caller's cancel function returns
                        // true; with one uncancelled caller it runs. WhenUpdating fires only when
                        // a new scope opens, not when a nested one joins.
                        if (cancelFunctions.All(cancellationFunction => cancellationFunction.Invoke()))
                        {
                            return;
                        }

                        // Rebuilds the slide the observer reports for the view, which can differ
                        // from currentSlideBase.
                        this.Rebuild(this.triggerEventObserver.CurrentSlideForView);
                    }));

            this.whenUpdatingSubject.OnNext(System.Reactive.Unit.Default);

            return this.currentUpdateDisposable;
        }

        public void MoveTrigger(ITriggerItem triggerItem, Int32 newIndex)
        {
            using (BeginUpdate())
            {
                // The update scope is the outer one, so the rebuild runs after the undo group has
                // closed and the index change is recorded.
                using (IUndoGroup undoGroup = this.UndoManager.BeginUndoGrouping(Resources.TriggerOrderChange, null))
                {
                    // For legacy stuff, because of the wrapper move trigger
                    undoGroup.Add(triggerItem.Trigger.LegacyTrigger.ITrigger);
                    triggerItem.Trigger.LegacyTrigger.Index = newIndex;
                }
            }
        }

        private void Rebuild(ISlideBase slideBase)
        {
            if (this.IsWithinUpdate)
            {
                return;
            }

            // Clear cache when changing slides
            if (!ReferenceEquals(this.CurrentGroupResult.Slide?.LegacySlide, slideBase))
            {
                shapeWrapperService.Clear();
            }

            if (slideBase == null)
            {
                this.CurrentGroupResult = GroupResult.Empty;
                this.whenRebuiltSubject.OnNext(System.Reactive.Unit.Default);
                return;

            }

            ISlide wrappedSlide = slideWrapperService.Get(slideBase);

            // The shape cache is open only for the grouping pass and is closed after it.
            using (wrappedSlide.BeginShapeCache())
            {
                using (this.waitCursor.Show())
                {
                    this.CurrentGroupResult = grouper.Group(wrappedSlide);

                    var groupKeys = this.CurrentGroupResult.Groups.Select(group => group.ObjectGroupKey).Distinct();
                    // Collapsed state is trimmed to the group keys that still exist on this slide.
                    this.collapsedPersistence.Prune(groupKeys, wrappedSlide);
                    this.whenRebuiltSubject.OnNext(System.Reactive.Unit.Default);
                }
            }
        }

        internal static IEnumerable<Guid> GetReferencedVariablesGuids(IEnumerable<ITrigger> triggers)
        {
            return triggers
                .SelectMany(trigger =>
                {
                    // Includes every guid slot, even ones the trigger does not use; Distinct
                    // removes repeats.
                    IEnumerable<Guid> variableGuids = new[] { trigger.VariableGuid, trigger.Variable1Guid, trigger.VariableChangeGuid };

                    IEnumerable<Guid> conditionGuids = trigger.ConditionsList.SelectMany(condition => new[] { condition.VariableGuid, condition.Variable2Guid });

                    return variableGuids.Concat(conditionGuids);
                })
                .Distinct().ToList();
        }

        #endregion Methods
    }
}
