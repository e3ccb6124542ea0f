/*
 * Holds one trigger create, update or delete request in which every field is optional and null
 * means "not given". MergeWith folds a later partial request over an earlier one, field by field.
 * HasApplicableChanges decides whether the merged request does anything. TryValidateForCreate or
 * TryValidateForModify then checks it: action scope first, then conditions, then required fields,
 * then event details. ToTriggerModel copies the fields into the project-model trigger. Each
 * property carries a Description text for the tool schema, and the class names a schema customizer
 * type for that schema.
 */
using ElbeLia.AI.Chat.Tools.Triggers;
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;

namespace ElbeLia.AI.Chat.Tools.Args;

/// <summary>
/// Properties are init-only, so an instance is never changed after construction. MergeWith builds a
/// new instance instead of editing either input, and returns the earlier instance itself when there
/// is nothing to merge.
/// </summary>
[SchemaCustomizer(typeof(TriggerUpdateModelSchemaCustomizer))]
internal sealed class TriggerUpdateModel
{
    /// <summary>
    /// A null or empty Id makes HasApplicableChanges return true at once, whatever else is set.
    /// Only TryValidateForCreate demands Action, OnStringEvent and SourceId, and it does not read
    /// this field.
    /// </summary>
    [Description("The exact trigger id from triggers[].id when updating or deleting an existing trigger. Omit when creating a new trigger. Never a timeline label or description.")]
    public string? Id { get; init; }

    /// <summary>
    /// A null Action passes TryValidateActionScope. TryValidateForCreate then rejects it with its
    /// own message, while TryValidateForModify accepts it.
    /// </summary>
    [Description("The Action when the trigger executes (e.g. showSubSlide, hideSubSlide, jumpToSlide, lightboxSlide, jumpToScene, closeWindow, restartProject, exitProject, completeCourse, jumpToFileUrl, sendEmail, sendXApiStatement, printSlide, submitInteraction, SubmitQuizSL, ReviewQuizSL, ResetQuizSL, PrintQuizResultsSL, FinishQuizSL, changeShapeState, setFocus, playMedia, pauseMedia, adjustVar, PauseTimeline, ResumeTimeline, SeekTimeline). closeWindow closes the lightbox (Storyline UI: \"Close lightbox\"); omit targetId. restartProject, exitProject, and completeCourse are project actions (UI: \"Restart Project\", \"Exit Project\", \"Complete course\"); omit targetId. jumpToFileUrl (UI: \"Open URL/File\") uses open, not targetId. sendEmail (UI: \"Send email\") uses email, not targetId. sendXApiStatement (UI: \"Send xAPI statement\") uses xApiVerb, xApiTargetType, and xApiStatementTargetId or xApiCustomTarget; omit targetId. printSlide (UI: \"Print slide\") uses targetId: ThisSlide, CurrentSlide, or a root slide id. submitInteraction (UI: \"Submit interaction\") uses targetId from interactionTargets[]. SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL use targetId from resultsSlides[]. FinishQuizSL (UI: \"Finish quiz\") omits targetId. Required when creating a new trigger.")]
    public Action? Action { get; init; }

    [Description("The event that causes the trigger to execute. Required when creating a new trigger.")]
    public string? OnStringEvent { get; init; }

    [Description("The JavaScript code that is executed if the action is executeJavaScript.")]
    public string? JavaScript { get; init; }

    [Description("The exact id of the trigger action target from context, if any. For adjustVar use a variable id from variables[]. For changeShapeState use a shape id or NextButton, PreviousButton, or SubmitButton. For setFocus use a shape id. For jumpToSlide and LightboxSlide use NextSlide, PreviousSlide, or a slide id. For jumpToScene use NextScene, PreviousScene, or a scene id. For printSlide use ThisSlide, CurrentSlide, or a root slide id. For submitInteraction use an interaction shape id from interactionTargets[]. For SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL use a results slide id from resultsSlides[]. For PauseTimeline, ResumeTimeline, and SeekTimeline use the root slide id or a layer id on the current slide. Never a timeline label or display name.")]
    public string? TargetId { get; init; }

