/*
 * Holds one trigger request as nullable fields, where null means the field was not given;
 * depending on Id and its flags, the request creates, modifies, deletes or duplicates a trigger.
 * MergeWith folds a later partial request over an earlier one field by field, and
 * HasApplicableChanges then decides whether the combined request does anything.
 * IsDuplicateOperation, GetDuplicateSourceId and TryValidateForDuplicate handle copies.
 * TryValidateForCreate and TryValidateForModify run the action-scope, condition, else-action and
 * event checks in a fixed order, so the first failing check supplies the error. ToTriggerModel
 * copies the trigger content fields into a TriggerModel.
 */
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

/// <summary>
/// The Description texts on the properties below also act as instructions for whoever fills the
/// request. The code enforces only the checks in the methods at the end of the class; the other
/// delegated checks live in the Edit*Validation helpers.
/// </summary>
[SchemaCustomizer(typeof(TriggerUpdateModelSchemaCustomizer))]
internal sealed class TriggerUpdateModel
{
    /// <summary>
    /// An empty or null Id makes HasApplicableChanges treat the request as a create. With Duplicate
    /// true, the trimmed Id names the trigger to copy.
    /// </summary>
    [Description("The exact trigger id from triggers[].id when updating or deleting an existing trigger. Omit when creating a new trigger. Never a timeline label or description.")]
    public string Id { get; init; }
    /// <summary>
    /// Null leaves the action unset, which TryValidateForCreate rejects. Whatever else is set,
    /// TryValidateActionScope turns away executeJavaScript and Emphasize.
    /// </summary>
    [Description("The Action when the trigger executes (e.g. showSubSlide, hideSubSlide, jumpToSlide, lightboxSlide, jumpToScene, closeWindow, restartProject, exitProject, completeCourse, jumpToFileUrl, sendEmail, sendXApiStatement, printSlide, submitInteraction, SubmitQuizSL, ReviewQuizSL, ResetQuizSL, PrintQuizResultsSL, FinishQuizSL, changeShapeState, Move, setFocus, playMedia, pauseMedia, adjustVar, PauseTimeline, ResumeTimeline, SeekTimeline). closeWindow closes the lightbox (Storyline UI: \"Close lightbox\"); omit targetId. restartProject, exitProject, and completeCourse are project actions (UI: \"Restart Project\", \"Exit Project\", \"Complete course\"); omit targetId. jumpToFileUrl (UI: \"Open URL/File\") uses open, not targetId. sendEmail (UI: \"Send email\") uses email, not targetId. sendXApiStatement (UI: \"Send xAPI statement\") uses xApiVerb, xApiTargetType, and xApiStatementTargetId or xApiCustomTarget; omit targetId. printSlide (UI: \"Print slide\") uses targetId: ThisSlide, CurrentSlide, or a root slide id. submitInteraction (UI: \"Submit interaction\") uses targetId from interactionTargets[]. SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL use targetId from resultsSlides[]. FinishQuizSL (UI: \"Finish quiz\") omits targetId. Move (UI: \"Move along motion path\") requires targetId (shape) and motionPathId. Required when creating a new trigger.")]
    public Action? Action { get; init; }
    [Description("The event that causes the trigger to execute. Required when creating a new trigger.")]
    public string OnStringEvent { get; init; }
    [Description("The JavaScript code that is executed if the action is executeJavaScript.")]
    public string JavaScript { get; init; }
    [Description("The exact id of the trigger action target from context, if any. For adjustVar use a variable id from variables[]. For changeShapeState use a shape id or NextButton, PreviousButton, or SubmitButton. For Move use a shape id that owns the motion path. For setFocus use a shape id. For jumpToSlide and LightboxSlide use NextSlide, PreviousSlide, or a slide id. For jumpToScene use NextScene, PreviousScene, or a scene id. For printSlide use ThisSlide, CurrentSlide, or a root slide id. For submitInteraction use an interaction shape id from interactionTargets[]. For SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL use a results slide id from resultsSlides[]. For PauseTimeline, ResumeTimeline, and SeekTimeline use the root slide id or a layer id on the current slide. Never a timeline label or display name.")]
    public string TargetId { get; init; }
    [Description("For Move only: the motion path id from shapes[].animationTargets[] where kind is motionPath on the target shape. Required when creating or changing a Move trigger. For an exact copy of an existing trigger, use duplicate:true instead.")]
    public string MotionPathId { get; init; }
    [Description("The exact id of the object whose event fires the trigger. For shape click/hover/double-click/right-click/lost-focus events, use the shape id from context. For OnClick only, you may also use 'NextButton' or 'PreviousButton'. For OnEnd object-end triggers, use the shape id. For OnKeyPress, use the slide/layer id or a shape id that supports key press. For OnIntersect, OnStopIntersect, OnEntersSlide, OnLeavesSlide, OnHover, and OnDrop, use a shape id. For OnClicksOutSide, OnStart, and OnTimelineEvent, use the slide or layer id. Never typeName, displayName, or timeline labels. Required when creating a new trigger.")]
    public string SourceId { get; init; }
    /// <summary>
    /// Arrays like this one are taken whole. MergeWith replaces a non-null array instead of
    /// appending to it, and HasApplicableChanges counts an empty array as a change, whereas an
    /// empty string counts as absent.
    /// </summary>
    [Description("For OnClicksOutSide only: exact shape ids from context that define the inside region. Never timeline labels. Required when creating an OnClicksOutSide trigger.")]
    public string[] ClickOutsideShapeIds { get; init; }
    [Description("For OnIntersect only: exact shape ids from context that the source shape intersects with. Never timeline labels. Required when creating an OnIntersect trigger.")]
    public string[] IntersectObjectIds { get; init; }
    [Description("For OnStopIntersect only: exact shape ids from context that the source shape must stop intersecting with. Never timeline labels. Required when creating an OnStopIntersect trigger.")]
    public string[] StopIntersectObjectIds { get; init; }
    [Description("For OnHover only: exact drop-target shape ids from context that the draggable source is dragged over. Never timeline labels. Required when creating an OnHover trigger.")]
    public string[] HoverObjectIds { get; init; }
    [Description("For OnDrop only: exact drop-target shape ids from context that the draggable source is dropped on. Never timeline labels. Required when creating an OnDrop trigger.")]
    public string[] DropObjectIds { get; init; }
    [Description("Absolute time in seconds when the timeline reaches the trigger point, if the event is OnTimelineEvent. Mutually exclusive with cuePointId on create.")]
    public double? TimeSeconds { get; init; }
    [Description("Cue point id from timelines[].cuePoints when the event is OnTimelineEvent and the trigger should fire at a cue point. Mutually exclusive with timeSeconds on create.")]
    public int? CuePointId { get; init; }
    [Description("Additional data for Emphasize action triggers.")]
    public EmphasisAnimationDataModel EmphasisAnimationData { get; init; }
    [Description("For OnMouseHover only: when true, undo/reverse the action when the pointer leaves the shape (e.g. hide layer after show-on-hover). Only valid for changeShapeState, showSubSlide, hideSubSlide, playMedia, pauseMedia, stopMedia, PauseTimeline, and ResumeTimeline.")]
    public bool? RestoreOnMouseLeave { get; init; }
    [Description("For LightboxSlide only: when true, show player navigation controls in the lightbox (Storyline 'Use navigation controls' option). Default false.")]
    public bool? LightBoxShowNavigation { get; init; }
    /// <summary>
    /// MergeWith replaces this object whole when the later request sets it. HasApplicableChanges
    /// counts it only when its own HasApplicableChanges is true.
    /// </summary>
    [Description("For SeekTimeline only: seek time configuration (seekTimeType, seekTimeSeconds, seekCuePointId, seekRelativeTimeSeconds, modifyPlaybackState, seekPlaybackState). Variable-based seek is not supported.")]
    public SeekTimelineDataModel SeekTimelineData { get; init; }
    [Description("For changeShapeState only: the state name to apply (e.g. Hidden, Hover, Visited, or a custom state from shapes[].states). Required when creating a changeShapeState trigger.")]
    public string ShapeStateName { get; init; }
    [Description("For changeShapeState only: Assignment (set to state, default) or NOTAssignment (toggle state — only Hidden or Disabled).")]
    public StateOperators? SetStateOperator { get; init; }
    [Description("For completeCourse only: true = Completed/Passed (default), false = Incomplete/Failed.")]
    public bool? PositiveCompletionStatus { get; init; }
    [Description("For OnStateChange only: the state name to test (e.g. Normal, Hover, Hidden). Required when creating an OnStateChange trigger. Not the same as shapeStateName.")]
    public string StateName { get; init; }
    [Description("For OnStateChange only: shape ids to watch for state changes. Required on create unless sourceId is the only watched shape.")]
    public string[] StateObjectIds { get; init; }
    [Description("For OnStateChange only: includeAll (default), includeAnyOf, or includeNoneOf. Aliases: all, any, none.")]
    public string StateInclude { get; init; }
    [Description("For OnStateChange only: IsAre (default) or IsAreNot. Aliases: are, is, not.")]
    public string StatesAreNot { get; init; }
    [Description("For OnAnimationComplete only: entrance, exit, or an id from shapes[].animationTargets. Required when creating an OnAnimationComplete trigger.")]
    public string AnimationId { get; init; }
    [Description("For OnVariableValueChange only: variable id from variables[] to watch. Required when creating an OnVariableValueChange trigger.")]
    public string VariableChangeId { get; init; }
    /// <summary>
    /// Unlike SeekTimelineData, MergeWith merges this object field by field through its own
    /// MergeWith. It counts as a change only when its own HasApplicableChanges is true.
    /// </summary>
    [Description("For adjustVar only: operator and value configuration.")]
    public AdjustVariableDataModel AdjustVariableData { get; init; }
    [Description("For OnKeyPress only: Windows Forms Keys value as integer (key code plus modifiers, e.g. 13 for Enter, 131137 for Ctrl+A). Required when creating an OnKeyPress trigger.")]
    public int? KeyPressData { get; init; }
    [Description("For jumpToFileUrl only: http(s) URL or file path to open (Storyline UI: \"Open URL/File\"). Required when creating a jumpToFileUrl trigger. Use open, not targetId.")]
    public string Open { get; init; }
    [Description("For sendEmail only: recipient email address (Storyline UI: \"Send email\"). Required when creating a sendEmail trigger. Use email, not targetId.")]
    public string Email { get; init; }
    [Description("For sendXApiStatement only: xAPI verb (e.g. Experienced, Completed, Passed). Required when creating a sendXApiStatement trigger.")]
    public XApiVerb? XApiVerb { get; init; }
    [Description("For sendXApiStatement only: Slide, Object, or Custom target type.")]
    public XApiTargetType? XApiTargetType { get; init; }
    [Description("For sendXApiStatement only: slide id (Slide target) or shape id (Object target). Use xApiStatementTargetId, not targetId.")]
    public string XApiStatementTargetId { get; init; }
    [Description("For sendXApiStatement only: custom activity id/URI when xApiTargetType is Custom.")]
    public string XApiCustomTarget { get; init; }
    [Description("For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.")]
    public bool? PromptForUserName { get; init; }
    [Description("For ReviewQuizSL only: when true, show correct and incorrect responses during review.")]
    public bool? ShowCorrectIncorrectInReview { get; init; }
    [Description("For ReviewQuizSL only: when true, review incorrect questions only.")]
    public bool? ReviewIncorrectQuestionsOnly { get; init; }
    [Description("For ResetQuizSL only: when true, reset incorrect questions only.")]
    public bool? ResetIncorrectQuestionsOnly { get; init; }
    /// <summary>
    /// Once any merged request sets this to true, it stays true through MergeWith. ToTriggerModel
    /// does not copy it, so it is read from this model.
    /// </summary>
    [Description("Set to true to delete the trigger.")]
    public bool? Deleted { get; init; }
    /// <summary>
    /// Duplicate takes precedence over DuplicateFromId in GetDuplicateSourceId. Like
    /// DuplicateFromId, it is not copied by ToTriggerModel.
    /// </summary>
    [Description("When true, deep-clone the trigger identified by id onto the same host (exact copy including motion path, conditions, else, enabled). Prefer this over omitting id and replaying fields when the user wants a duplicate. Mutually exclusive with deleted.")]
    public bool? Duplicate { get; init; }
    [Description("Alternative to duplicate:true: id of the trigger to deep-clone onto the same host. Prefer duplicate:true with id when the source id is already known.")]
    public string DuplicateFromId { get; init; }
    /// <summary>
    /// This model reads it only in MergeWith and HasApplicableChanges, and ToTriggerModel does not
    /// copy it.
    /// </summary>
    [Description("For playMedia on a video target only: opt-in after the author explicitly agrees. When true, set Play to FromTrigger (UI: When triggered). Omit unless they agreed; do not invent true. Ignored for audio (AdvanceMode flips via trigger refresh like the UI) and backgroundAudio.")]
    public bool? SetTargetWhenTriggered { get; init; }
    /// <summary>
    /// Null and an empty array mean different things. Null keeps the existing conditions, while an
    /// empty array is a non-null change that ToTriggerModel passes on as ConditionUpdates.
    /// </summary>
    [Description("Ordered trigger conditions. When present, replaces the full condition list. Use an empty array to clear conditions. Omit to leave conditions unchanged. Supports WindowType, VariableValue, VariableVariable, ShapeState, and Language.")]
    public TriggerConditionUpdateModel[] Conditions { get; init; }
    /// <summary>
    /// MergeWith merges this object field by field rather than replacing it. HasApplicableChanges
    /// counts it only when its own HasApplicableChanges is true.
    /// </summary>
    [Description("Else action when conditions are not met. Action fields only (no onStringEvent, sourceId, or conditions). Omit to leave unchanged. Use deleted: true to remove. Requires at least one condition on the trigger.")]
    public ElseActionUpdateModel ElseAction { get; init; }

