using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Editable trigger wrapper; the many Guid properties each hold the target for one kind of
    /// action.
    /// </summary>
    internal interface ITrigger : IEquatable<ITrigger>
    {
        event EventHandler Updated;

        Zaldaren.Design.Triggers.Action Action { get; set; }

        /// <summary>
        /// True when the action writes a value to a variable.
        /// </summary>
        bool AssignsValueToVariable { get; }

        AssignmentType AssignmentType { get; set; }

        bool CanEdit { get; }

        bool CanDelete { get; }

        IEnumerable<IConditionItem> ConditionsList { get; }

        IEnumerable<IVariable> Variables { get; }

        Zaldaren.Design.Triggers.TriggerEvent TriggerEvent { get; }

        /// <summary>
        /// Object lists used by events that involve several shapes.
        /// </summary>
        List<Guid> ClickOutSideObjectGuids { get; set; }

        List<Guid> DropObjectGuids { get; set; }

        List<Guid> HoverObjectGuids { get; set; }

        List<Guid> IntersectObjectGuids { get; set; }

        /// <summary>
        /// Navigation targets; which one is used depends on the Action.
        /// </summary>
        Guid JumpToSlideGuid { get; set; }

        Guid LightBoxSlideGuid { get; set; }

        bool LightBoxShowNavigation { get; set; }

        bool RestoreOnMouseLeave { get; set; }

        Guid JumpToSceneGuid { get; set; }

        Guid ShowSubSlideGuid { get; set; }

        Guid HideSubSlideGuid { get; set; }

        Guid MoveShapeGuid { get; set; }

        Guid AnimationGuid { get; set; }

        /// <summary>
        /// Target state by name; SetShapeStateGuid gives the shape it applies to.
        /// </summary>
        string SetShapeStateName { get; set; }

        /// <summary>
        /// Used by shape triggers with a source object that could be the owner of a trigger,
        /// and the shape field only has the state name (no GUID).
        /// </summary>
        string StateName { get; set; }

        Guid SetShapeStateGuid { get; set; }

        Guid MotionPathGuid { get; set; }

        Guid PlaySoundGuid { get; set; }

        Guid PauseSoundGuid { get; set; }

        Guid StopSoundGuid { get; set; }

        Guid PlayVideoGuid { get; set; }

        Guid PauseVideoGuid { get; set; }

        Guid StopVideoGuid { get; set; }

        Guid PauseTimelineGuid { get; set; }

        Guid ResumeTimelineGuid { get; set; }

        Guid FrameStateGuid { get; set; }

        List<Guid> StatesObjectsGuids { get; set; }

        List<Guid> StopIntersectObjectGuids { get; set; }

        Guid SubmitInteractionGuid { get; set; }

        Guid CustomActionGuid { get; set; }

        string CustomActionName { get; set; }

        bool CustomActionBoolData { get; set; }

        bool ShowCorrectIncorrectInReview { get; set; }

        string Open { get; set; }

        string Email { get; set; }

        /// <summary>
        /// Key pressed for a key press event.
        /// </summary>
        Keys OnKeyPressData { get; set; }

        string NextTriggerDescription { get; }

        string PreviousTriggerDescription { get; }

        /// <summary>
        /// Variable the action or condition reads or writes.
        /// </summary>
        Guid VariableGuid { get; set; }

        /// <summary>
        /// Second variable, used in place of a literal value when UseVariable1 is true.
        /// </summary>
        Guid Variable1Guid { get; set; }

        /// <summary>
        /// Literal values; which one applies follows the variable data type.
        /// </summary>
        bool BoolValue { get; set; }

        string StringValue { get; set; }

        double DoubleValue { get; set; }

        double TimeSeconds { get; set; }

        /// <summary>
        /// Cue point for the trigger; IsCuePointValid says whether it can be used.
        /// </summary>
        int CuePoint { get; set; }

        bool IsCuePointValid { get; }

        /// <summary>
        /// Operator applied between the variable and the value.
        /// </summary>
        Operators VariableOperator { get; set; }

        bool UseVariable1 { get; }

        /// <summary>
        /// Variable watched by a variable change event; IsVariableChangedGuidValid checks it.
        /// </summary>
        Guid VariableChangeGuid { get; set; }

        bool IsVariableChangedGuidValid { get; }

        /// <summary>
        /// A disabled trigger remains in the list but is shown as off.
        /// </summary>
        bool Enabled { get; set; }

        string OnStringEvent { get; set; }

        /// <summary>
        /// When true, this trigger is a next trigger. This is determined by seeing if the next SceneGuid is SpecialTriggerTarget.NextXXX
        /// and the slide is blank.
        /// </summary>
        bool IsNavigationTrigger { get; }

        /// <summary>
        /// When true this trigger happens on the next. This can be the next button, see IsNavigationTrigger. Or the next scene
        /// option when the next SceneGuid is SpecialTriggerTarget.NextScene and the slide is blank.
        /// </summary>
        bool IsNextTrigger { get; }

        /// <summary>
        /// When true this trigger happens on the previous. This can be the previous button, see IsNavigationTrigger. Or the previous
        /// scene option when the previous SceneGuid is SpecialTriggerTarget.PreviousScene and the slide is blank.
        /// </summary>
        bool IsPreviousTrigger { get; }

        /// <summary>
        /// When true this trigger is given to the next button triggers within zaldaren as a submit trigger, invokes validation for quizzing.
        /// </summary>
        bool IsSubmitTrigger { get; }

        bool IsHyperlinkTrigger { get; }

        string HyperlinkTriggerText { get; }

        /// <summary>
        /// True when the trigger is driven by a slide timeline; TimelineShape names the timeline.
        /// </summary>
        bool IsSlideTimelineTrigger { get; }

        IShape TimelineShape { get; }

        ActionSubType ActionSubType { get; set; }

        /// <summary>
        /// Options for state based conditions chosen in the wizard.
        /// </summary>
        TriggerWizardInclude StateInclude { get; set; }

        TriggerWizardAreNot StatesAreNot { get; set; }

        bool SupportsEvent(string eventId);

        IEnumerable<TriggerAction> SupportedActions();

        ISlide Slide { get; }

        IProject Project { get; }

        /// <summary>
        /// Raw trigger data read by the view model.
        /// </summary>
        TriggerData Data { get; }

        /// <summary>
        /// The design trigger that this wrapper edits.
        /// </summary>
        Trigger LegacyTrigger { get; }

        Zaldaren.Design.Triggers.ITrigger LegacyITrigger { get; }

        /// <summary>
        /// Range for a random value; UseRandom says whether the range is used.
        /// </summary>
        int RandomMin { get; set; }

        int RandomMax { get; set; }

        bool UseRandom { get; }

        /// <summary>
        /// Shape that raises the event.
        /// </summary>
        Guid SourceObjectGuid { get; set; }

        IEnumerable<IShape> EventSourceShapes { get; }

        IEnumerable<IShape> ActionTargetShapes { get; }

        /// <summary>
        /// True when all conditions are considered complete when processed in the condition checker. This generally means
        /// that values have been selected and the conditions and comparisons are valid and can be processed in the checker.
        /// </summary>
        bool PositiveCompletionStatus { get; set; }

        /// <summary>
        /// Whether the trigger can be shown in review.
        /// </summary>
        bool IsReviewable { get; }

        /// <summary>
        /// Register a variable, this should be in the scope of the project described by the slide.
        /// </summary>
        void AddVariable(IVariable variable);

        /// <summary>
        /// Marks the shape on the slide so the user can see which shape a trigger refers to.
        /// </summary>
        void HighlightShape(IShape shape);

        IShape FindShape(Guid shapeGuid);

        /// <summary>
        /// Source and target objects as described for a given grouping.
        /// </summary>
        ITriggerDescription GetDescription(Grouping grouping);

        string GetSceneName(Guid sceneGuid);

        string GetSlideName(Guid slideGuid);

        /// <summary>
        /// Slide name without scene or layer detail.
        /// </summary>
        string GetSlideBaseName(Guid slideGuid);

        string GetSubSlideName(Guid layerGuid);

        string GetVariableName(Guid variableGuid);

        IVariable GetVariable(Guid variableGuid);

        /// <summary>
        /// Makes a new variable for this trigger; AddVariable registers it.
        /// </summary>
        IVariable CreateVariable();

        /// <summary>
        /// Sets the action together with the enum name that selects its sub type.
        /// </summary>
        void SetAction(Zaldaren.Design.Triggers.Action valueAction, string valueEnumName);

        /// <summary>
        /// A copy that can be edited and later written back with ApplyData.
        /// </summary>
        ITrigger Clone();

        /// <summary>
        /// Copies the data of another trigger onto this one, used after editing a Clone.
        /// </summary>
        void ApplyData(ITrigger trigger);

        /// <summary>
        /// Groups several changes; disposing the result ends the update.
        /// </summary>
        IDisposable BeginUpdate();

        /// <summary>
        /// Points this wrapper at a different design trigger.
        /// </summary>
        void ReplaceLegacyTrigger(Trigger trigger);
    }

    /// <summary>
    /// Where a trigger sits in the grouped list: item, trigger group and object group.
    /// </summary>
    internal interface ITriggerContext
    {
        ITriggerItem TriggerItem { get; }

        ITriggerGroup TriggerGroup { get; }

        IObjectGroup TriggerObjectGroup { get; }
    }

    /// <summary>
    /// The objects on each side of a trigger, used for grouping and text.
    /// </summary>
    internal interface ITriggerDescription
    {
        ITriggerObjects SourceObjects { get; }

        ITriggerObjects TargetObjects { get; }
    }

    /// <summary>
    /// Groups of rules run when a trigger is edited.
    /// </summary>
    internal enum RuleGroup
    {
        QuizTriggerInjection,
        StateCleanup,
        EditCompleted,
        Events
    }

    /// <summary>
    /// Built in buttons that can act as the source of a trigger.
    /// </summary>
    public enum SpecialTriggerSource
    {
        None,
        NextButtonAndOrSwipe,
        PreviousButtonAndOrSwipe,
        SubmitButton
    }

    /// <summary>
    /// Built in navigation targets; None and Unassigned are kept separate.
    /// </summary>
    public enum SpecialTriggerTarget
    {
        None,
        Unassigned,
        NextButton,
        NextScene,
        NextSlide,
        PreviousButton,
        PreviousScene,
        PreviousSlide
    }
}