    [Description("The exact id of the object whose event fires the trigger. For shape click/hover/double-click/right-click/lost-focus events, use the shape id from context. For OnClick only, you may also use 'NextButton' or 'PreviousButton'. For OnEnd object-end triggers, use the shape id. For OnKeyPress, use the slide/layer id or a shape id that supports key press. For OnIntersect, OnStopIntersect, OnEntersSlide, OnLeavesSlide, OnHover, and OnDrop, use a shape id. For OnClicksOutSide, OnStart, and OnTimelineEvent, use the slide or layer id. Never typeName, displayName, or timeline labels. Required when creating a new trigger.")]
    public string? SourceId { get; init; }

    [Description("For OnClicksOutSide only: exact shape ids from context that define the inside region. Never timeline labels. Required when creating an OnClicksOutSide trigger.")]
    public string[]? ClickOutsideShapeIds { get; init; }

    [Description("For OnIntersect only: exact shape ids from context that the source shape intersects with. Never timeline labels. Required when creating an OnIntersect trigger.")]
    public string[]? IntersectObjectIds { get; init; }

    [Description("For OnStopIntersect only: exact shape ids from context that the source shape must stop intersecting with. Never timeline labels. Required when creating an OnStopIntersect trigger.")]
    public string[]? StopIntersectObjectIds { get; init; }

    [Description("For OnHover only: exact drop-target shape ids from context that the draggable source is dragged over. Never timeline labels. Required when creating an OnHover trigger.")]
    public string[]? HoverObjectIds { get; init; }

    [Description("For OnDrop only: exact drop-target shape ids from context that the draggable source is dropped on. Never timeline labels. Required when creating an OnDrop trigger.")]
    public string[]? DropObjectIds { get; init; }

    /// <summary>
    /// TimeSeconds and CuePointId merge independently. A later request that sets only CuePointId
    /// keeps an earlier TimeSeconds, so a merged request can hold both values.
    /// </summary>
    [Description("Absolute time in seconds when the timeline reaches the trigger point, if the event is OnTimelineEvent. Mutually exclusive with cuePointId on create.")]
    public double? TimeSeconds { get; init; }

    [Description("Cue point id from timelines[].cuePoints when the event is OnTimelineEvent and the trigger should fire at a cue point. Mutually exclusive with timeSeconds on create.")]
    public int? CuePointId { get; init; }

    /// <summary>
    /// Unlike AdjustVariableData, this nested model is not merged field by field. A non-null later
    /// value replaces the earlier one whole, and any non-null value counts as a change in
    /// HasApplicableChanges.
    /// </summary>
    [Description("Additional data for Emphasize action triggers.")]
    public EmphasisAnimationDataModel? EmphasisAnimationData { get; init; }

    [Description("For OnMouseHover only: when true, undo/reverse the action when the pointer leaves the shape (e.g. hide layer after show-on-hover). Only valid for changeShapeState, showSubSlide, hideSubSlide, playMedia, pauseMedia, stopMedia, PauseTimeline, and ResumeTimeline.")]
    public bool? RestoreOnMouseLeave { get; init; }

    [Description("For LightboxSlide only: when true, show player navigation controls in the lightbox (Storyline 'Use navigation controls' option). Default false.")]
    public bool? LightBoxShowNavigation { get; init; }

    /// <summary>
    /// Replaced whole in MergeWith when the later request sets it. In HasApplicableChanges it
    /// counts as a change only if its own HasApplicableChanges returns true, so an object with no
    /// settings in it does not count.
    /// </summary>
    [Description("For SeekTimeline only: seek time configuration (seekTimeType, seekTimeSeconds, seekCuePointId, seekRelativeTimeSeconds, modifyPlaybackState, seekPlaybackState). Variable-based seek is not supported.")]
    public SeekTimelineDataModel? SeekTimelineData { get; init; }

    [Description("For changeShapeState only: the state name to apply (e.g. Hidden, Hover, Visited, or a custom state from shapes[].states). Required when creating a changeShapeState trigger.")]
    public string? ShapeStateName { get; init; }

    /// <summary>
    /// A nullable enum, so null (not given) is distinct from any operator value. A later request
    /// can override it but cannot clear it back to null.
    /// </summary>
    [Description("For changeShapeState only: Assignment (set to state, default) or NOTAssignment (toggle state — only Hidden or Disabled).")]
    public StateOperators? SetStateOperator { get; init; }

    [Description("For completeCourse only: true = Completed/Passed (default), false = Incomplete/Failed.")]
    public bool? PositiveCompletionStatus { get; init; }

