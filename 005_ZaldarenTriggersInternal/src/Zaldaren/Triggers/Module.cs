/*
 * Wires the trigger editing feature into an Autofac container. Load first registers groups of
 * related types, namely per-event trigger line views, factory delegates, unit factories, unit
 * rules and wizard rules, and then registers the remaining view models, commands and services one
 * by one. Many of these are single instances shared across the container. Trigger line views are
 * keyed by event name, and the factory delegates pick the right view at runtime from the trigger's
 * OnStringEvent. Which ITriggerList implementation is used is decided once, by a feature check,
 * when it is first resolved.
 */
using System.Collections.Generic;
using Zaldaren.Triggers.Internal;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Triggers.Internal.ViewModel.TriggerItems;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren.Configuration;
using Autofac;

namespace Zaldaren.Triggers
{
    public sealed class Module : Autofac.Module
    {
        /// <summary>
        /// Registrations with AsImplementedInterfaces can be resolved only through their
        /// interfaces; those with no As clause can be resolved only by their concrete type.
        /// Registrations without SingleInstance give a new instance on every resolve.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            RegisterTriggerLines(builder);
            RegisterFactories(builder);
            RegisterUnits(builder);
            RegisterUnitRules(builder);
            RegisterWizardRules(builder);

            builder.RegisterType<ActionTransitions>().AsSelf();
            builder.RegisterType<CollapsedPersistence>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ComboGrouping>().SingleInstance();
            builder.RegisterType<CurrentTriggerProvider>().AsImplementedInterfaces().SingleInstance();
            // Not a single instance, so each resolve gets fresh wizard lines.
            builder.RegisterType<CurrentWizardLines>();
            builder.RegisterType<DeleteButton>().SingleInstance();
            builder.RegisterType<EditButton>().SingleInstance();
            builder.RegisterType<TriggerClipboard>().SingleInstance();
            builder.RegisterType<Grouper>().AsImplementedInterfaces();
            builder.RegisterType<MoveDownCommand>().SingleInstance();
            builder.RegisterType<MoveUpCommand>().SingleInstance();
            builder.RegisterType<NewButton>().SingleInstance();
            builder.RegisterType<NoOpModificationBehavior>().SingleInstance();
            // One instance per resolve, so each call to ObjectGroup.Factory builds a new group
            // from the parameters passed to ResolveObjectGroup.
            builder.RegisterType<ObjectGroup>().AsImplementedInterfaces();
            builder.RegisterType<Selection>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SelectionSynchronizer>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ShapeService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TriggerDescription>().AsImplementedInterfaces();
            builder.RegisterType<TriggerGroup>().AsImplementedInterfaces();
            builder.RegisterType<TriggerGroupManager>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TriggerInitializer>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TriggerItem>().AsImplementedInterfaces();
            builder.RegisterType<TriggerObjectFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TriggersListViewModel>().SingleInstance();
            builder.RegisterType<TriggerPanelKeyHandler>().SingleInstance();

            // Because of SingleInstance, this lambda runs only on the first resolve. The feature
            // check is therefore made once, and later changes to the feature's availability have
            // no effect until a new container is built.
            builder.Register(
                context =>
                    {
                        var containerBuilder = new ContainerBuilder();
                        if (Features.TriggersV2.IsAvailable())
                        {
                            containerBuilder.RegisterType<TriggerList>().AsImplementedInterfaces().SingleInstance();
                            // Update adds the TriggerList registration to the live registry. The
                            // resolve on the next line expects that newer registration to provide
                            // ITriggerList and to win over this lambda, because Autofac treats the
                            // most recent registration as the default.
                            containerBuilder.Update(context.ComponentRegistry);
                            return context.Resolve<ITriggerList>();
                        }
                        // The fallback is created directly with new, so the container injects
                        // nothing into it.
                        return new DummyTriggerOperations();
                    })
                .As<ITriggerList>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TriggerParser>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<TriggerViewSettings>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<TriggerWizardLauncher>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<TriggerWrapper>().AsImplementedInterfaces();
            builder.RegisterType<TriggerGroupingBehavior>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<TriggerEventObserver>().SingleInstance();
            builder.RegisterType<TriggerWizardView>().As<ITriggerWizardView>();
            // ExternallyOwned means the container never disposes the wizard view model; whoever
            // resolves it owns its lifetime.
            builder.RegisterType<TriggerWizardViewModel>().ExternallyOwned();
        }

