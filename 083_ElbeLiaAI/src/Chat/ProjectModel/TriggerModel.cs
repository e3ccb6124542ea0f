using ElbeLia.AI.Chat.Tools.Triggers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools;
using TriggerAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Model of trigger for storyline.
/// </summary>
internal sealed class TriggerModel
{
    /// <summary>
    /// The Id of the trigger, if targeting an existing trigger.
    /// ALWAYS use a known trigger Id from context or a tool call response if you are changing an existing trigger.
    /// Keep this null when creating a new trigger
    /// </summary>
    [Description("The Id of the trigger, if targeting an existing trigger. ALWAYS use a known trigger Id from context or a tool call response if you are changing an existing trigger. Keep this null when creating a new trigger")]
    public string? Id { get; init; }

    /// <summary>
    /// Display Name of the trigger
    /// </summary>
    [Description("The Display Name of the trigger. Only used for executeJavaScript action triggers")]
    public string? TriggerName { get; init; }
    
    /// <summary>
    /// Filled only from an existing trigger, and left out of the schema given to the assistant.
    /// </summary>
    [SchemaIgnore]
    public string? Description { get; }
    [Description("The Action when the trigger executes")]
    public TriggerAction? Action { get; init; }
    [Description("The event that causes the trigger to execute")]
    public string? OnStringEvent { get; init; }
    [Description("The JavaScript code that is execute if the action is executeJavaScript")]
    public string? JavaScript { get; init; }

    /// <summary>
    /// The Id of the target that the trigger's action applies to, if any:
    /// - For `changeShapeState` triggers use the Ids of existing shapes, and NextButton, PreviousButton, or SubmitButton to toggle states of navigation buttons.
    /// - For `setFocus` triggers use the Ids of existing shapes so screen readers focus on the selected shape.
    /// - For `jumpToSlide` and `LightboxSlide` use NextSlide, PreviousSlide, or an existing slide's Id
    /// - For `jumpToScene` use NextScene, PreviousScene, or an existing scene's Id
    /// - For `printSlide` use ThisSlide or CurrentSlide to print that respective slide, or a root slide Id to print a specific slide.
    /// - For `PauseTimeline`, `ResumeTimeline`, and `SeekTimeline` use the Id of the current root slide, or an existing layer's Id on the current slide.
    /// </summary>
    [Description("The Id of the target that the trigger's action applies to, if any. For changeShapeState use a shape id or NextButton, PreviousButton, or SubmitButton. For setFocus use a shape id. For jumpToSlide and LightboxSlide use NextSlide, PreviousSlide, or a slide id. For jumpToScene use NextScene, PreviousScene, or a scene id. For printSlide use ThisSlide, CurrentSlide, or a root slide id. For PauseTimeline, ResumeTimeline, and SeekTimeline use the root slide id or a layer id on the current slide.")]
    public string? TargetId { get; init; }

    /// <summary>
    /// The object whose event fires the trigger.
    /// For shape click/hover events, this is a shape id. For OnClick on player navigation, this is 'NextButton' or 'PreviousButton'. For OnEnd object-end triggers, this is a shape id.
    /// For OnKeyPress, use the slide/layer id or a shape id that supports key press.
    /// For OnIntersect, OnStopIntersect, OnEntersSlide, OnLeavesSlide, OnHover, and OnDrop, this is a shape id.
    /// For OnClicksOutSide, OnStart, and OnTimelineEvent, this is the slide or layer id.
    /// </summary>
    [Description("The object whose event fires the trigger. For shape click/hover events, this is a shape id. For OnClick on player navigation, this is 'NextButton' or 'PreviousButton'. For OnEnd object-end triggers, this is a shape id. For OnKeyPress, use the slide/layer id or a shape id that supports key press. For OnIntersect, OnStopIntersect, OnEntersSlide, OnLeavesSlide, OnHover, and OnDrop, this is a shape id. For OnClicksOutSide, OnStart, and OnTimelineEvent, this is the slide or layer id.")]
    public string? SourceId { get; init; }

