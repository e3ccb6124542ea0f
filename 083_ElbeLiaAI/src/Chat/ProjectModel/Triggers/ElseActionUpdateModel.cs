/*
 * Holds a partial update for the else branch of an if/elseIf trigger, where a null property means
 * "leave this field unchanged". Every conversion and merge goes through the private ActionFields
 * record struct. FromTrigger reads an existing trigger into ActionFields through TriggerModel, and
 * ToTriggerModel and ToTriggerUpdateModel write the same fields out as a TriggerUpdateModel.
 * MergeWith layers a later update over this one field by field and resolves the Deleted flag with
 * its own rule. HasApplicableChanges tells callers whether an update carries anything to apply,
 * and Deleted = true counts as a change on its own.
 */
using Design = Zaldaren.Design;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using ElbeLia.AI.Chat.Tools.Triggers.Args;

#pragma warning disable SKEXP0001

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Update model for the <c>elseAction</c> inside <c>if</c>/<c>elseIf</c> — same editable
/// action fields as <see cref="TriggerUpdateModel"/> except <c>condition</c>.
/// </summary>
[SchemaCustomizer(typeof(ElseActionUpdateModelSchemaCustomizer))]
internal sealed class ElseActionUpdateModel
{
    /// <inheritdoc cref="TriggerUpdateModel.Action" />
    [Description("The Action when the else branch executes (same supported actions as the then-action). Required when creating an else action.")]
    public Zaldaren.Design.Triggers.Action? Action { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.TargetId" />
    [Description("The exact id of the else-action target from context, if any. Same target rules as the then-action for the chosen action.")]
    public string? TargetId { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.MotionPathId" />
    [Description("For Move only: the motion path id from shapes[].animationTargets[] where kind is motionPath on the target shape.")]
    public string? MotionPathId { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.LightBoxShowNavigation" />
    [Description("For LightboxSlide only: when true, show player navigation controls in the lightbox.")]
    public bool? LightBoxShowNavigation { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.SeekTimelineData" />
    [Description("For SeekTimeline only: seek time configuration.")]
    public SeekTimelineDataModel? SeekTimelineData { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.ShapeStateName" />
    [Description("For changeShapeState only: the state name to apply.")]
    public string? ShapeStateName { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.SetStateOperator" />
    [Description("For changeShapeState only: Assignment (set to state, default) or NOTAssignment (toggle state — only Hidden or Disabled).")]
    public StateOperators? SetStateOperator { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.PositiveCompletionStatus" />
    [Description("For completeCourse only: true = Completed/Passed (default), false = Incomplete/Failed.")]
    public bool? PositiveCompletionStatus { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.AdjustVariableData" />
    [Description("For adjustVar only: operator and value configuration.")]
    public AdjustVariableDataModel? AdjustVariableData { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.Open" />
    [Description("For jumpToFileUrl only: http(s) URL or file path to open.")]
    public string? Open { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.Email" />
    [Description("For sendEmail only: recipient email address.")]
    public string? Email { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.XApiVerb" />
    [Description("For sendXApiStatement only: xAPI verb.")]
    public XApiVerb? XApiVerb { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.XApiTargetType" />
    [Description("For sendXApiStatement only: Slide, Object, or Custom target type.")]
    public XApiTargetType? XApiTargetType { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.XApiStatementTargetId" />
    [Description("For sendXApiStatement only: slide id or shape id for the statement target.")]
    public string? XApiStatementTargetId { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.XApiCustomTarget" />
    [Description("For sendXApiStatement only: custom activity id/URI when xApiTargetType is Custom.")]
    public string? XApiCustomTarget { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.PromptForUserName" />
    [Description("For PrintQuizResultsSL only: when true, prompt the learner for their name before printing.")]
    public bool? PromptForUserName { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.ShowCorrectIncorrectInReview" />
    [Description("For ReviewQuizSL only: when true, show correct and incorrect responses during review.")]
    public bool? ShowCorrectIncorrectInReview { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.ReviewIncorrectQuestionsOnly" />
    [Description("For ReviewQuizSL only: when true, review incorrect questions only.")]
    public bool? ReviewIncorrectQuestionsOnly { get; init; }

    /// <inheritdoc cref="TriggerUpdateModel.ResetIncorrectQuestionsOnly" />
    [Description("For ResetQuizSL only: when true, reset incorrect questions only.")]
    public bool? ResetIncorrectQuestionsOnly { get; init; }

    /// <summary>
    /// Deleted is not part of ActionFields. ToTriggerModel and ToTriggerUpdateModel therefore drop
    /// it, and FromTrigger always yields null for it; only MergeWith and HasApplicableChanges read
    /// it.
    /// </summary>
    [Description("Set to true to remove the else action from the trigger.")]
    public bool? Deleted { get; init; }

    /// <summary>
    /// Builds a snapshot of an existing else trigger. It wraps the trigger with its slide in a
    /// TriggerModel, copies the action fields from it, and leaves Deleted null.
    /// </summary>
    internal static ElseActionUpdateModel FromTrigger(ITriggerBase elseTrigger, ISlideBase slideBase)
    {
        // Goes through FromActionFields without a deleted argument, so the default null applies.
        return FromActionFields(ActionFields.From(new TriggerModel(elseTrigger, slideBase)));
    }

    /// <summary>
    /// Reaches TriggerModel by way of TriggerUpdateModel, so Deleted never affects the result.
    /// </summary>
    internal TriggerModel ToTriggerModel() => ToTriggerUpdateModel().ToTriggerModel();

    /// <summary>
    /// Copies every action field one to one into a TriggerUpdateModel and leaves out Deleted.
    /// </summary>
    internal TriggerUpdateModel ToTriggerUpdateModel() => CaptureActionFields().ToTriggerUpdateModel();

    /// <summary>
    /// Returns a new model in which each non-null field of later overrides this one. Fields that
    /// later leaves null keep this model's value.
    /// </summary>
    internal ElseActionUpdateModel MergeWith(ElseActionUpdateModel later)
    {
        // A null later returns this same instance rather than a copy.
        if (later is null)
        {
            // Callers may get back the receiver itself, which is fine here because the properties
            // are init-only.
            return this;
        }

        // Content is judged on action fields only and ignores Deleted. Empty strings and nested
        // models with no applicable changes do not count as content, though the merge below still
        // lets a non-null empty string override.
        bool laterHasContent = later.CaptureActionFields().HasApplicableChanges();

        // An explicit later Deleted wins. Otherwise, a later update with content clears the flag,
        // and an empty later keeps this model's flag. Example: this has Deleted = true and later
        // has only Action = X, giving Deleted null with Action X. If this has Deleted = true and
        // later is empty, Deleted stays true.
        bool? mergedDeleted = later.Deleted.HasValue
            ? later.Deleted
            : laterHasContent
                ? null
                : Deleted;

        // Action fields are merged even when the result is marked deleted, so earlier field values
        // survive alongside Deleted = true.
        return FromActionFields(CaptureActionFields().MergeWith(later.CaptureActionFields()), mergedDeleted);
    }

    /// <summary>
    /// Tells callers whether applying this update would change anything.
    /// </summary>
    internal bool HasApplicableChanges()
    {
        // A deletion request is a change even when no action field is set.
        if (Deleted == true)
        {
            return true;
        }

        // Otherwise the answer depends only on the action fields, using the non-empty and nested
        // checks in ActionFields.
        return CaptureActionFields().HasApplicableChanges();
    }

    /// <summary>
    /// Takes a positional copy of the current property values. Every merge and conversion starts
    /// from it.
    /// </summary>
    private ActionFields CaptureActionFields() => ActionFields.From(this);

    /// <summary>
    /// Deleted is passed separately because ActionFields does not carry it.
    /// </summary>
    private static ElseActionUpdateModel FromActionFields(ActionFields fields, bool? deleted = null) =>
        fields.ToElseActionUpdateModel(deleted);

    /// <summary>
    /// Mirrors the class's action properties, without Deleted, so copying and merging logic is
    /// written once. Every constructor call below is positional and several parameters share the
    /// type string? or bool?. Arguments must stay in exactly this order, because a swap would still
    /// compile. A new field has to be added to both From overloads, both To methods, MergeWith and
    /// HasApplicableChanges.
    /// </summary>
    private readonly record struct ActionFields(
        Zaldaren.Design.Triggers.Action? Action,
        string? TargetId,
        string? MotionPathId,
        bool? LightBoxShowNavigation,
        SeekTimelineDataModel? SeekTimelineData,
        string? ShapeStateName,
        StateOperators? SetStateOperator,
        bool? PositiveCompletionStatus,
        AdjustVariableDataModel? AdjustVariableData,
        string? Open,
        string? Email,
        XApiVerb? XApiVerb,
        XApiTargetType? XApiTargetType,
        string? XApiStatementTargetId,
        string? XApiCustomTarget,
        bool? PromptForUserName,
        bool? ShowCorrectIncorrectInReview,
        bool? ReviewIncorrectQuestionsOnly,
        bool? ResetIncorrectQuestionsOnly)
    {
        /// <summary>
        /// Reads the fields from a TriggerModel in constructor order. This is how FromTrigger
        /// captures an existing trigger's values.
        /// </summary>
        internal static ActionFields From(TriggerModel model) =>
            new(
                model.Action,
                model.TargetId,
                model.MotionPathId,
                model.LightBoxShowNavigation,
                model.SeekTimelineData,
                model.ShapeStateName,
                model.SetStateOperator,
                model.PositiveCompletionStatus,
                model.AdjustVariableData,
                model.Open,
                model.Email,
                model.XApiVerb,
                model.XApiTargetType,
                model.XApiStatementTargetId,
                model.XApiCustomTarget,
                model.PromptForUserName,
                model.ShowCorrectIncorrectInReview,
                model.ReviewIncorrectQuestionsOnly,
                model.ResetIncorrectQuestionsOnly);

        /// <summary>
        /// Reads the same fields from an update model in the same order. This is the source for
        /// merging, conversion and change checks.
        /// </summary>
        internal static ActionFields From(ElseActionUpdateModel model) =>
            new(
                model.Action,
                model.TargetId,
                model.MotionPathId,
                model.LightBoxShowNavigation,
                model.SeekTimelineData,
                model.ShapeStateName,
                model.SetStateOperator,
                model.PositiveCompletionStatus,
                model.AdjustVariableData,
                model.Open,
                model.Email,
                model.XApiVerb,
                model.XApiTargetType,
                model.XApiStatementTargetId,
                model.XApiCustomTarget,
                model.PromptForUserName,
                model.ShowCorrectIncorrectInReview,
                model.ReviewIncorrectQuestionsOnly,
                model.ResetIncorrectQuestionsOnly);

        /// <summary>
        /// Rebuilds an update model by name. The deleted argument restores the flag that this
        /// struct does not hold.
        /// </summary>
        internal ElseActionUpdateModel ToElseActionUpdateModel(bool? deleted = null) =>
            new()
            {
                Action = Action,
                TargetId = TargetId,
                MotionPathId = MotionPathId,
                LightBoxShowNavigation = LightBoxShowNavigation,
                SeekTimelineData = SeekTimelineData,
                ShapeStateName = ShapeStateName,
                SetStateOperator = SetStateOperator,
                PositiveCompletionStatus = PositiveCompletionStatus,
                AdjustVariableData = AdjustVariableData,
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
                Deleted = deleted,
            };

        /// <summary>
        /// Produces the shared trigger update shape. No Deleted is set because TriggerUpdateModel
        /// is built only from action fields here.
        /// </summary>
        internal TriggerUpdateModel ToTriggerUpdateModel() =>
            new()
            {
                Action = Action,
                TargetId = TargetId,
                MotionPathId = MotionPathId,
                LightBoxShowNavigation = LightBoxShowNavigation,
                SeekTimelineData = SeekTimelineData,
                ShapeStateName = ShapeStateName,
                SetStateOperator = SetStateOperator,
                PositiveCompletionStatus = PositiveCompletionStatus,
                AdjustVariableData = AdjustVariableData,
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
            };

        /// <summary>
        /// Each field takes later's value when it is non-null, otherwise this struct's value.
        /// SeekTimelineData is replaced as a whole, but AdjustVariableData is merged by its own
        /// MergeWith. An existing model A with a later B gives A.MergeWith(B), and no existing
        /// model gives new AdjustVariableDataModel().MergeWith(B). A null later keeps A.
        /// </summary>
        internal ActionFields MergeWith(ActionFields later) =>
            new(
                later.Action ?? Action,
                later.TargetId ?? TargetId,
                later.MotionPathId ?? MotionPathId,
                later.LightBoxShowNavigation ?? LightBoxShowNavigation,
                later.SeekTimelineData ?? SeekTimelineData,
                later.ShapeStateName ?? ShapeStateName,
                later.SetStateOperator ?? SetStateOperator,
                later.PositiveCompletionStatus ?? PositiveCompletionStatus,
                later.AdjustVariableData is null
                    ? AdjustVariableData
                    : (AdjustVariableData ?? new AdjustVariableDataModel()).MergeWith(later.AdjustVariableData),
                later.Open ?? Open,
                later.Email ?? Email,
                later.XApiVerb ?? XApiVerb,
                later.XApiTargetType ?? XApiTargetType,
                later.XApiStatementTargetId ?? XApiStatementTargetId,
                later.XApiCustomTarget ?? XApiCustomTarget,
                later.PromptForUserName ?? PromptForUserName,
                later.ShowCorrectIncorrectInReview ?? ShowCorrectIncorrectInReview,
                later.ReviewIncorrectQuestionsOnly ?? ReviewIncorrectQuestionsOnly,
                later.ResetIncorrectQuestionsOnly ?? ResetIncorrectQuestionsOnly);

        /// <summary>
        /// Strings count only when non-empty. The two nested models count only when their own
        /// HasApplicableChanges returns true. Every other nullable value counts as soon as it is
        /// set, even false or a default enum value.
        /// </summary>
        internal bool HasApplicableChanges()
        {
            // Short-circuits at the first field that qualifies. For example, only
            // PositiveCompletionStatus = false returns true, while only TargetId = "" returns
            // false.
            return Action is not null
                   || !string.IsNullOrEmpty(TargetId)
                   || !string.IsNullOrEmpty(MotionPathId)
                   || LightBoxShowNavigation is not null
                   || SeekTimelineData?.HasApplicableChanges() == true
                   || !string.IsNullOrEmpty(ShapeStateName)
                   || SetStateOperator is not null
                   || PositiveCompletionStatus is not null
                   || AdjustVariableData?.HasApplicableChanges() == true
                   || !string.IsNullOrEmpty(Open)
                   || !string.IsNullOrEmpty(Email)
                   || XApiVerb is not null
                   || XApiTargetType is not null
                   || !string.IsNullOrEmpty(XApiStatementTargetId)
                   || !string.IsNullOrEmpty(XApiCustomTarget)
                   || PromptForUserName is not null
                   || ShowCorrectIncorrectInReview is not null
                   || ReviewIncorrectQuestionsOnly is not null
                   || ResetIncorrectQuestionsOnly is not null;
        }
    }
}