    // --- OnStateChange ---

    [Description("For OnStateChange only: the state name to test (e.g. Normal, Hover, Hidden). Required when creating an OnStateChange trigger. Not the same as shapeStateName.")]
    public string? StateName { get; init; }

    /// <summary>
    /// Like the other id arrays, this is taken whole from the later request in MergeWith, never
    /// concatenated. Passing ["a"] after ["b","c"] leaves just ["a"].
    /// </summary>
    [Description("For OnStateChange only: shape ids to watch for state changes. Required on create unless sourceId is the only watched shape.")]
    public string[]? StateObjectIds { get; init; }

    [Description("For OnStateChange only: includeAll (default), includeAnyOf, or includeNoneOf. Aliases: all, any, none.")]
    public string? StateInclude { get; init; }

    [Description("For OnStateChange only: IsAre (default) or IsAreNot. Aliases: are, is, not.")]
    public string? StatesAreNot { get; init; }

    // --- OnAnimationComplete ---

    [Description("For OnAnimationComplete only: entrance, exit, or an id from shapes[].animationTargets. Required when creating an OnAnimationComplete trigger.")]
    public string? AnimationId { get; init; }

    // --- OnVariableValueChange ---

    [Description("For OnVariableValueChange only: variable id from variables[] to watch. Required when creating an OnVariableValueChange trigger.")]
    public string? VariableChangeId { get; init; }

    // --- adjustVar ---

    [Description("For adjustVar only: operator and value configuration.")]
    public AdjustVariableDataModel? AdjustVariableData { get; init; }

    // --- OnKeyPress ---

    [Description("For OnKeyPress only: Windows Forms Keys value as integer (key code plus modifiers, e.g. 13 for Enter, 131137 for Ctrl+A). Required when creating an OnKeyPress trigger.")]
    public int? KeyPressData { get; init; }

    // --- jumpToFileUrl ---

    [Description("For jumpToFileUrl only: http(s) URL or file path to open (Storyline UI: \"Open URL/File\"). Required when creating a jumpToFileUrl trigger. Use open, not targetId.")]
    public string? Open { get; init; }

    // --- sendEmail ---

    [Description("For sendEmail only: recipient email address (Storyline UI: \"Send email\"). Required when creating a sendEmail trigger. Use email, not targetId.")]
    public string? Email { get; init; }

    // --- sendXApiStatement ---

    [Description("For sendXApiStatement only: xAPI verb (e.g. Experienced, Completed, Passed). Required when creating a sendXApiStatement trigger.")]
    public XApiVerb? XApiVerb { get; init; }

    [Description("For sendXApiStatement only: Slide, Object, or Custom target type.")]
    public XApiTargetType? XApiTargetType { get; init; }

    [Description("For sendXApiStatement only: slide id (Slide target) or shape id (Object target). Use xApiStatementTargetId, not targetId.")]
    public string? XApiStatementTargetId { get; init; }

    [Description("For sendXApiStatement only: custom activity id/URI when xApiTargetType is Custom.")]
    public string? XApiCustomTarget { get; init; }

    // --- quiz actions ---

    [Description("For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.")]
    public bool? PromptForUserName { get; init; }

    [Description("For ReviewQuizSL only: when true, show correct and incorrect responses during review.")]
    public bool? ShowCorrectIncorrectInReview { get; init; }

    [Description("For ReviewQuizSL only: when true, review incorrect questions only.")]
    public bool? ReviewIncorrectQuestionsOnly { get; init; }

    [Description("For ResetQuizSL only: when true, reset incorrect questions only.")]
    public bool? ResetIncorrectQuestionsOnly { get; init; }

    /// <summary>
    /// Deletion is sticky across merges. Once either side is true, the merged value stays true.
    /// Otherwise the later value wins, falling back to the earlier one. ToTriggerModel does not
    /// copy this field.
    /// </summary>
    [Description("Set to true to delete the trigger.")]
    public bool? Deleted { get; init; }

    /// <summary>
    /// Three distinct meanings: null leaves conditions alone, an empty array clears them, and a
    /// non-empty array replaces them. HasApplicableChanges tests only for non-null, so an empty
    /// array on an existing trigger still counts as a change.
    /// </summary>
    [Description("Ordered trigger conditions. When present, replaces the full condition list. Use an empty array to clear conditions. Omit to leave conditions unchanged. Supports WindowType, VariableValue, VariableVariable, ShapeState, and Language.")]
    public TriggerConditionUpdateModel[]? Conditions { get; init; }

