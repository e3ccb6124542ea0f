/*
 * Keeps the wrapped triggers of the current slide or subslide and signals each rebuild on
 * WhenTriggersChanged. A rebuild can come from three sources: a change of the provider's slide
 * base, the observer's WhenTriggersUpdated stream, or a change in something the current triggers
 * refer to (a shape, a trigger's owner, a variable, or the slide name). BeginUpdate suspends
 * rebuilds through a counter, and one rebuild runs when the last token is disposed. The observer's
 * before and after history events wrap every history update in such a token. Each rebuild first
 * drops the old reference subscription and then subscribes again for the new trigger set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Resources;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerList : ITriggerList
    {
        private IDisposable referencedObjectChangedToken;
        /// <summary>
        /// Counts the BeginUpdate tokens that are not yet disposed. While it is above zero, Rebuild
        /// and SetCurrentSlideBase do not rebuild, although SetCurrentSlideBase still records the
        /// slide base.
        /// </summary>
        private int suspendCount;

        private SlideBase latestSlideBase;
        private IEnumerable<ITrigger> triggers = Enumerable.Empty<ITrigger>();
        private readonly TriggerWrapper.Factory triggerWrapperFactory;
        private readonly TriggerEventObserver triggerEventObserver;
        private readonly IShapeService shapeService;
        private readonly IDisposable triggersUpdated;

        private readonly ISubject<Unit> triggersChangedSubject = new Subject<Unit>();

        private readonly IDisposable triggersChangedSubscription;

        private readonly IDisposable historyUpdatedSubscriptions;

        public TriggerList(TriggerWrapper.Factory triggerWrapperFactory, ICurrentTriggerProvider currentTriggerProvider, TriggerEventObserver triggerEventObserver, IShapeService shapeService)
        {
            this.triggerWrapperFactory = triggerWrapperFactory;
            this.triggerEventObserver = triggerEventObserver;
            this.shapeService = shapeService;
            // Only slides, subslides and null pass the filter, so choosing any other provider kind
            // leaves the list on the last slide. Null maps to a null slide base, which empties the
            // list. DistinctUntilChanged drops repeats of the same slide base.
            this.triggersChangedSubscription = currentTriggerProvider.WhenProviderChanged
                .Where<ITriggerProvider>(provider => provider == null || provider is Design.Slide || provider is SubSlide)
                .Select<ITriggerProvider, SlideBase>(provider => provider?.GetSlideBase())
                .DistinctUntilChanged<SlideBase>()
                .Subscribe<SlideBase>(SetCurrentSlideBase);

            this.triggersUpdated = triggerEventObserver.WhenTriggersUpdated.Subscribe<Unit>(_ => Rebuild());

            // This local is shared by both lambdas. BeforeHistoryUpdated stores a new suspension
            // token and AfterHistoryUpdated disposes it, so a history update causes one rebuild at
            // its end instead of one per change.
            IDisposable historyUpdateToken = null;
            this.historyUpdatedSubscriptions = new CompositeDisposable(
                triggerEventObserver.BeforeHistoryUpdated.Subscribe<Unit>(_ => historyUpdateToken = BeginUpdate()),
                triggerEventObserver.AfterHistoryUpdated.Subscribe<Unit>(_ => historyUpdateToken?.Dispose()));
        }

        public IObservable<Unit> WhenTriggersChanged => this.triggersChangedSubject;
        
        public void Dispose()
        {
            this.referencedObjectChangedToken?.Dispose();
            this.latestSlideBase = null;
            this.triggersChangedSubscription?.Dispose();
            this.triggersUpdated?.Dispose();
            this.historyUpdatedSubscriptions?.Dispose();
        }

        public void Rebuild()
        {
            if (this.suspendCount > 0) {
                return;
            }

            this.RebuildCore();
        }

        public IEnumerable<ITrigger> GetWrappedTriggers()
        {
            return this.triggers;
        }

        public IDisposable BeginUpdate()
        {
            this.suspendCount++;

            // Rx's Disposable.Create runs its action once, so disposing the same token twice does
            // not decrement twice. Example: two nested BeginUpdate calls raise the count to 2. The
            // first dispose lowers it to 1 and returns. The second lowers it to 0 and runs
            // RebuildCore, whether or not anything changed.
            return Disposable.Create(
                () => {
                    this.suspendCount--;
                    if (this.suspendCount > 0) {
                        return;
                    }

                    this.RebuildCore();
                });
        }

        private void SetCurrentSlideBase(SlideBase slideBase)
        {
            // The field is updated even while suspended, so the rebuild at the end of an update
            // uses the latest slide base.
            var shouldRebuild = this.latestSlideBase != slideBase;
            this.latestSlideBase = slideBase;

            if (this.suspendCount != 0 || !shouldRebuild) {
                return;
            }

            this.RebuildCore();
        }

        private void RebuildCore()
        {
            // The order matters. Subscribe reads the new triggers, and listeners are notified
            // last, so they see both the new list and the new subscriptions.
            this.triggers = this.ExtractAndWrapTriggers();
            this.Subscribe();
            this.triggersChangedSubject.OnNext(Unit.Default);
        }

        private void Subscribe()
        {
            // The old subscription is always dropped. When the list is empty, no new one is made.
            this.referencedObjectChangedToken?.Dispose();

            if (!this.triggers.Any()) {
                return;
            }

            // Shape guids from all triggers are deduplicated and resolved through shapeService,
            // and guids that find no shape are dropped. The name-change stream of the first
            // trigger's slide is appended, so renaming that slide also causes a rebuild.
            var referencedShapeChangedObservables =
                TriggerObservableFactory.WhenReferencedObjectChanges(
                    this.triggers
                        .SelectMany(TriggerObjectHelper.GetReferencedShapeGuids)
                        .Distinct()
                        .Select(shapeGuid => this.shapeService.FindShape(shapeGuid))
                        .Where(shape => shape != null))
                        .Append(this.triggers.First().Slide.WhenNameChanged);

            var ownerChangedObservables = this.triggers.Select(TriggerObservableFactory.CreateWhenOwnerChangedObservable);

            // ReferencedVariableGuids is evaluated on each variable change, so it reflects the
            // triggers held at that moment.
            var referencedVariableChanged = this.triggerEventObserver.WhenVariableChanged
                .Where(variable => this.ReferencedVariableGuids().Any(guid => variable.Guid.Equals(guid)))
                .Select(_ => Unit.Default);

            // Any event from any of these streams calls Rebuild, which does nothing while
            // suspended.
            this.referencedObjectChangedToken = referencedShapeChangedObservables.Concat(ownerChangedObservables)
                .Merge()
                .Merge(referencedVariableChanged)
                .Subscribe(_ => this.Rebuild());
        }

        private IEnumerable<ITrigger> ExtractAndWrapTriggers()
        {
            // A null slide base gives an empty sequence. Slide-level triggers come first, then
            // each shape's triggers in shape order, and StartEnd triggers are left out. ToList
            // builds the wrappers once per rebuild instead of on every enumeration.
            return this.latestSlideBase?.Triggers.Concat(this.latestSlideBase.Shapes.SelectMany(shape => shape.Triggers))
                .Where(trigger => trigger.TriggerType != TriggerType.StartEnd)
                .Select(trigger => this.triggerWrapperFactory(trigger))
                .ToList<ITrigger>() ?? Enumerable.Empty<ITrigger>();
        }

        private IEnumerable<Guid> ReferencedVariableGuids()
        {
            // Each trigger contributes three variable guids, and each of its conditions adds two
            // more. The combined set is deduplicated.
            return this.triggers.SelectMany(trigger => new[] { trigger.VariableGuid, trigger.Variable1Guid, trigger.VariableChangeGuid }.Concat(trigger.ConditionsList.SelectMany(condition => new[] { condition.VariableGuid, condition.Variable2Guid }))).Distinct().ToList();
        }

        private ITrigger ToWrappedTrigger(Trigger trigger)
        {
            return this.triggerWrapperFactory(trigger);
        }
    }
}