        /// <summary>
        /// Each rule is a single instance and is exposed only through the interfaces it implements.
        /// </summary>
        private void RegisterUnitRules(ContainerBuilder builder)
        {
            builder.RegisterType<TriggerUnitRulesService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<CheckConditionShapeStatesUnitRule>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<JumpToFileUnitRule>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TargetShapeStateUnitRule>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<TriggerUpdatedUnitRule>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<QuizTriggerUnitRule>().AsImplementedInterfaces().SingleInstance();
        }

        /// <summary>
        /// Each lambda resolves IComponentContext rather than capturing its own context argument.
        /// That argument is only valid while the registration itself is being resolved, so
        /// capturing it for the later factory calls would fail.
        /// </summary>
        private static void RegisterFactories(ContainerBuilder builder)
        {
            builder.Register(context =>
            {
                var resolvedContext = context.Resolve<IComponentContext>();
                // Every call to the returned delegate performs a fresh keyed resolve, so the
                // delegate stays usable after registration has finished.
                return new TriggerLines.Factory((trigger, grouping) => ResolveTriggerLines(trigger, grouping, resolvedContext));
            });

            builder.Register(context =>
            {
                var resolvedContext = context.Resolve<IComponentContext>();
                // Same as the factory above, but it also forwards a modification behavior to the
                // resolved trigger lines.
                return new TriggerLines.FactoryWithBehavior((trigger, grouping ,modificationBehavior) => ResolveTriggerLinesWithBehavior(trigger, grouping, resolvedContext,modificationBehavior));
            });

            builder.Register(context =>
            {
                var resolvedContext = context.Resolve<IComponentContext>();
                return new ObjectGroup.Factory((groupKey, triggerGroups, grouping, objectGroups) => ResolveObjectGroup(groupKey, triggerGroups, grouping, objectGroups, resolvedContext));
            });
        }

