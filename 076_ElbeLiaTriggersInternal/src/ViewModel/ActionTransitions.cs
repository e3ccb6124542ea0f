using System.Diagnostics.CodeAnalysis;
using Zaldaren;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reactive.Disposables;
    using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
    using DrawingPoint = System.Windows.Point;

    /// <summary>
    /// Carries a trigger's target over when its action changes to a related action.
    /// </summary>
    internal sealed class ActionTransitions
    {
        private readonly TransitionMap map;

        /// <summary>
        /// Call this before the action changes and dispose the result after it: the target is read
        /// now and written when disposed. Pairs with no entry return a disposable that does
        /// nothing.
        /// </summary>
        public IDisposable BeginTransition(ITrigger trigger, Zaldaren.Design.Triggers.Action destinationAction)
        {
            var sourceAction = trigger.Action;
            if (!this.map.HasTransition(sourceAction, destinationAction))
            {
                return Disposable.Empty;
            }
            return this.map.GetTransition(sourceAction, destinationAction)(trigger);
        }

        public ActionTransitions(IResolver resolver)
        {
            this.map = new TransitionMap(resolver);
        }

        /// <summary>
        /// A two-level map from source action to destination action to a transition factory; a
        /// later entry for the same pair replaces the earlier one.
        /// </summary>
        private sealed class TransitionMap
        {
            private readonly IResolver resolver;
            private readonly Dictionary<Zaldaren.Design.Triggers.Action, IDictionary<Zaldaren.Design.Triggers.Action, Func<ITrigger, IDisposable>>> internalMap = new Dictionary<Zaldaren.Design.Triggers.Action, IDictionary<Zaldaren.Design.Triggers.Action, Func<ITrigger, IDisposable>>>();

            [SuppressMessage("dotNETDevExRule", "DXA0008:AvoidExplicitStringComparision", Justification = "<Pending>")]
            public TransitionMap(IResolver resolver)
            {
                this.resolver = resolver;
                // Most pairs use the same factory on both sides, so the value is copied unchanged.
                this.AddTransition(Zaldaren.Design.Triggers.Action.stopMedia, Zaldaren.Design.Triggers.Action.playMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.stopMedia, Zaldaren.Design.Triggers.Action.pauseMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.playMedia, Zaldaren.Design.Triggers.Action.stopMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.playMedia, Zaldaren.Design.Triggers.Action.pauseMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.pauseMedia, Zaldaren.Design.Triggers.Action.stopMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.pauseMedia, Zaldaren.Design.Triggers.Action.playMedia, this.CreateActionTransition<TargetMediaTriggerUnitFactory, TargetMediaTriggerUnitFactory, IShape>);
                // React stores a shape and SetState stores a Guid; a missing shape becomes
                // Guid.Empty.
                this.AddTransition(Zaldaren.Design.Triggers.Action.Move, Zaldaren.Design.Triggers.Action.changeShapeState, this.CreateActionTransitionWithConversion<MoveShapeUnitFactory, SetShapeStateUnitFactory, IShape, Guid>((trigger, shape) => shape?.Guid ?? Guid.Empty));
                // The reverse pair looks the shape up by Guid on the trigger.
                this.AddTransition(Zaldaren.Design.Triggers.Action.changeShapeState, Zaldaren.Design.Triggers.Action.Move, this.CreateActionTransitionWithConversion<SetShapeStateUnitFactory, MoveShapeUnitFactory, Guid, IShape>((trigger, guid) => trigger.FindShape(guid)));
                this.AddTransition(Zaldaren.Design.Triggers.Action.PauseTimeline, Zaldaren.Design.Triggers.Action.ResumeTimeline, this.CreateActionTransition<TimelineTargetUnitFactory, TimelineTargetUnitFactory, ISlide>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.ResumeTimeline, Zaldaren.Design.Triggers.Action.PauseTimeline, this.CreateActionTransition<TimelineTargetUnitFactory, TimelineTargetUnitFactory, ISlide>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.hideSubSlide, Zaldaren.Design.Triggers.Action.showSubSlide, this.CreateActionTransition<ShowHideUnitFactory, ShowHideUnitFactory, ISlide>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.showSubSlide, Zaldaren.Design.Triggers.Action.hideSubSlide, this.CreateActionTransition<ShowHideUnitFactory, ShowHideUnitFactory, ISlide>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Design.Triggers.Action.LightboxSlide, this.CreateActionTransition<TargetSlideUnitFactory, TargetSlideUnitFactory, Tuple<Zaldaren.Design.Triggers.ActionSubType, Guid>>);
                this.AddTransition(Zaldaren.Design.Triggers.Action.LightboxSlide, Zaldaren.Design.Triggers.Action.jumpToSlide, this.CreateActionTransition<TargetSlideUnitFactory, TargetSlideUnitFactory, Tuple<Zaldaren.Design.Triggers.ActionSubType, Guid>>);
            }

            public bool HasTransition(Zaldaren.Design.Triggers.Action from, Zaldaren.Design.Triggers.Action to)
            {
                return this.internalMap.ContainsKey(from) && this.internalMap[from].ContainsKey(to);
            }

            public Func<ITrigger, IDisposable> GetTransition(Zaldaren.Design.Triggers.Action from, Zaldaren.Design.Triggers.Action to)
            {
                return this.internalMap[from][to];
            }

            private void AddTransition(Zaldaren.Design.Triggers.Action from, Zaldaren.Design.Triggers.Action to, Func<ITrigger, IDisposable> transition)
            {
                if (!this.internalMap.ContainsKey(from))
                {
                    this.internalMap[from] = new Dictionary<Zaldaren.Design.Triggers.Action, Func<ITrigger, IDisposable>>();
                }
                this.internalMap[from][to] = transition;
            }

            /// <summary>
            /// The method group itself serves as Func&lt;ITrigger, IDisposable&gt;. The source
            /// value is read at call time, and the destination unit is resolved only when the
            /// result is disposed.
            /// </summary>
            private IDisposable CreateActionTransition<TSourceFactory, TDestinationFactory, TUnit>(ITrigger trigger) where TSourceFactory : TriggerUnitFactory<TUnit> where TDestinationFactory : TriggerUnitFactory<TUnit>
            {
                var startValue = this.resolver.Resolve<TSourceFactory>().Ungrouped.GetCurrent(trigger);
                return Disposable.Create(() => { this.resolver.Resolve<TDestinationFactory>().Ungrouped.SetValue(trigger, startValue); });
            }

            /// <summary>
            /// Same as above, but the value is converted once the destination action is in place,
            /// so the conversion sees the trigger at that point.
            /// </summary>
            private Func<ITrigger, IDisposable> CreateActionTransitionWithConversion<TSourceFactory, TDestinationFactory, TSourceUnit, TDestinationUnit>(Func<ITrigger, TSourceUnit, TDestinationUnit> conversionFunc) where TSourceFactory : TriggerUnitFactory<TSourceUnit> where TDestinationFactory : TriggerUnitFactory<TDestinationUnit>
            {
                return trigger =>
                {
                    var startValue = this.resolver.Resolve<TSourceFactory>().Ungrouped.GetCurrent(trigger);
                    return Disposable.Create(() => { this.resolver.Resolve<TDestinationFactory>().Ungrouped.SetValue(trigger, conversionFunc(trigger, startValue)); });
                };
            }
        }
    }
}