    internal TriggerModel ToTriggerModel()
    {
        // Copies the content fields one to one, with Conditions and ElseAction renamed to
        // ConditionUpdates and ElseActionUpdate. Deleted, Duplicate, DuplicateFromId and
        // SetTargetWhenTriggered stay on this model.
        return new TriggerModel
        {
            Id = Id,
            Action = Action,
            OnStringEvent = OnStringEvent,
            JavaScript = JavaScript,
            TargetId = TargetId,
            MotionPathId = MotionPathId,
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
            ConditionUpdates = Conditions,
            ElseActionUpdate = ElseAction
        };
    }

    internal TriggerUpdateModel MergeWith(TriggerUpdateModel later)
    {
        // With no later request there is nothing to fold in, so the same instance comes back
        // rather than a copy.
        if (later == null)
        {
            return this;
        }

        // Each non-null field of the later request wins, even when it is empty, because ?? tests
        // only for null. For example, an earlier TargetId of s1 and a later TargetId of "" merge
        // to "", which HasApplicableChanges then treats as absent. Arrays and SeekTimelineData are
        // replaced whole, not combined.
        return new TriggerUpdateModel
        {
            Id = later.Id ?? Id,
            Action = later.Action ?? Action,
            OnStringEvent = later.OnStringEvent ?? OnStringEvent,
            JavaScript = later.JavaScript ?? JavaScript,
            TargetId = later.TargetId ?? TargetId,
            MotionPathId = later.MotionPathId ?? MotionPathId,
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
            AdjustVariableData = later.AdjustVariableData == null
                ? AdjustVariableData
                : (AdjustVariableData ?? new AdjustVariableDataModel()).MergeWith(later.AdjustVariableData),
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
            Duplicate = later.Duplicate ?? Duplicate,
            DuplicateFromId = later.DuplicateFromId ?? DuplicateFromId,
            SetTargetWhenTriggered = later.SetTargetWhenTriggered ?? SetTargetWhenTriggered,
            Conditions = later.Conditions ?? Conditions,
            ElseAction = later.ElseAction == null
                ? ElseAction
                : (ElseAction ?? new ElseActionUpdateModel()).MergeWith(later.ElseAction)
        };
    }