    /// <summary>
    /// Maps each request field one-to-one onto the trigger model, except that Conditions becomes
    /// ConditionUpdates and Deleted has no counterpart. Arrays are assigned by reference, so the
    /// model and this request share the same array instances.
    /// </summary>
    internal TriggerModel ToTriggerModel()
    {
        return new TriggerModel
        {
            Id = Id,
            Action = Action,
            OnStringEvent = OnStringEvent,
            JavaScript = JavaScript,
            TargetId = TargetId,
            SourceId = SourceId,
            ClickOutsideShapeIds = ClickOutsideShapeIds,
            IntersectObjectIds = IntersectObjectIds,
            StopIntersectObjectIds = StopIntersectObjectIds,
            HoverObjectIds = HoverObjectIds,
            DropObjectIds = DropObjectIds,
            TimeSeconds = TimeSeconds,
            CuePointId = CuePointId,
            EmphasisAnimationData = EmphasisAnimationData,
            RestoreOnMouseLeave = RestoreOnMouseLeave,
            LightBoxShowNavigation = LightBoxShowNavigation,
            SeekTimelineData = SeekTimelineData,
            ShapeStateName = ShapeStateName,
            SetStateOperator = SetStateOperator,
            PositiveCompletionStatus = PositiveCompletionStatus,
            StateName = StateName,
            StateObjectIds = StateObjectIds,
            StateInclude = StateInclude,
            StatesAreNot = StatesAreNot,
            AnimationId = AnimationId,
            VariableChangeId = VariableChangeId,
            AdjustVariableData = AdjustVariableData,
            KeyPressData = KeyPressData,
            Open = Open,
            Email = Email,
            XApiVerb = XApiVerb,
            XApiTargetType = XApiTargetType,
            XApiStatementTargetId = XApiStatementTargetId,
            XApiCustomTarget = XApiCustomTarget,
            PromptForUserName = PromptForUserName,
            ShowCorrectIncorrectInReview = ShowCorrectIncorrectInReview,
            ReviewIncorrectQuestionsOnly = ReviewIncorrectQuestionsOnly,
            ResetIncorrectQuestionsOnly = ResetIncorrectQuestionsOnly,
            ConditionUpdates = Conditions
        };
    }