        /// <summary>
        /// Unit factories are single instances registered under their concrete types only, so
        /// consumers must depend on the concrete classes.
        /// </summary>
        private static void RegisterUnits(ContainerBuilder builder)
        {
            builder.RegisterType<ActionUnitFactory>().SingleInstance();
            builder.RegisterType<AnimationGuidUnitFactory>().SingleInstance();
            builder.RegisterType<AssignmentVariableUnitFactory>().SingleInstance();
            builder.RegisterType<AssignmentTypeUnitFactory>().SingleInstance();
            builder.RegisterType<BoolValueUnitFactory>().SingleInstance();
            builder.RegisterType<ClickOutsideObjectUnitFactory>().SingleInstance();
            builder.RegisterType<CompleteCourseStatusUnitFactory>().SingleInstance();
            builder.RegisterType<DoubleValueUnitFactory>().SingleInstance();
            builder.RegisterType<DropObjectUnitFactory>().SingleInstance();
            builder.RegisterType<EmailUnitFactory>().SingleInstance();
            builder.RegisterType<JavascriptUnitFactory>().SingleInstance();
            builder.RegisterType<JumpToSceneUnitFactory>().SingleInstance();
            builder.RegisterType<KeyPressDataUnitFactory>().SingleInstance();
            builder.RegisterType<MarkerUnitFactory>().SingleInstance();
            builder.RegisterType<MediaTriggerUnitFactoryBase>().SingleInstance();
            builder.RegisterType<MotionPathUnitFactory>().SingleInstance();
            builder.RegisterType<MoveShapeUnitFactory>().SingleInstance();
            builder.RegisterType<ObjectDraggedUnitFactory>().SingleInstance();
            builder.RegisterType<ObjectIntersectsUnitFactory>().SingleInstance();
            builder.RegisterType<ObjectStopsIntersectingUnitFactory>().SingleInstance();
            builder.RegisterType<OnStringEventUnitFactory>().SingleInstance();
            builder.RegisterType<RandomMinUnitFactory>().SingleInstance();
            builder.RegisterType<RandomMaxUnitFactory>().SingleInstance();
            builder.RegisterType<ResultsSlideUnitFactory>().SingleInstance();
            builder.RegisterType<SetShapeStateUnitFactory>().SingleInstance();
            builder.RegisterType<SetStateNameUnitFactory>().SingleInstance();
            builder.RegisterType<ShowHideUnitFactory>().SingleInstance();
            builder.RegisterType<SourceMediaTriggerUnitFactoryBase>().SingleInstance();
            builder.RegisterType<SourceObjectGuidUnitFactory>().SingleInstance();
            builder.RegisterType<StateIncludeUnitFactory>().SingleInstance();
            builder.RegisterType<StateNameUnitFactory>().SingleInstance();
            builder.RegisterType<StatesAreNotUnitFactory>().SingleInstance();
            builder.RegisterType<StatesObjectsGuidsUnitFactory>().SingleInstance();
            builder.RegisterType<StringValueUnitFactory>().SingleInstance();
            builder.RegisterType<SubmitInteractionUnitFactory>().SingleInstance();
            builder.RegisterType<TargetMediaTriggerUnitFactory>().SingleInstance();
            builder.RegisterType<TargetSlideUnitFactory>().SingleInstance();
            builder.RegisterType<TargetUrlUnitFactory>().SingleInstance();
            builder.RegisterType<TargetVariableUnitFactory>().SingleInstance();
            builder.RegisterType<TimelineTargetUnitFactory>().SingleInstance();
            builder.RegisterType<TimeSecondsUnitFactory>().SingleInstance();
            builder.RegisterType<TimeTypeUnitFactory>().SingleInstance();
            builder.RegisterType<TriggerOptionUnitFactory>().SingleInstance();
            builder.RegisterType<VariableChangedUnitFactory>().SingleInstance();
            builder.RegisterType<VariableOperatorUnitFactory>().SingleInstance();
        }

        /// <summary>
        /// No SingleInstance here, so every resolve of these wizard rules yields new instances.
        /// </summary>
        private static void RegisterWizardRules(ContainerBuilder builder)
        {
            builder.RegisterType<DialTriggerWizardRule>().AsImplementedInterfaces();
            builder.RegisterType<SliderTriggerWizardRule>().AsImplementedInterfaces();
        }