    /// <summary>
    /// Shape ids that define the inside region for <c>OnClicksOutSide</c> triggers only.
    /// </summary>
    [Description("For OnClicksOutSide triggers only: shape ids that define the inside region (trigger fires when the user clicks outside all of these shapes).")]
    public string[]? ClickOutsideShapeIds { get; init; }

    /// <summary>
    /// Shape ids that the source shape intersects with for <c>OnIntersect</c> triggers only.
    /// </summary>
    [Description("For OnIntersect triggers only: shape ids that the source shape intersects with (fires when source intersects any target).")]
    public string[]? IntersectObjectIds { get; init; }

    /// <summary>
    /// Shape ids that the source shape must stop intersecting with for <c>OnStopIntersect</c> triggers only.
    /// </summary>
    [Description("For OnStopIntersect triggers only: shape ids that the source shape must stop intersecting with (fires when source stops intersecting all targets).")]
    public string[]? StopIntersectObjectIds { get; init; }

    /// <summary>
    /// Drop-target shape ids the draggable source is hovered over for <c>OnHover</c> triggers only.
    /// </summary>
    [Description("For OnHover triggers only: drop-target shape ids the draggable source is dragged over (fires when source is dragged over any target).")]
    public string[]? HoverObjectIds { get; init; }

    /// <summary>
    /// Drop-target shape ids the draggable source is dropped on for <c>OnDrop</c> triggers only.
    /// </summary>
    [Description("For OnDrop triggers only: drop-target shape ids the draggable source is dropped on.")]
    public string[]? DropObjectIds { get; init; }

    /// <summary>
    /// For timeline event triggers: absolute time in seconds when the event fires.
    /// </summary>
    [Description("Absolute time in seconds when the timeline reaches the trigger point, if the event is OnTimelineEvent and the trigger is not cue-point-based.")]
    public double? TimeSeconds { get; init; }
    /// <summary>
    /// For timeline event triggers: cue point id when the event is triggered at a cue point.
    /// </summary>
    [Description("Cue point id when the event is OnTimelineEvent and the trigger fires at a cue point.")]
    public int? CuePointId { get; init; }

    /// <summary>
    /// For OnMouseHover triggers only. When true, undo/reverse the action when the pointer leaves the shape
    /// (e.g. hide a layer after show-on-hover). Only valid for changeShapeState, showSubSlide, hideSubSlide,
    /// playMedia, pauseMedia, stopMedia, PauseTimeline, and ResumeTimeline actions.
    /// </summary>
    [Description("For OnMouseHover only: when true, undo/reverse the action when the pointer leaves the shape (e.g. hide layer after show-on-hover). Only valid for changeShapeState, showSubSlide, hideSubSlide, playMedia, pauseMedia, stopMedia, PauseTimeline, and ResumeTimeline.")]
    public bool? RestoreOnMouseLeave { get; init; }

    /// <summary>
    /// For LightboxSlide only. When true, show player navigation controls in the lightbox (Storyline
    /// "Use navigation controls" option). Defaults to false (hidden). Ignored for other actions.
    /// </summary>
    [Description("For LightboxSlide only: when true, show player navigation controls in the lightbox (Storyline 'Use navigation controls' option). Default false.")]
    public bool? LightBoxShowNavigation { get; init; }

    /// <summary>
    /// For SeekTimeline only. Defines the time to seek to.
    /// </summary>
    [Description("For SeekTimeline only: seek time configuration.")]
    public SeekTimelineDataModel? SeekTimelineData { get; init; }

    /// <summary>
    /// For changeShapeState only. Name of the state to apply.
    /// </summary>
    [Description("For changeShapeState only: the state name to apply.")]
    public string? ShapeStateName { get; init; }

    /// <summary>
    /// For changeShapeState only. Assignment sets the shape to the named state; NOTAssignment toggles between two states.
    /// </summary>
    [Description("For changeShapeState only: Assignment (set to state) or NOTAssignment (toggle state).")]
    public StateOperators? SetStateOperator { get; init; }

    /// <summary>
    /// For completeCourse only. True = Completed/Passed, false = Incomplete/Failed.
    /// </summary>
    [Description("For completeCourse only: true = Completed/Passed, false = Incomplete/Failed.")]
    public bool? PositiveCompletionStatus { get; init; }