    /// <summary>
    /// Builds a new request in which each field of later wins when non-null and otherwise falls
    /// back to this instance. A later value can override an earlier one but never reset it to null.
    /// An empty string is non-null, so it does override. Example: earlier {Action=showSubSlide,
    /// TargetId="L1"} merged with later {TargetId="L2"} gives Action=showSubSlide, TargetId="L2".
    /// </summary>
    internal TriggerUpdateModel MergeWith(TriggerUpdateModel? later)
    {
        // Returns this same instance rather than a copy when there is nothing to fold in.
        if (later == null)
        {
            return this;
        }

        // AdjustVariableData is the one nested model merged deeply. When later has one, the
        // earlier model (or a fresh empty one if absent) is combined through its own MergeWith, so
        // operator and value can arrive in separate requests. For Deleted: true then false gives
        // true, null then false gives false, and false then null gives false.
        return new TriggerUpdateModel
        {
            Id = later.Id ?? Id,
            Action = later.Action ?? Action,
            OnStringEvent = later.OnStringEvent ?? OnStringEvent,
            JavaScript = later.JavaScript ?? JavaScript,
            TargetId = later.TargetId ?? TargetId,
            SourceId = later.SourceId ?? SourceId,
            ClickOutsideShapeIds = later.ClickOutsideShapeIds ?? ClickOutsideShapeIds,
            IntersectObjectIds = later.IntersectObjectIds ?? IntersectObjectIds,
            StopIntersectObjectIds = later.StopIntersectObjectIds ?? StopIntersectObjectIds,
            HoverObjectIds = later.HoverObjectIds ?? HoverObjectIds,
            DropObjectIds = later.DropObjectIds ?? DropObjectIds,
            TimeSeconds = later.TimeSeconds ?? TimeSeconds,
            CuePointId = later.CuePointId ?? CuePointId,
            EmphasisAnimationData = later.EmphasisAnimationData ?? EmphasisAnimationData,
            RestoreOnMouseLeave = later.RestoreOnMouseLeave ?? RestoreOnMouseLeave,
            LightBoxShowNavigation = later.LightBoxShowNavigation ?? LightBoxShowNavigation,
            SeekTimelineData = later.SeekTimelineData ?? SeekTimelineData,
            ShapeStateName = later.ShapeStateName ?? ShapeStateName,
            SetStateOperator = later.SetStateOperator ?? SetStateOperator,
            PositiveCompletionStatus = later.PositiveCompletionStatus ?? PositiveCompletionStatus,
            StateName = later.StateName ?? StateName,
            StateObjectIds = later.StateObjectIds ?? StateObjectIds,
            StateInclude = later.StateInclude ?? StateInclude,
            StatesAreNot = later.StatesAreNot ?? StatesAreNot,
            AnimationId = later.AnimationId ?? AnimationId,
            VariableChangeId = later.VariableChangeId ?? VariableChangeId,
            AdjustVariableData = later.AdjustVariableData != null
                ? (AdjustVariableData ?? new AdjustVariableDataModel()).MergeWith(later.AdjustVariableData)
                : AdjustVariableData,
            KeyPressData = later.KeyPressData ?? KeyPressData,
            Open = later.Open ?? Open,
            Email = later.Email ?? Email,
            XApiVerb = later.XApiVerb ?? XApiVerb,
            XApiTargetType = later.XApiTargetType ?? XApiTargetType,
            XApiStatementTargetId = later.XApiStatementTargetId ?? XApiStatementTargetId,
            XApiCustomTarget = later.XApiCustomTarget ?? XApiCustomTarget,
            PromptForUserName = later.PromptForUserName ?? PromptForUserName,
            ShowCorrectIncorrectInReview = later.ShowCorrectIncorrectInReview ?? ShowCorrectIncorrectInReview,
            ReviewIncorrectQuestionsOnly = later.ReviewIncorrectQuestionsOnly ?? ReviewIncorrectQuestionsOnly,
            ResetIncorrectQuestionsOnly = later.ResetIncorrectQuestionsOnly ?? ResetIncorrectQuestionsOnly,
            Deleted = Deleted == true || later.Deleted == true ? true : later.Deleted ?? Deleted,
            Conditions = later.Conditions ?? Conditions
        };
    }

    /// <summary>
    /// Checks run in a fixed order: a delete always counts, a request without Id always counts,
    /// then any set field counts. Strings must be non-empty here, while MergeWith lets "" override.
    /// Example: {Id="t1", TargetId=""} returns false, but {Id="t1", Conditions=[]} returns true.
    /// </summary>
    internal bool HasApplicableChanges()
    {
        if (Deleted == true)
        {
            return true;
        }

        // Placed before the field scan so an Id-less request with no fields set still returns
        // true. TryValidateForCreate then rejects it with a specific message instead of it being
        // skipped.
        if (string.IsNullOrEmpty(Id))
        {
            return true;
        }

        // Strings are checked with IsNullOrEmpty, nullable values and arrays with null checks. The
        // two nested models count only when their own HasApplicableChanges is true, via the "?. !=
        // true" form that also treats a null model as no change.
        if (Action == null &&
            string.IsNullOrEmpty(OnStringEvent) &&
            string.IsNullOrEmpty(JavaScript) &&
            string.IsNullOrEmpty(TargetId) &&
            string.IsNullOrEmpty(SourceId) &&
            ClickOutsideShapeIds == null &&
            IntersectObjectIds == null &&
            StopIntersectObjectIds == null &&
            HoverObjectIds == null &&
            DropObjectIds == null &&
            TimeSeconds == null &&
            CuePointId == null &&
            EmphasisAnimationData == null &&
            RestoreOnMouseLeave == null &&
            LightBoxShowNavigation == null &&
            SeekTimelineData?.HasApplicableChanges() != true &&
            string.IsNullOrEmpty(ShapeStateName) &&
            SetStateOperator == null &&
            PositiveCompletionStatus == null &&
            string.IsNullOrEmpty(StateName) &&
            StateObjectIds == null &&
            string.IsNullOrEmpty(StateInclude) &&
            string.IsNullOrEmpty(StatesAreNot) &&
            string.IsNullOrEmpty(AnimationId) &&
            string.IsNullOrEmpty(VariableChangeId) &&
            AdjustVariableData?.HasApplicableChanges() != true &&
            KeyPressData == null &&
            string.IsNullOrEmpty(Open) &&
            string.IsNullOrEmpty(Email) &&
            XApiVerb == null &&
            XApiTargetType == null &&
            string.IsNullOrEmpty(XApiStatementTargetId) &&
            string.IsNullOrEmpty(XApiCustomTarget) &&
            PromptForUserName == null &&
            ShowCorrectIncorrectInReview == null &&
            ReviewIncorrectQuestionsOnly == null &&
            ResetIncorrectQuestionsOnly == null)
        {
            // Reached only when no other field is set, so Conditions alone decide. Any non-null
            // array, including an empty one, counts.
            return Conditions != null;
        }

        return true;
    }