        /// <summary>
        /// Each key is an event name that ResolveTriggerLines matches against
        /// trigger.OnStringEvent. An event string with no key registered here makes ResolveKeyed
        /// throw ComponentNotRegisteredException.
        /// </summary>
        private static void RegisterTriggerLines(ContainerBuilder builder)
        {
            // The TypedParameter supplies true to the constructor's bool parameter for these three
            // keys. It needs a separate registration from the one below because a single
            // registration carries only one parameter value.
            builder.RegisterType<ClickTriggerLines>()
                .WithParameter(new TypedParameter(typeof (bool), true))
                .Keyed<ITriggerLines>("OnClick")
                .Keyed<ITriggerLines>("OnNextButtonClick")
                .Keyed<ITriggerLines>("OnPrevButtonClick");

            // Same type as above, but it receives false for these three keys. For example, a
            // trigger whose OnStringEvent is "OnDoubleClick" gets a ClickTriggerLines built with
            // false.
            builder.RegisterType<ClickTriggerLines>()
                .WithParameter(new TypedParameter(typeof (bool), false))
                .Keyed<ITriggerLines>("OnDoubleClick")
                .Keyed<ITriggerLines>("OnRightClick")
                .Keyed<ITriggerLines>("OnMouseHover");

            // One registration serves three keys. Each keyed resolve still creates its own
            // instance, because the registration is not a single instance.
            builder.RegisterType<AnimationTriggerLines>().Keyed<ITriggerLines>("OnEntersSlide")
                .Keyed<ITriggerLines>("OnLeavesSlide")
                .Keyed<ITriggerLines>("OnAnimationComplete");

            builder.RegisterType<ClickOutsideTriggerLines>().Keyed<ITriggerLines>("OnClicksOutSide");
            builder.RegisterType<StateChangeTriggerLines>().Keyed<ITriggerLines>("OnStateChange");
            builder.RegisterType<ObjectIntersectsTriggerLines>().Keyed<ITriggerLines>("OnIntersect");
            builder.RegisterType<ObjectStopsIntersectingTriggerLines>().Keyed<ITriggerLines>("OnStopIntersect");
            builder.RegisterType<ObjectDroppedTriggerLines>().Keyed<ITriggerLines>("OnDrop");
            builder.RegisterType<ObjectDraggedTriggerLines>().Keyed<ITriggerLines>("OnHover");
            builder.RegisterType<ObjectLosesFocusTriggerLines>().Keyed<ITriggerLines>("OnLostFocus");
            builder.RegisterType<MediaCompletesTriggerLines>().Keyed<ITriggerLines>("OnMediaComplete");
            builder.RegisterType<KeyPressedTriggerLines>().Keyed<ITriggerLines>("OnKeyPress");
            builder.RegisterType<DialTurnsTriggerLines>().Keyed<ITriggerLines>("OnDialTurns");
            builder.RegisterType<SliderMovesTriggerLines>().Keyed<ITriggerLines>("OnSliderMoves");

            // The start, timeline-event and end triggers all share the timeline view type.
            builder.RegisterType<TimelineTriggerLines>().Keyed<ITriggerLines>("OnStart")
                .Keyed<ITriggerLines>("OnTimelineEvent")
                .Keyed<ITriggerLines>("OnEnd");

            builder.RegisterType<VariableChangedTriggerLines>().Keyed<ITriggerLines>("OnVariableValueChange");
        }

        /// <summary>
        /// TypedParameter.From uses the static type of its argument, so the constructor of the
        /// resolved view must declare parameters of exactly ITrigger and Grouping for them to bind.
        /// Autofac fills any other constructor arguments from the container.
        /// </summary>
        private static ITriggerLines ResolveTriggerLines(ITrigger trigger, Grouping grouping, IComponentContext context)
        {
            return context.ResolveKeyed<ITriggerLines>(
                    trigger.OnStringEvent, 
                    TypedParameter.From(trigger), 
                    TypedParameter.From(grouping));
        }

        /// <summary>
        /// Adds the modification behavior as a further typed parameter. A chosen constructor that
        /// has no ITriggerModificationBehavior parameter leaves that value unused.
        /// </summary>
        private static ITriggerLines ResolveTriggerLinesWithBehavior(ITrigger trigger, Grouping grouping, IComponentContext context, ITriggerModificationBehavior modificationBehavior)
        {
            return context.ResolveKeyed<ITriggerLines>(
                    trigger.OnStringEvent, 
                    TypedParameter.From(trigger), 
                    TypedParameter.From(grouping),
                    TypedParameter.From(modificationBehavior));
        }

        /// <summary>
        /// Resolves through IObjectGroup because ObjectGroup is registered only via its interfaces.
        /// Each parameter is matched by its declared type, so the constructor must take
        /// IReadOnlyList&lt;ITriggerGroup&gt; and IEnumerable&lt;IObjectGroup&gt; exactly, not
        /// derived collection types.
        /// </summary>
        private static IObjectGroup ResolveObjectGroup(IObjectGroupKey groupKey, IReadOnlyList<ITriggerGroup> triggerGroups, Grouping grouping, IEnumerable<IObjectGroup> objectGroups, IComponentContext context)
        {
            return context.Resolve<IObjectGroup>(
                TypedParameter.From(groupKey), 
                TypedParameter.From(triggerGroups), 
                TypedParameter.From(grouping), 
                TypedParameter.From(objectGroups));
        }
    }
}
