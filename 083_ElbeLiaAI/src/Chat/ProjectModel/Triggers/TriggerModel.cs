/*
 * Builds a flat, schema-described snapshot of one trigger from an ITriggerBase and, optionally,
 * the slide it sits on. The trigger-based constructor copies the core fields (id, name, event,
 * action, target, source, timing). It then fills only the groups that match the trigger's event
 * string or action, turning internal guids into unique-key ids through helper classes. Fields for
 * other events or actions stay null. TriggerModelApplicator reads the same properties back when
 * writing a model onto a trigger. The constructor resolves TriggerTargetHelper and
 * ProjectModelHelper from ContainerFactoryBase.Container, so that container must be built before
 * any trigger is converted.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Autofac;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// The empty primary constructor lets callers build instances with object initializers through the
/// init setters, and the trigger-based constructor chains to it with this(). Description and
/// Enabled have no setters, so only the trigger-based constructor can fill them; initializer-built
/// instances leave them null and false.
/// </summary>
internal sealed class TriggerModel()
{
    /// <summary>
    /// Filled from trigger.UniqueKey by the trigger-based constructor.
    /// </summary>
    [System.ComponentModel.Description("The Id of the trigger, if targeting an existing trigger. ALWAYS use a known trigger Id from context or a tool call response if you are changing an existing trigger. Keep this null when creating a new trigger")]
    public string Id { get; init; }

    [System.ComponentModel.Description("The Display Name of the trigger. Only used for executeJavaScript action triggers")]
    public string TriggerName { get; init; }

    /// <summary>
    /// Read-only human-readable description of the trigger.
    /// Filled from <see cref="Zaldaren.Design.Triggers.ITriggerBase.Description"/>. Omitted from schema.
    /// </summary>
    [SchemaIgnore]
    public string Description { get; }

    [System.ComponentModel.Description("The Action when the trigger executes")]
    public Zaldaren.Design.Triggers.Action? Action { get; init; }

    [System.ComponentModel.Description("The event that causes the trigger to execute")]
    public string OnStringEvent { get; init; }

    [System.ComponentModel.Description("The JavaScript code that is execute if the action is executeJavaScript")]
    public string JavaScript { get; init; }

    /// <summary>
    /// Filled by TriggerTargetHelper.GetTargetId, resolved from the container at construction time
    /// rather than read directly from trigger data.
    /// </summary>
    [System.ComponentModel.Description("The Id of the target that the trigger's action applies to, if any. For changeShapeState use a shape id or NextButton, PreviousButton, or SubmitButton. For setFocus use a shape id. For Move use a shape id (the shape that owns the motion path). For jumpToSlide and LightboxSlide use NextSlide, PreviousSlide, or a slide id. For jumpToScene use NextScene, PreviousScene, or a scene id. For printSlide use ThisSlide, CurrentSlide, or a root slide id. For PauseTimeline, ResumeTimeline, and SeekTimeline use the root slide id or a layer id on the current slide.")]
    public string TargetId { get; init; }

    [System.ComponentModel.Description("For Move only: the motion path id from shapes[].animationTargets[] where kind is motionPath (on the target shape). Required when creating a Move trigger.")]
    public string MotionPathId { get; init; }

    /// <summary>
    /// Filled by GetSourceId. Next and previous button triggers get the literal names instead of a
    /// unique key.
    /// </summary>
    [System.ComponentModel.Description("The object whose event fires the trigger. For shape click/hover events, this is a shape id. For OnClick on player navigation, this is 'NextButton' or 'PreviousButton'. For OnEnd object-end triggers, this is a shape id. For OnKeyPress, use the slide/layer id or a shape id that supports key press. For OnIntersect, OnStopIntersect, OnEntersSlide, OnLeavesSlide, OnHover, and OnDrop, this is a shape id. For OnClicksOutSide, OnStart, and OnTimelineEvent, this is the slide or layer id.")]
    public string SourceId { get; init; }

    /// <summary>
    /// Like the other id arrays below, this is filled only when the event string matches and a
    /// slide was passed in. Guids that do not resolve to a key on that slide are dropped, so three
    /// stored guids with one unresolved give a two-element array. With no slide or no guids the
    /// array stays null, not empty.
    /// </summary>
    [System.ComponentModel.Description("For OnClicksOutSide triggers only: shape ids that define the inside region (trigger fires when the user clicks outside all of these shapes).")]
    public string[] ClickOutsideShapeIds { get; init; }

    [System.ComponentModel.Description("For OnIntersect triggers only: shape ids that the source shape intersects with (fires when source intersects any target).")]
    public string[] IntersectObjectIds { get; init; }

    [System.ComponentModel.Description("For OnStopIntersect triggers only: shape ids that the source shape must stop intersecting with (fires when source stops intersecting all targets).")]
    public string[] StopIntersectObjectIds { get; init; }

    [System.ComponentModel.Description("For OnHover triggers only: drop-target shape ids the draggable source is dragged over (fires when source is dragged over any target).")]
    public string[] HoverObjectIds { get; init; }

    [System.ComponentModel.Description("For OnDrop triggers only: drop-target shape ids the draggable source is dropped on.")]
    public string[] DropObjectIds { get; init; }

    /// <summary>
    /// Copied for every trigger, not only OnTimelineEvent, so it can hold a value even when
    /// CuePointId is also set.
    /// </summary>
    [System.ComponentModel.Description("Absolute time in seconds when the timeline reaches the trigger point, if the event is OnTimelineEvent and the trigger is not cue-point-based.")]
    public double? TimeSeconds { get; init; }

    /// <summary>
    /// Set only for OnTimelineEvent with a cue point greater than zero. A stored cue point of 0
    /// leaves this null, which separates time-based triggers from cue-point ones.
    /// </summary>
    [System.ComponentModel.Description("Cue point id when the event is OnTimelineEvent and the trigger fires at a cue point.")]
    public int? CuePointId { get; init; }

    /// <summary>
    /// Exposed only when EditTriggerConventions.RestoreOnMouseLeave.ShouldExpose accepts the event
    /// and action pair; otherwise it stays null even if the trigger data holds a value.
    /// </summary>
    [System.ComponentModel.Description("For OnMouseHover only: when true, undo/reverse the action when the pointer leaves the shape (e.g. hide layer after show-on-hover). Only valid for changeShapeState, showSubSlide, hideSubSlide, playMedia, pauseMedia, stopMedia, PauseTimeline, and ResumeTimeline.")]
    public bool? RestoreOnMouseLeave { get; init; }

    [System.ComponentModel.Description("For LightboxSlide only: when true, show player navigation controls in the lightbox (Storyline 'Use navigation controls' option). Default false.")]
    public bool? LightBoxShowNavigation { get; init; }

    [System.ComponentModel.Description("For SeekTimeline only: seek time configuration.")]
    public SeekTimelineDataModel SeekTimelineData { get; init; }

    [System.ComponentModel.Description("For changeShapeState only: the state name to apply.")]
    public string ShapeStateName { get; init; }

    [System.ComponentModel.Description("For changeShapeState only: Assignment (set to state) or NOTAssignment (toggle state).")]
    public Zaldaren.Enums.StateOperators? SetStateOperator { get; init; }

    [System.ComponentModel.Description("For completeCourse only: true = Completed/Passed, false = Incomplete/Failed.")]
    public bool? PositiveCompletionStatus { get; init; }

    [System.ComponentModel.Description("For OnStateChange only: the state name to test.")]
    public string StateName { get; init; }

    [System.ComponentModel.Description("For OnStateChange only: shape ids watched for state changes.")]
    public string[] StateObjectIds { get; init; }

    [System.ComponentModel.Description("For OnStateChange only: includeAll, includeAnyOf, or includeNoneOf.")]
    public string StateInclude { get; init; }

    [System.ComponentModel.Description("For OnStateChange only: IsAre or IsAreNot.")]
    public string StatesAreNot { get; init; }

    [System.ComponentModel.Description("For OnAnimationComplete only: entrance, exit, or an animation target id.")]
    public string AnimationId { get; init; }

    [System.ComponentModel.Description("For OnVariableValueChange only: variable id to watch.")]
    public string VariableChangeId { get; init; }

    [System.ComponentModel.Description("For adjustVar only: operator and value configuration.")]
    public AdjustVariableDataModel AdjustVariableData { get; init; }

    /// <summary>
    /// Holds the System.Windows.Forms.Keys value cast to int, so Keys.Enter is stored as 13.
    /// Keys.None, the default, leaves this null.
    /// </summary>
    [System.ComponentModel.Description("For OnKeyPress only: Windows Forms Keys value as integer.")]
    public int? KeyPressData { get; init; }

    [System.ComponentModel.Description("For jumpToFileUrl only: http(s) URL or file path to open.")]
    public string Open { get; init; }

    [System.ComponentModel.Description("For sendEmail only: recipient email address.")]
    public string Email { get; init; }

    [System.ComponentModel.Description("For sendXApiStatement only: xAPI verb.")]
    public Zaldaren.Enums.XApiVerb? XApiVerb { get; init; }

    [System.ComponentModel.Description("For sendXApiStatement only: Slide, Object, or Custom target type.")]
    public Zaldaren.Enums.XApiTargetType? XApiTargetType { get; init; }

    [System.ComponentModel.Description("For sendXApiStatement only: slide id or shape id for the statement target.")]
    public string XApiStatementTargetId { get; init; }

    [System.ComponentModel.Description("For sendXApiStatement only: custom activity id/URI when xApiTargetType is Custom.")]
    public string XApiCustomTarget { get; init; }

    [System.ComponentModel.Description("For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.")]
    public bool? PromptForUserName { get; init; }

    [System.ComponentModel.Description("For ReviewQuizSL only: when true, show correct and incorrect responses during review.")]
    public bool? ShowCorrectIncorrectInReview { get; init; }

    [System.ComponentModel.Description("For ReviewQuizSL only: when true, review incorrect questions only.")]
    public bool? ReviewIncorrectQuestionsOnly { get; init; }

    [System.ComponentModel.Description("For ResetQuizSL only: when true, reset incorrect questions only.")]
    public bool? ResetIncorrectQuestionsOnly { get; init; }

    /// <summary>
    /// Getter-only and hidden from the schema, so only the trigger-based constructor sets it and a
    /// model built from input always reads false.
    /// </summary>
    [System.ComponentModel.Description("Whether the trigger is enabled. Disabled triggers don't publish or execute")]
    [SchemaIgnore]
    public bool Enabled { get; }

    /// <summary>
    /// Null rather than an empty array when the trigger has no conditions.
    /// </summary>
    [System.ComponentModel.Description("The conditions that must be met for the trigger to execute, if any")]
    public TriggerConditionModel[] Conditions { get; init; }

    [System.ComponentModel.Description("The else action that runs when conditions are not met, if any. Action fields only (no onStringEvent, sourceId, or conditions).")]
    public ElseActionUpdateModel ElseAction { get; init; }

    internal TriggerConditionUpdateModel[] ConditionUpdates { get; init; }

    internal ElseActionUpdateModel ElseActionUpdate { get; init; }

    [System.ComponentModel.Description("Additional data for Emphasize action triggers")]
    public EmphasisAnimationDataModel EmphasisAnimationData { get; init; }

    /// <summary>
    /// Fills the model in a fixed order: core fields, then the event-specific id arrays,
    /// conditions, else action, action-specific data, and finally the quiz flags. slideBase is
    /// needed to turn shape guids into ids; without it, every guid-based id array stays null.
    /// </summary>
    public TriggerModel(ITriggerBase trigger, ISlideBase slideBase = null) : this()
    {
        // Variables come from the slide's project first and fall back to the trigger's own
        // project. They are used later by the condition models, the variable-change id lookup and
        // the adjustVar data.
        var variables = slideBase?.Project?.Variables ?? trigger.ITrigger?.Project?.Variables;
        Id = trigger.UniqueKey;
        TriggerName = trigger.Data.TriggerName;
        Description = trigger.Description;
        Action = trigger.Data.Action;
        OnStringEvent = trigger.Data.OnStringEvent;
        // Empty scripts become null, so an empty script and a missing one look the same to readers
        // of the model.
        JavaScript = string.IsNullOrEmpty(trigger.Data.JavaScript) ? null : trigger.Data.JavaScript;
        TargetId = ContainerFactoryBase.Container.Resolve<TriggerTargetHelper>().GetTargetId(trigger);
        SourceId = GetSourceId(trigger);
        TimeSeconds = trigger.Data.TimeSeconds;

        // Both the event name and a positive cue point are required; see CuePointId.
        if (trigger.Data.OnStringEvent == "OnTimelineEvent" && trigger.Data.CuePoint > 0)
        {
            CuePointId = trigger.Data.CuePoint;
        }
        Enabled = trigger.Data.Enabled;

        // Each of these event blocks maps stored guids to shape unique keys on the given slide and
        // filters out unresolved ones, as described on ClickOutsideShapeIds.
        if (trigger.Data.OnStringEvent == "OnClicksOutSide")
        {
            var outsideGuids = trigger.Data.ClickOutSideObjectGuids;
            if (outsideGuids != null && outsideGuids.Count > 0 && slideBase != null)
            {
                ClickOutsideShapeIds = outsideGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnIntersect")
        {
            var intersectGuids = trigger.Data.IntersectObjectGuids;
            if (intersectGuids != null && intersectGuids.Count > 0 && slideBase != null)
            {
                IntersectObjectIds = intersectGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnStopIntersect")
        {
            var stopIntersectGuids = trigger.Data.StopIntersectObjectGuids;
            if (stopIntersectGuids != null && stopIntersectGuids.Count > 0 && slideBase != null)
            {
                StopIntersectObjectIds = stopIntersectGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnHover")
        {
            var hoverGuids = trigger.Data.HoverObjectGuids;
            if (hoverGuids != null && hoverGuids.Count > 0 && slideBase != null)
            {
                HoverObjectIds = hoverGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnDrop")
        {
            var dropGuids = trigger.Data.DropObjectGuids;
            if (dropGuids != null && dropGuids.Count > 0 && slideBase != null)
            {
                DropObjectIds = dropGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        // Checking Any first keeps Conditions null instead of assigning an empty array.
        if (trigger.Conditions.Any())
        {
            Conditions = trigger.Conditions
                .Select(condition => new TriggerConditionModel(condition, variables))
                .ToArray();
        }

        if (trigger.Data.ElseTrigger != null)
        {
            // The slide is passed on so the else action can resolve slide-relative ids the same
            // way as the main trigger.
            ElseAction = ElseActionUpdateModel.FromTrigger(trigger.Data.ElseTrigger, slideBase);
        }

        if (trigger.Data.EmphasisAnimationData != null)
        {
            EmphasisAnimationData = new EmphasisAnimationDataModel(trigger.Data.EmphasisAnimationData);
        }

        // Each convention class decides from the event and/or action whether its flag belongs in
        // the model.
        if (ElbeLia.AI.Chat.Tools.Triggers.EditTriggerConventions.RestoreOnMouseLeave.ShouldExpose(trigger.Data.OnStringEvent, trigger.Data.Action))
        {
            RestoreOnMouseLeave = trigger.Data.RestoreOnMouseLeave;
        }

        if (ElbeLia.AI.Chat.Tools.Triggers.EditTriggerConventions.LightBoxShowNavigation.ShouldExpose(trigger.Data.Action))
        {
            LightBoxShowNavigation = trigger.Data.LightBoxShowNavigation;
        }

        // Built only for SeekTimeline, from whatever SeekTimelineData the trigger holds.
        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.SeekTimeline)
        {
            SeekTimelineData = new SeekTimelineDataModel(trigger.Data.SeekTimelineData);
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.changeShapeState)
        {
            // An empty state name becomes null, as with JavaScript.
            ShapeStateName = string.IsNullOrEmpty(trigger.Data.SetShapeStateName)
                ? null
                : trigger.Data.SetShapeStateName;
            SetStateOperator = trigger.Data.SetStateOperator;
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.Move)
        {
            // Converts the stored motion path guid into the id form used by MotionPathId.
            MotionPathId = MoveTriggerHelper.GetMotionPathId(trigger.Data.MotionPathGuid);
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.CompleteCourse)
        {
            PositiveCompletionStatus = trigger.Data.PositiveCompletionStatus;
        }

        // StateInclude and StatesAreNot are turned into the string forms listed in their
        // descriptions by StateChangeTriggerHelper. StateName is normalized from empty to null.
        if (trigger.Data.OnStringEvent == "OnStateChange")
        {
            StateName = string.IsNullOrEmpty(trigger.Data.StateName) ? null : trigger.Data.StateName;

            var stateObjectGuids = trigger.Data.StatesObjectsGuids;
            if (stateObjectGuids != null && stateObjectGuids.Count > 0 && slideBase != null)
            {
                StateObjectIds = stateObjectGuids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }

            StateInclude = StateChangeTriggerHelper.FormatStateInclude(trigger.Data.StateInclude);
            StatesAreNot = StateChangeTriggerHelper.FormatStatesAreNot(trigger.Data.StatesAreNot);
        }

        // An empty animation guid leaves AnimationId null instead of looking up an id for
        // Guid.Empty.
        if (trigger.Data.OnStringEvent == "OnAnimationComplete" &&
            trigger.Data.AnimationGuid != Guid.Empty)
        {
            AnimationId = AnimationCompleteTriggerHelper.GetAnimationId(trigger.Data.AnimationGuid);
        }

        // The variable id is resolved against the variables found at the start of the constructor.
        if (trigger.Data.OnStringEvent == "OnVariableValueChange" &&
            trigger.Data.VariableChangeGuid != Guid.Empty)
        {
            VariableChangeId = VariableContextIdHelper.GetContextId(trigger.Data.VariableChangeGuid, variables);
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.adjustVar)
        {
            AdjustVariableData = new AdjustVariableDataModel(trigger.Data, variables);
        }

        if (trigger.Data.OnStringEvent == "OnKeyPress" && trigger.Data.OnKeyPressData != default(Keys))
        {
            KeyPressData = (int)trigger.Data.OnKeyPressData;
        }

        // Open and Email are copied only when the action matches and the stored text is non-empty,
        // so empty strings never reach the model.
        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToFileUrl && !string.IsNullOrEmpty(trigger.Data.Open))
        {
            Open = trigger.Data.Open;
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.sendEmail && !string.IsNullOrEmpty(trigger.Data.Email))
        {
            Email = trigger.Data.Email;
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.SendXApiStatement)
        {
            // The as-cast gives null for other data types, and the pattern check then also skips
            // non-Basic statement types. In those cases every xAPI field stays null.
            var xApiData = trigger.Data.XApiStatementData as XApiStatementData;
            if (xApiData is { StatementType: Zaldaren.Enums.XApiStatementType.Basic })
            {
                XApiVerb = xApiData.Verb;
                XApiTargetType = xApiData.TargetType;

                // Slide targets are matched by guid among the project's slide bases, object
                // targets among all project shapes. An unmatched guid yields a null target id. A
                // trigger with no project yields null in the Object case through the
                // null-conditional chain.
                switch (xApiData.TargetType)
                {
                    case Zaldaren.Enums.XApiTargetType.Slide:
                        XApiStatementTargetId = ProjectModelHelper.EnumerateSlideBases(trigger.ITrigger?.Project, false)
                            .FirstOrDefault(slide => slide.Guid == xApiData.TargetGuid)?.UniqueKey;
                        break;
                    case Zaldaren.Enums.XApiTargetType.Object:
                        XApiStatementTargetId = trigger.ITrigger?.Project?.GetAllShapes()
                            .FirstOrDefault(shape => shape.Guid == xApiData.TargetGuid)?.UniqueKey;
                        break;
                    case Zaldaren.Enums.XApiTargetType.Custom:
                        XApiCustomTarget = string.IsNullOrEmpty(xApiData.CustomTarget)
                            ? null
                            : xApiData.CustomTarget;
                        break;
                }
            }
        }

        // The quiz flags are read for every trigger regardless of action; the QuizTriggerHelper
        // getters decide what value, if any, each action gets.
        var projectModelHelper = ContainerFactoryBase.Container.Resolve<ProjectModelHelper>();
        PromptForUserName = QuizTriggerHelper.GetPromptForUserName(trigger);
        ShowCorrectIncorrectInReview = QuizTriggerHelper.GetShowCorrectIncorrectInReview(trigger, projectModelHelper);
        ReviewIncorrectQuestionsOnly = QuizTriggerHelper.GetReviewIncorrectQuestionsOnly(trigger, projectModelHelper);
        ResetIncorrectQuestionsOnly = QuizTriggerHelper.GetResetIncorrectQuestionsOnly(trigger, projectModelHelper);
    }

    /// <summary>
    /// Checks the next-button rule before the previous-button rule and returns the matching
    /// literal. Otherwise it returns the unique key of trigger.ITrigger when that object is an
    /// ICollectionItem, and null when it is not.
    /// </summary>
    internal static string GetSourceId(ITriggerBase trigger)
    {
        if (NavigationTriggerRules.IsNextButtonTrigger(trigger.Data))
            return "NextButton";

        if (NavigationTriggerRules.IsPreviousButtonTrigger(trigger.Data))
            return "PreviousButton";

        return (trigger.ITrigger as ICollectionItem)?.UniqueKey;
    }
}