    /// <summary>
    /// For OnStateChange only. The state name to test when the watched objects change state.
    /// </summary>
    [Description("For OnStateChange only: the state name to test.")]
    public string? StateName { get; init; }

    /// <summary>
    /// For OnStateChange only. Shape ids watched for state changes.
    /// </summary>
    [Description("For OnStateChange only: shape ids watched for state changes.")]
    public string[]? StateObjectIds { get; init; }

    /// <summary>
    /// For OnStateChange only. How watched objects are combined.
    /// </summary>
    [Description("For OnStateChange only: includeAll, includeAnyOf, or includeNoneOf.")]
    public string? StateInclude { get; init; }

    /// <summary>
    /// For OnStateChange only. Whether the state test succeeds when watched objects are or are not in the state.
    /// </summary>
    [Description("For OnStateChange only: IsAre or IsAreNot.")]
    public string? StatesAreNot { get; init; }

    /// <summary>
    /// For OnAnimationComplete only. The animation whose completion fires the trigger.
    /// </summary>
    [Description("For OnAnimationComplete only: entrance, exit, or an animation target id.")]
    public string? AnimationId { get; init; }

    /// <summary>
    /// For OnVariableValueChange only. The variable whose value change fires the trigger.
    /// </summary>
    [Description("For OnVariableValueChange only: variable id to watch.")]
    public string? VariableChangeId { get; init; }

    /// <summary>
    /// For adjustVar only. Operator and value applied to the target variable.
    /// </summary>
    [Description("For adjustVar only: operator and value configuration.")]
    public AdjustVariableDataModel? AdjustVariableData { get; init; }

    /// <summary>
    /// For OnKeyPress only. The key press (Windows Forms Keys value) that fires the trigger.
    /// </summary>
    [Description("For OnKeyPress only: Windows Forms Keys value as integer.")]
    public int? KeyPressData { get; init; }

    /// <summary>
    /// For jumpToFileUrl only. The URL or file path to open.
    /// </summary>
    [Description("For jumpToFileUrl only: http(s) URL or file path to open.")]
    public string? Open { get; init; }

    /// <summary>
    /// For sendEmail only. Recipient address.
    /// </summary>
    [Description("For sendEmail only: recipient email address.")]
    public string? Email { get; init; }

    /// <summary>
    /// For sendXApiStatement only. The xAPI verb.
    /// </summary>
    [Description("For sendXApiStatement only: xAPI verb.")]
    public XApiVerb? XApiVerb { get; init; }

    /// <summary>
    /// For sendXApiStatement only. What the statement targets.
    /// </summary>
    [Description("For sendXApiStatement only: Slide, Object, or Custom target type.")]
    public XApiTargetType? XApiTargetType { get; init; }

    /// <summary>
    /// For sendXApiStatement only. Slide id or shape id for the statement target.
    /// </summary>
    [Description("For sendXApiStatement only: slide id or shape id for the statement target.")]
    public string? XApiStatementTargetId { get; init; }

    /// <summary>
    /// For sendXApiStatement only. Custom activity id/URI when XApiTargetType is Custom.
    /// </summary>
    [Description("For sendXApiStatement only: custom activity id/URI when xApiTargetType is Custom.")]
    public string? XApiCustomTarget { get; init; }

    /// <summary>
    /// Read-only and left out of the schema, so the assistant can see this state but cannot set it
    /// through this model.
    /// </summary>
    [SchemaIgnore]
    [Description("Whether the trigger is enabled. Disabled triggers don't publish or execute")]
    public bool Enabled { get; }
    
    [Description("The conditions that must be met for the trigger to execute, if any")]
    public TriggerConditionModel[]? Conditions { get; init; }
    
    /// <summary>
    /// Not public, so it sits outside the public members that describe the trigger.
    /// </summary>
    internal TriggerConditionUpdateModel[]? ConditionUpdates { get; init; }
    
    [Description("Additional data for Emphasize action triggers")]
    public EmphasisAnimationDataModel? EmphasisAnimationData { get; init; }
    