    /// <summary>
    /// Checks run in order, and the first match decides the result. A delete, a duplicate or a
    /// request without Id (a create) always counts as a change. Otherwise the request counts as a
    /// change if any single field is set. For example, Id t1 with Deleted false and nothing else
    /// returns false.
    /// </summary>
    internal bool HasApplicableChanges()
    {
        if (Deleted == true)
        {
            return true;
        }

        if (IsDuplicateOperation())
        {
            return true;
        }

        if (string.IsNullOrEmpty(Id))
        {
            return true;
        }

        // Strings count as unset when null or empty, while nullable values and arrays count as
        // unset only when null. The three nested models count only if their own
        // HasApplicableChanges reports something. Duplicate, DuplicateFromId and Deleted are
        // absent from this list because the checks above handle them.
        if (Action == null &&
            string.IsNullOrEmpty(OnStringEvent) &&
            string.IsNullOrEmpty(JavaScript) &&
            string.IsNullOrEmpty(TargetId) &&
            string.IsNullOrEmpty(MotionPathId) &&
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
            (SeekTimelineData == null || !SeekTimelineData.HasApplicableChanges()) &&
            string.IsNullOrEmpty(ShapeStateName) &&
            SetStateOperator == null &&
            PositiveCompletionStatus == null &&
            string.IsNullOrEmpty(StateName) &&
            StateObjectIds == null &&
            string.IsNullOrEmpty(StateInclude) &&
            string.IsNullOrEmpty(StatesAreNot) &&
            string.IsNullOrEmpty(AnimationId) &&
            string.IsNullOrEmpty(VariableChangeId) &&
            (AdjustVariableData == null || !AdjustVariableData.HasApplicableChanges()) &&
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
            ResetIncorrectQuestionsOnly == null &&
            SetTargetWhenTriggered == null &&
            Conditions == null &&
            (ElseAction == null || !ElseAction.HasApplicableChanges()))
        {
            return false;
        }

        return true;
    }