    /// <summary>
    /// Checks run in order and the first failure sets error and returns false. Action scope comes
    /// first, then conditions with no existing trigger, then the three required fields, then event
    /// details. slideBase may be null here, unlike in TryValidateForModify.
    /// </summary>
    internal bool TryValidateForCreate(ISlideBase? slideBase, ProjectModelHelper projectModelHelper, out string? error)
    {
        if (!TryValidateActionScope(out error))
        {
            return false;
        }

        // Conditions are validated before required fields, so a request that both lacks an action
        // and has bad conditions reports the condition error.
        if (!EditTriggerConditionValidation.TryValidateConditions(this, slideBase, projectModelHelper, null, out error))
        {
            return false;
        }

        // The three required-field checks return fixed messages that name the schema property to
        // supply. SourceId is tested last of the three, so a request missing everything reports
        // the missing action first.
        if (Action == null)
        {
            error = "New triggers must include an action.";
            return false;
        }

        if (string.IsNullOrEmpty(OnStringEvent))
        {
            error = "New triggers must include onStringEvent.";
            return false;
        }

        if (string.IsNullOrEmpty(SourceId))
        {
            error = "New triggers must include sourceId (the slide or shape id where the event fires).";
            return false;
        }

        // Passes true for the flag that TryValidateForModify passes as false, and null for the
        // existing trigger. Its result is the method's result.
        return EditTriggerEventValidation.TryValidateEventDetails(this, slideBase, projectModelHelper, null, true, out error);
    }

    /// <summary>
    /// Runs the same scope and condition checks as creation, with existingTrigger passed to both
    /// validators, but has no required-field checks. Event details are validated against a host
    /// slide chosen from whether SourceId is given.
    /// </summary>
    internal bool TryValidateForModify(ISlideBase slideBase, ProjectModelHelper projectModelHelper, ITriggerBase existingTrigger, out string? error)
    {
        if (!TryValidateActionScope(out error))
        {
            return false;
        }

        if (!EditTriggerConditionValidation.TryValidateConditions(this, slideBase, projectModelHelper, existingTrigger, out error))
        {
            return false;
        }

        // When the request names a new SourceId, slideBase is used. Otherwise the slide that hosts
        // the existing trigger is looked up, falling back to slideBase when that lookup returns
        // null.
        ISlideBase? triggerHostSlide = !string.IsNullOrEmpty(SourceId)
            ? slideBase
            : SlideContextHelper.GetTriggerHostSlide(existingTrigger) ?? slideBase;

        return EditTriggerEventValidation.TryValidateEventDetails(
            this,
            triggerHostSlide,
            projectModelHelper,
            existingTrigger,
            false,
            out error);
    }

    /// <summary>
    /// Both validate methods call this first, so these two actions are rejected before any
    /// condition or event checks run. A null Action passes.
    /// </summary>
    internal bool TryValidateActionScope(out string? error)
    {
        // The error text tells the caller which agent to hand off to, so the message itself
        // carries the routing instruction.
        if (Action == Zaldaren.Design.Triggers.Action.executeJavaScript)
        {
            error = "JavaScript triggers are managed by the JS Animator or JS Interactions agents. Use SwitchAgent to hand off.";
            return false;
        }

        if (Action == Zaldaren.Design.Triggers.Action.Emphasize)
        {
            error = "Emphasize triggers are managed by the Built In Animator agent. Use SwitchAgent to hand off.";
            return false;
        }

        // The out parameter must be assigned on every path. Callers read error only after a false
        // return.
        error = null;
        return true;
    }
}