    /// <summary>
    /// For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.
    /// </summary>
    [Description("For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.")]
    public bool? PromptForUserName { get; init; }

    /// <summary>
    /// For ReviewQuizSL only: when true, show correct and incorrect responses during review.
    /// </summary>
    [Description("For ReviewQuizSL only: when true, show correct and incorrect responses during review.")]
    public bool? ShowCorrectIncorrectInReview { get; init; }

    /// <summary>
    /// For ReviewQuizSL only: when true, review incorrect questions only.
    /// </summary>
    [Description("For ReviewQuizSL only: when true, review incorrect questions only.")]
    public bool? ReviewIncorrectQuestionsOnly { get; init; }

    /// <summary>
    /// For ResetQuizSL only: when true, reset incorrect questions only.
    /// </summary>
    [Description("For ResetQuizSL only: when true, reset incorrect questions only.")]
    public bool? ResetIncorrectQuestionsOnly { get; init; }
    
    /// <summary>
    /// Initialize.
    /// </summary>
    public TriggerModel()
    {
    }

    /// <summary>
    /// Initialize.
    /// </summary>
    /// <param name="slideBase">Slide context to resolve shape ids.</param>
    /// <param name="trigger">Trigger model.</param>
    public TriggerModel(ITriggerBase trigger, ISlideBase? slideBase = null)
    {
        // Use  slideBase variables as it will include lesson and slide scope variables,
        // where variableBase.Project.Variables will only include global scope variables.
        var variables = slideBase?.Project?.Variables ?? trigger.ITrigger?.Project?.Variables;

        Id = trigger.UniqueKey;
        TriggerName = trigger.Data.TriggerName;
        // Description and Enabled have getters only, so this constructor is the only place they
        // are set. Both carry SchemaIgnore, so they are not part of the schema given to the
        // assistant.
        Description = trigger.Description;
        Action = trigger.Data.Action;
        OnStringEvent = trigger.Data.OnStringEvent;
        // An empty script is stored as null so that triggers without JavaScript leave out the
        // field.
        JavaScript = string.IsNullOrEmpty(trigger.Data.JavaScript) ?  null : trigger.Data.JavaScript;
        // The target id is worked out by TriggerTargetHelper, resolved from the application
        // container, and not read straight from trigger data.
        TargetId = ContainerFactoryBase.Container.Resolve<TriggerTargetHelper>().GetTargetId(trigger);
        SourceId = GetSourceId(trigger);
        TimeSeconds = trigger.Data.TimeSeconds;
        // Cue-point triggers also carry a time, but CuePointId is only set when the event is
        // OnTimelineEvent and the cue point is positive. A cue point of 0 or less leaves it null,
        // so the model reads as a time-based timeline trigger and TimeSeconds is the value that
        // counts.
        if (trigger.Data.OnStringEvent == "OnTimelineEvent" && trigger.Data.CuePoint > 0)
        {
            CuePointId = trigger.Data.CuePoint;
        }
        Enabled = trigger.Data.Enabled;

        // Each shape-list block below turns stored object guids into shape unique keys on the
        // given slide. The list is built only when the event matches, at least one guid exists and
        // slideBase is supplied. Guids that resolve to no key on the slide are dropped. So three
        // guids where one shape was deleted yield a two-item array, and without a slideBase the
        // property stays null.
        if (trigger.Data.OnStringEvent == "OnClicksOutSide")
        {
            var guids = trigger.Data.ClickOutSideObjectGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                ClickOutsideShapeIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnIntersect")
        {
            var guids = trigger.Data.IntersectObjectGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                IntersectObjectIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnStopIntersect")
        {
            var guids = trigger.Data.StopIntersectObjectGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                StopIntersectObjectIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnHover")
        {
            var guids = trigger.Data.HoverObjectGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                HoverObjectIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        if (trigger.Data.OnStringEvent == "OnDrop")
        {
            var guids = trigger.Data.DropObjectGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                DropObjectIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
        }

        // Conditions stays null rather than an empty array when the trigger has none, so the
        // serialized model leaves out the field entirely. Every condition is converted with the
        // same variables collection chosen at the top.
        if (trigger.Conditions.Any())
        {
            Conditions = trigger.Conditions
                .Select(condition => new TriggerConditionModel(condition, variables))
                .ToArray();
        }

        if (trigger.Data.EmphasisAnimationData != null)
        {
            EmphasisAnimationData = new EmphasisAnimationDataModel(trigger.Data.EmphasisAnimationData);
        }

        // RestoreOnMouseLeave is exposed only for the event and action pairs
        // EditTriggerConventions allows. Otherwise it stays null, so a stored value on an
        // unsupported trigger is never shown to the assistant.
        if (EditTriggerConventions.RestoreOnMouseLeave.ShouldExpose(trigger.Data.OnStringEvent, trigger.Data.Action))
        {
            RestoreOnMouseLeave = trigger.Data.RestoreOnMouseLeave;
        }

        // Exposure of LightBoxShowNavigation depends on the action alone, through
        // EditTriggerConventions.
        if (EditTriggerConventions.LightBoxShowNavigation.ShouldExpose(trigger.Data.Action))
        {
            LightBoxShowNavigation = trigger.Data.LightBoxShowNavigation;
        }

        // SeekTimelineData is built for every SeekTimeLine trigger, even when the stored seek data
        // is missing. What happens then is decided by SeekTimelineDataModel.
        if (trigger.Data.Action == TriggerAction.SeekTimeline)
        {
            SeekTimelineData = new SeekTimelineDataModel(trigger.Data.SeekTimelineData);
        }

        // An empty stored state name becomes null, so the model never carries an empty
        // ShapeStateName. The operator is copied as it is for any changeShapeState trigger.
        if (trigger.Data.Action == TriggerAction.changeShapeState)
        {
            ShapeStateName = string.IsNullOrEmpty(trigger.Data.SetShapeStateName)
                ? null
                : trigger.Data.SetShapeStateName;
            SetStateOperator = trigger.Data.SetStateOperator;
        }

        if (trigger.Data.Action == TriggerAction.CompleteCourse)
        {
            PositiveCompletionStatus = trigger.Data.PositiveCompletionStatus;
        }

        // For OnStateChange the state name, the watched shapes and the two combiner settings are
        // read together. The include and is/is-not values go through StateChangeTriggerHelper to
        // produce the text form described on StateInclude and StatesAreNot.
        if (trigger.Data.OnStringEvent == "OnStateChange")
        {
            StateName = string.IsNullOrEmpty(trigger.Data.StateName) ? null : trigger.Data.StateName;
            var guids = trigger.Data.StatesObjectsGuids;
            if (guids is { Count: > 0 } && slideBase != null)
            {
                StateObjectIds = guids
                    .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                    .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                    .ToArray();
            }
            StateInclude = StateChangeTriggerHelper.FormatStateInclude(trigger.Data.StateInclude);
            StatesAreNot = StateChangeTriggerHelper.FormatStatesAreNot(trigger.Data.StatesAreNot);
        }

        // An empty guid means no animation was chosen, so AnimationId stays null instead of
        // mapping an empty guid.
        if (trigger.Data.OnStringEvent == "OnAnimationComplete" && trigger.Data.AnimationGuid != Guid.Empty)
        {
            AnimationId = AnimationCompleteTriggerHelper.GetAnimationId(trigger.Data.AnimationGuid);
        }

        // The variable guid is mapped to a context id using the same variables collection as the
        // conditions, so slide and scene scoped variables resolve here as well.
        if (trigger.Data.OnStringEvent == "OnVariableValueChange" && trigger.Data.VariableChangeGuid != Guid.Empty)
        {
            VariableChangeId = VariableContextIdHelper.GetContextId(trigger.Data.VariableChangeGuid, variables);
        }

        if (trigger.Data.Action == TriggerAction.adjustVar)
        {
            AdjustVariableData = new AdjustVariableDataModel(trigger.Data, variables);
        }

        // Keys.None means no key is set, so it is left out rather than sent as 0. Any other value
        // is exposed as its integer Keys value, which is the form the KeyPressData description
        // asks for.
        if (trigger.Data.OnStringEvent == "OnKeyPress" && trigger.Data.OnKeyPressData != Keys.None)
        {
            KeyPressData = (int)trigger.Data.OnKeyPressData;
        }

        // The open target and the email address are copied only when they are non-empty for their
        // matching action. An empty string never reaches the model.
        if (trigger.Data.Action == TriggerAction.jumpToFileUrl && !string.IsNullOrEmpty(trigger.Data.Open))
        {
            Open = trigger.Data.Open;
        }

        if (trigger.Data.Action == TriggerAction.sendEmail && !string.IsNullOrEmpty(trigger.Data.Email))
        {
            Email = trigger.Data.Email;
        }

        // The xAPI fields are filled only when the statement data is an XApiStatementData whose
        // StatementType is Basic. Other statement types leave all four xAPI properties
        // null even when the action is sendXAPIStatement.
        if (trigger.Data.Action == TriggerAction.SendXApiStatement
            && trigger.Data.XApiStatementData is XApiStatementData { StatementType: XApiStatementType.Basic } xApiData)
        {
            XApiVerb = xApiData.Verb;
            XApiTargetType = xApiData.TargetType;
            // Only the target that fits TargetType is filled. Slide and Object set
            // XApiStatementTargetId, Custom sets XApiCustomTarget, and any other target type
            // leaves both null while still keeping the verb and the type.
            switch (xApiData.TargetType)
            {
                case Zaldaren.Enums.XApiTargetType.Slide:
                    // Slide targets are found by scanning every slide of every scene in the
                    // project. The first slide whose Guid matches wins, and XApiStatementTargetId
                    // stays null when there is no project or no match.
                    XApiStatementTargetId = trigger.ITrigger?.Project?.GetAllScenes()
                        .SelectMany(scene => scene.Slides)
                        .FirstOrDefault(slide => slide.Guid == xApiData.TargetGuid)?.UniqueKey;
                    break;
                case Zaldaren.Enums.XApiTargetType.Object:
                    XApiStatementTargetId = trigger.ITrigger?.Project?.GetAllShapes()
                        .FirstOrDefault(shape => shape.Guid == xApiData.TargetGuid)?.UniqueKey;
                    break;
                case Zaldaren.Enums.XApiTargetType.Custom:
                    XApiCustomTarget = string.IsNullOrEmpty(xApiData.CustomTarget) ? null : xApiData.CustomTarget;
                    break;
            }
        }

        // The helper is resolved once here and shared by the three quiz lookups below. Each quiz
        // value comes from QuizTriggerHelper and is assigned for every trigger, whatever its
        // action, unlike the action-gated blocks above.
        var projectModelHelper = ContainerFactoryBase.Container.Resolve<ProjectModelHelper>();

        PromptForUserName = QuizTriggerHelper.GetPromptForUserName(trigger);
        ShowCorrectIncorrectInReview = QuizTriggerHelper.GetShowCorrectIncorrectInReview(trigger, projectModelHelper);
        ReviewIncorrectQuestionsOnly = QuizTriggerHelper.GetReviewIncorrectQuestionsOnly(trigger, projectModelHelper);
        ResetIncorrectQuestionsOnly = QuizTriggerHelper.GetResetIncorrectQuestionsOnly(trigger, projectModelHelper);
    }

    /// <summary>
    /// Navigation button rules are checked before the trigger's owner. This way a Next or Previous
    /// player button trigger reports the fixed names NextButton or PreviousButton and not the key
    /// of the collection item that holds it. The result is null when the owner is not an
    /// ICollectionItem.
    /// </summary>
    internal static string? GetSourceId(ITriggerBase trigger)
    {
        if (NavigationTriggerRules.IsNextButtonTrigger(trigger.Data))
        {
            return "NextButton";
        }

        if (NavigationTriggerRules.IsPreviousButtonTrigger(trigger.Data))
        {
            return "PreviousButton";
        }

        return trigger.ITrigger is ICollectionItem collectionItem
            ? collectionItem.UniqueKey
            : null;
    }
}
