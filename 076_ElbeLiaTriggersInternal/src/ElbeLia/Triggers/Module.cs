/*
 * Registers the trigger panel's components in an Autofac container. Load registers one keyed
 * action publisher, then calls helpers that register trigger-line presenters keyed by event
 * string, two delegate factories, unit factories, changed rules and wizard rules, and finally
 * registers the view models, commands and services. Lifetimes matter: SingleInstance types are
 * shared by every consumer, while the rest are built anew on each resolve. The two factory
 * delegates keep a resolved IComponentContext, so later calls can resolve trigger lines and object
 * groups with parameters known only at run time.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal;
using ElbeLia.Triggers.Internal.Publish;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Automation;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Autofac;
using Autofac.Core;
using TriggerGroup = ElbeLia.Triggers.Internal.ViewModel.TriggerGroup;
using TriggerUnits_ActionInitializer = ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.ActionInitializer;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;
using ISlide = ElbeLia.Triggers.Internal.ViewModel.ISlide;

namespace ElbeLia.Triggers;

/// <summary>
/// Sealed Autofac module; registering it with a ContainerBuilder makes Autofac run Load against
/// that builder.
/// </summary>
public sealed class Module : Autofac.Module
{
    /// <summary>
    /// All registrations, including those in the private helpers, are made here, so they exist
    /// before the container is built.
    /// </summary>
    protected override void Load(Autofac.ContainerBuilder builder)
    {
        base.Load(builder);

        // The publisher is keyed by the Action.SeekTimeline value, so consumers get it by
        // resolving IActionPublisher with that key; this module registers no publisher under any
        // other action key.
        builder.RegisterType<SeekTriggerActionPublisher>().Keyed<IActionPublisher>(Action.SeekTimeline);

        // Each helper registers a distinct set of types, grouped by role; they only add
        // registrations and do not resolve anything.
        RegisterTriggerLines(builder);
        RegisterFactories(builder);
        RegisterUnits(builder);
        RegisterChangedRules(builder);
        RegisterWizardRules(builder);

        builder.RegisterType<ActionTransitions>().AsSelf().SingleInstance();
        // The alias picks the ActionInitializer from the TriggerUnits namespace, since several
        // imported namespaces are in scope here.
        builder.RegisterType<TriggerUnits_ActionInitializer>().AsSelf().SingleInstance();

        // AsImplementedInterfaces exposes the type only through its interfaces; types registered
        // with no As call, such as the buttons below, are resolvable only by their concrete type.
        builder.RegisterType<CollapsedPersistence>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<DeleteButton>().SingleInstance();
        builder.RegisterType<EditButton>().SingleInstance();
        builder.RegisterType<TriggerItemAdornerViewModel>().AsSelf().SingleInstance();
        builder.RegisterType<EventInitializer>().SingleInstance();
        // No lifetime is given, so Autofac builds a new Grouper on every resolve of its
        // interfaces.
        builder.RegisterType<Internal.ViewModel.Grouper>().AsImplementedInterfaces();
        builder.RegisterType<MoveDownCommand>().SingleInstance();
        builder.RegisterType<MoveUpCommand>().SingleInstance();
        builder.RegisterType<NewButton>().SingleInstance();
        // ResolveObjectGroup resolves IObjectGroup through this registration, and since it is not
        // a singleton each call yields a new group built from the parameters passed in.
        builder.RegisterType<ObjectGroup>().AsImplementedInterfaces();
        builder.RegisterType<PanelSections>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<Internal.ViewModel.Selection>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<SelectionSynchronizer>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ShapeLookup>().AsImplementedInterfaces();
        builder.RegisterType<TriggerDescription>().AsImplementedInterfaces();
        builder.RegisterType<TriggerGroup>().AsImplementedInterfaces();
        // Resolving TriggerGroupManager directly yields a new instance each time; the shared
        // instance comes only from the lambda registration below.
        builder.RegisterType<TriggerGroupManager>().AsSelf();
        builder.RegisterType<TriggerClipboard>().AsSelf();
        builder.RegisterType<TriggersMultiSelect>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<TriggersUndoManager>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<TriggerWrapperFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<CurrentViewProvider>().AsImplementedInterfaces().SingleInstance();
        // The lambda resolves one TriggerGroupManager and, being SingleInstance, hands that same
        // object out for both ITriggerGroupManager and ITriggerOperations, so both services share
        // its state.
        builder.Register<ITriggerGroupManager>(context => context.Resolve<TriggerGroupManager>()).As<ITriggerGroupManager>().As<ITriggerOperations>().SingleInstance();
        // The cast fixes the registration's type as ITriggerClipboard, so its exposed interfaces
        // and the named IPasteHandler service come from that interface; Autofac rejects the build
        // if ITriggerClipboard cannot be used as an IPasteHandler. Paste code reaches it by the
        // name "Trigger".
        builder.Register(context => (ITriggerClipboard)context.Resolve<TriggerClipboard>()).SingleInstance().AsImplementedInterfaces().Named<IPasteHandler>("Trigger");
        builder.RegisterType<TriggerInitializer>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<Internal.ViewModel.TriggerItems.TriggerItem>().AsImplementedInterfaces();
        builder.RegisterType<TriggerObjectFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<TriggersListViewModel>().SingleInstance();
        builder.RegisterType<TriggerPanelKeyHandler>().SingleInstance();
        builder.RegisterType<TriggerParser>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<TriggerViewSettings>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<TriggerWizardLauncher>().AsImplementedInterfaces().SingleInstance();
        // One SingleInstance registration serves both interfaces, so automation and wizard state
        // read the same object.
        builder.RegisterType<TriggerAutomationService>().As<ITriggerAutomationService>().As<ITriggerWizardAutomationState>().SingleInstance();
        builder.RegisterType<TriggerWrapper>().AsImplementedInterfaces();
        builder.RegisterType<TriggerGroupingBehavior>().SingleInstance().AsImplementedInterfaces();
        builder.RegisterType<TriggerEventObserver>().SingleInstance();
        // A new wizard view is created for each resolve.
        builder.RegisterType<TriggerWizardView>().As<ITriggerWizardView>();
        // PositionalParameter 0 feeds the TriggerWizard resource as the first constructor
        // argument; the view model is registered only as its own type and is created anew each
        // time.
        builder.RegisterType<TriggerWizardViewModel>().WithParameter(new PositionalParameter(0, Properties.Resources.TriggerWizard));
        builder.RegisterType<SlideWrapperService>().AsSelf().SingleInstance();
        builder.RegisterType<ShapeWrapperService>().AsSelf().SingleInstance();
    }

    /// <summary>
    /// The rules are exposed through their interfaces, so a consumer taking an IEnumerable of a
    /// rule interface receives every registered rule; SetOwnerChangedRule is the one rule here
    /// without SingleInstance.
    /// </summary>
    private void RegisterChangedRules(Autofac.ContainerBuilder builder)
    {
        builder.RegisterType<TriggerChangedRulesService>().SingleInstance().AsImplementedInterfaces();
        // ChangedRule is nested in CheckConditionDataTypeRuleBase; its sibling WizardRule is
        // registered in RegisterWizardRules.
        builder.RegisterType<CheckConditionDataTypeRuleBase.ChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<CheckConditionShapeStatesChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<HyperlinkTextRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<JumpToFileChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<NavigationChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<QuizTriggerChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<SetOwnerChangedRule>().AsImplementedInterfaces();
        builder.RegisterType<TargetShapeStateChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<TriggerUpdatedChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<UpdateOwnerChangedRule>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<SeekTriggerModifyPlaybackStateRule>().AsImplementedInterfaces().SingleInstance();
    }

    /// <summary>
    /// The context passed to a Register lambda is only valid during that call, so each factory
    /// resolves IComponentContext to get a context it can keep and use when the delegate is called
    /// later.
    /// </summary>
    private static void RegisterFactories(Autofac.ContainerBuilder builder)
    {
        builder.Register(context =>
        {
            var resolvedContext = context.Resolve<Autofac.IComponentContext>();
            // The delegate passes the trigger and the grouping flag straight through; no lifetime
            // is set, so each resolve of the factory produces a new delegate over the same stored
            // context.
            return new TriggerLines.Factory((trigger, useGroup) =>
            {
                return ResolveTriggerLines(trigger, useGroup, resolvedContext);
            });
        });

        builder.Register(context =>
        {
            var resolvedContext = context.Resolve<Autofac.IComponentContext>();
            return new ObjectGroup.Factory((groupKey, triggerGroups, slide) =>
            {
                return ResolveObjectGroup(groupKey, triggerGroups, slide, resolvedContext);
            });
        });
    }

    private static void RegisterUnits(Autofac.ContainerBuilder builder)
    {
        // Registers the open generic, so any closed TriggerUnit<T> can be resolved as its own
        // type, with a new instance each time.
        builder.RegisterGeneric(typeof(TriggerUnit<>)).AsSelf();

        // Every unit factory is a singleton resolved by its concrete type, so any state it holds
        // is shared across all triggers.
        builder.RegisterType<ActionUnitFactory>().SingleInstance();
        builder.RegisterType<AnimationGuidUnitFactory>().SingleInstance();
        builder.RegisterType<AssignmentVariableUnitFactory>().SingleInstance();
        builder.RegisterType<AssignmentTypeUnitFactory>().SingleInstance();
        builder.RegisterType<BoolValueUnitFactory>().SingleInstance();
        builder.RegisterType<ClickOutsideObjectUnitFactory>().SingleInstance();
        builder.RegisterType<CompleteCourseStatusUnitFactory>().SingleInstance();
        builder.RegisterType<CustomActionBoolDataUnitFactory>().SingleInstance();
        builder.RegisterType<DoubleValueUnitFactory>().SingleInstance();
        builder.RegisterType<DropObjectUnitFactory>().SingleInstance();
        builder.RegisterType<EmailUnitFactory>().SingleInstance();
        builder.RegisterType<OnHyperlinkTextUnitFactory>().SingleInstance();
        builder.RegisterType<JavaScriptUnitFactory>().SingleInstance();
        builder.RegisterType<JumpToSceneUnitFactory>().SingleInstance();
        builder.RegisterType<KeyPressDataUnitFactory>().SingleInstance();
        builder.RegisterType<TriggerTimeUnitFactory>().SingleInstance();
        builder.RegisterType<LightBoxShowNavigationUnitFactory>().SingleInstance();
        builder.RegisterType<MotionPathUnitFactory>().SingleInstance();
        builder.RegisterType<MoveShapeUnitFactory>().SingleInstance();
        builder.RegisterType<ObjectDraggedUnitFactory>().SingleInstance();
        builder.RegisterType<ObjectIntersectsUnitFactory>().SingleInstance();
        builder.RegisterType<ObjectStopsIntersectingUnitFactory>().SingleInstance();
        builder.RegisterType<OnStringEventUnitFactory>().SingleInstance();
        builder.RegisterType<RandomMinUnitFactory>().SingleInstance();
        builder.RegisterType<RandomMaxUnitFactory>().SingleInstance();
        builder.RegisterType<ResetIncorrectOnlyUnitFactory>().SingleInstance();
        builder.RegisterType<RestoreOnMouseLeaveUnitFactory>().SingleInstance();
        builder.RegisterType<ResultsSlideUnitFactory>().SingleInstance();
        builder.RegisterType<ReviewIncorrectOnlyUnitFactory>().SingleInstance();
        builder.RegisterType<SeekCuePointUnitFactory>().SingleInstance();
        builder.RegisterType<SeekVariableUnitFactory>().SingleInstance();
        builder.RegisterType<SeekTargetUnitFactory>().SingleInstance();
        builder.RegisterType<SeekTimeUnitFactory>().SingleInstance();
        builder.RegisterType<SeekTimeTypeUnitFactory>().SingleInstance();
        builder.RegisterType<SeekPlaybackStateUnitFactory>().SingleInstance();
        builder.RegisterType<SeekPlaybackStateOptionUnitFactory>().SingleInstance();
        builder.RegisterType<SeekUseVariableUnitFactory>().SingleInstance();
        builder.RegisterType<SetFocusShapeUnitFactory>().SingleInstance();
        builder.RegisterType<SetShapeStateUnitFactory>().SingleInstance();
        builder.RegisterType<SetStateNameUnitFactory>().SingleInstance();
        builder.RegisterType<ShowCorrectIncorrectInReviewUnitFactory>().SingleInstance();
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
        builder.RegisterType<TimeTypeUnitFactory>().SingleInstance();
        builder.RegisterType<VariableChangedUnitFactory>().SingleInstance();
        builder.RegisterType<VariableOperatorUnitFactory>().SingleInstance();
        builder.RegisterType<XApiStatementCustomTargetUnitFactory>().SingleInstance();
        builder.RegisterType<XApiVerbUnitFactory>().SingleInstance();
        builder.RegisterType<XApiAdvancedUnitFactory>().SingleInstance();
        builder.RegisterType<SetStateOperatorUnitFactory>().SingleInstance();
        builder.RegisterType<EmphasizeShapeUnitFactory>().SingleInstance();
        builder.RegisterType<EmphasisAnimationUnitFactory>().SingleInstance();
        builder.RegisterType<TriggerNameUnitFactory>().SingleInstance();
    }

    /// <summary>
    /// Wizard rules have no SingleInstance, so each resolve of a rule interface builds fresh rule
    /// objects.
    /// </summary>
    private static void RegisterWizardRules(Autofac.ContainerBuilder builder)
    {
        builder.RegisterType<DialTriggerWizardRule>().AsImplementedInterfaces();
        builder.RegisterType<SliderTriggerWizardRule>().AsImplementedInterfaces();
        builder.RegisterType<VariableChangedWizardRule>().AsImplementedInterfaces();
        builder.RegisterType<CheckConditionDataTypeRuleBase.WizardRule>().AsImplementedInterfaces();
    }

    /// <summary>
    /// Trigger-line presenters are keyed by the trigger's OnStringEvent string, so a key must match
    /// that string exactly; ResolveKeyed throws for an event with no registration here.
    /// </summary>
    private static void RegisterTriggerLines(Autofac.ContainerBuilder builder)
    {
        // ClickTriggerLines is registered twice with a different fixed constructor argument, and
        // the key chooses which one applies; for example "OnNextButtonClick" gets
        // canSourceBeNavigationButtons true, while "OnDoubleClick" gets false. NamedParameter
        // matches by parameter name, so renaming that constructor parameter breaks it.
        builder.RegisterType<ClickTriggerLines>()
            .WithParameter(new NamedParameter("canSourceBeNavigationButtons", true))
            .Keyed<ITriggerLines>("OnClick")
            .Keyed<ITriggerLines>("OnNextButtonClick")
            .Keyed<ITriggerLines>("OnPrevButtonClick");

        builder.RegisterType<ClickTriggerLines>()
            .WithParameter(new NamedParameter("canSourceBeNavigationButtons", false))
            .Keyed<ITriggerLines>("OnDoubleClick")
            .Keyed<ITriggerLines>("OnRightClick")
            .Keyed<ITriggerLines>("OnMouseHover");

        // One presenter type serves all three slide and animation events; the keys only route to
        // it and pass it no extra argument.
        builder.RegisterType<AnimationTriggerLines>()
            .Keyed<ITriggerLines>("OnEntersSlide")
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

        // Start, timeline-event and end triggers share TimelineTriggerLines under three keys.
        builder.RegisterType<TimelineTriggerLines>()
            .Keyed<ITriggerLines>("OnStart")
            .Keyed<ITriggerLines>("OnTimelineEvent")
            .Keyed<ITriggerLines>("OnEnd");

        builder.RegisterType<VariableChangedTriggerLines>().Keyed<ITriggerLines>("OnVariableValueChange");

        // Both marker content events share one presenter type.
        builder.RegisterType<MarkerContentTriggerLines>()
            .Keyed<ITriggerLines>("ContentOpen")
            .Keyed<ITriggerLines>("ContentClosing");
    }

    /// <summary>
    /// The trigger's OnStringEvent picks the keyed registration; the trigger is matched by its
    /// static type ITrigger from the ViewModel namespace, and useGroup by parameter name, alongside
    /// any fixed NamedParameter set on that registration.
    /// </summary>
    private static ITriggerLines ResolveTriggerLines(ITrigger trigger, bool useGroup, Autofac.IComponentContext context)
    {
        return context.ResolveKeyed<ITriggerLines>(trigger.OnStringEvent,
            TypedParameter.From(trigger),
            new NamedParameter("useGroup", useGroup));
    }

    /// <summary>
    /// The three typed parameters are matched by their static types, IObjectGroupKey,
    /// IReadOnlyList&lt;ITriggerGroup&gt; and the ViewModel ISlide, so the ObjectGroup constructor
    /// must take exactly those types to receive them.
    /// </summary>
    private static IObjectGroup ResolveObjectGroup(IObjectGroupKey groupKey, IReadOnlyList<ITriggerGroup> triggerGroups, ISlide slide, Autofac.IComponentContext context)
    {
        return context.Resolve<IObjectGroup>(
            TypedParameter.From(groupKey),
            TypedParameter.From(triggerGroups),
            TypedParameter.From(slide));
    }
}