    internal bool IsDuplicateOperation()
    {
        // A whitespace-only DuplicateFromId does not count, so that a blank string cannot start a
        // copy.
        return Duplicate == true ||
               !string.IsNullOrWhiteSpace(DuplicateFromId);
    }

    /// <summary>
    /// Duplicate true decides the source even when DuplicateFromId is also set. For example,
    /// Duplicate true with Id "  " and DuplicateFromId t2 returns null here, and
    /// TryValidateForDuplicate then fails.
    /// </summary>
    internal string GetDuplicateSourceId()
    {
        if (Duplicate == true)
        {
            // The Id is trimmed, so " t1 " resolves to t1.
            return string.IsNullOrWhiteSpace(Id) ? null : Id.Trim();
        }

        if (!string.IsNullOrWhiteSpace(DuplicateFromId))
        {
            return DuplicateFromId.Trim();
        }

        return null;
    }

    internal bool TryValidateForDuplicate(out string error)
    {
        // Tested before the source id, so a request that both deletes and duplicates reports this
        // error even when its source id is missing.
        if (Deleted == true)
        {
            error = "A trigger update cannot set both duplicate and deleted.";
            return false;
        }

        if (string.IsNullOrEmpty(GetDuplicateSourceId()))
        {
            error = "Trigger duplicate updates must include id (with duplicate:true) or duplicateFromId.";
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// Runs the action-scope, condition and else-action checks before the required-field checks, so
    /// an invalid condition is reported ahead of a missing action. A null existing trigger and true
    /// go to the event check to mark this as a create.
    /// </summary>
    internal bool TryValidateForCreate(ISlideBase slideBase, ProjectModelHelper projectModelHelper, out string error)
    {
        if (!TryValidateActionScope(out error))
        {
            return false;
        }

        if (!EditTriggerConditionValidation.TryValidateConditions(this, slideBase, projectModelHelper, null, out error))
        {
            return false;
        }

        if (!EditTriggerElseActionValidation.TryValidateElseAction(this, slideBase, projectModelHelper, null, out error))
        {
            return false;
        }

        // These three fields are required only on create, because a new trigger has no earlier
        // values to fall back on. Modify requests skip these checks.
        if (!Action.HasValue)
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

        return EditTriggerEventValidation.TryValidateEventDetails(this, slideBase, projectModelHelper, null, true, out error);
    }

    /// <summary>
    /// Runs the same check sequence as TryValidateForCreate, but with the existing trigger passed
    /// along and without the required-field checks.
    /// </summary>
    internal bool TryValidateForModify(ISlideBase slideBase, ProjectModelHelper projectModelHelper, ITriggerBase existingTrigger, out string error)
    {
        if (!TryValidateActionScope(out error))
        {
            return false;
        }

        // Conditions are checked against the slide passed in, not against the host slide chosen
        // below.
        if (!EditTriggerConditionValidation.TryValidateConditions(this, slideBase, projectModelHelper, existingTrigger, out error))
        {
            return false;
        }

        // Without a SourceId, the else-action and event checks run against the slide that holds
        // the existing trigger, falling back to slideBase when that slide cannot be found. With a
        // SourceId, they use slideBase.
        var hostSlide = string.IsNullOrEmpty(SourceId)
            ? SlideContextHelper.GetTriggerHostSlide(existingTrigger) ?? slideBase
            : slideBase;

        if (!EditTriggerElseActionValidation.TryValidateElseAction(this, hostSlide, projectModelHelper, existingTrigger, out error))
        {
            return false;
        }

        return EditTriggerEventValidation.TryValidateEventDetails(this, hostSlide, projectModelHelper, existingTrigger, false, out error);
    }

    /// <summary>
    /// A null Action passes, so modify requests that leave the action unchanged are not blocked
    /// here. Only these two action values are rejected.
    /// </summary>
    internal bool TryValidateActionScope(out string error)
    {
        if (Action == Zaldaren.Design.Triggers.Action.executeJavaScript)
        {
            error = "JavaScript triggers are managed by the JS Animator or JS Interactions agents.";
            return false;
        }

        if (Action == Zaldaren.Design.Triggers.Action.Emphasize)
        {
            error = "Emphasize triggers are managed by the Built In Animator agent.";
            return false;
        }

        error = null;
        return true;
    }
}
