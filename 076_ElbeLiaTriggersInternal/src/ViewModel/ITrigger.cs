using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Design = Zaldaren.Design;
namespace ElbeLia.Triggers.Internal.ViewModel;
/// <summary>
/// Editable view of one trigger. Equality is by value through IEquatable, so two wrappers can
/// compare equal even when they are different instances.
/// </summary>
internal interface ITrigger : IEquatable<ITrigger>
{
    string TriggerName { get; set; }

    // Trigger Data
    Zaldaren.Design.Triggers.Action Action { get; set; }
    /// <summary>
    /// Read-only flag derived from the trigger's data. Set the action and variable fields rather
    /// than this.
    /// </summary>
    bool AssignsValueToVariable { get; }
    AssignmentType AssignmentType { get; set; }
    bool CanEdit { get; }
    bool CanDelete { get; }

    /// <summary>
    /// Read-only sequences. Variables are added through AddVariable or CreateVariable, not through
    /// these lists.
    /// </summary>
    IEnumerable<IConditionItem> ConditionsList { get; }
    IEnumerable<IVariableWrapper> Variables { get; }
    IEnumerable<IVariableWrapper> SpecialVariables { get; }
    TriggerEvent TriggerEvent { get; }

    // For Triggers
    List<Guid> ClickOutSideObjectGuids { get; set; }
    List<Guid> DropObjectGuids { get; set; }
    List<Guid> HoverObjectGuids { get; set; }

    List<Guid> IntersectObjectGuids { get; set; }
    /// <summary>
    /// Single-target actions store their target as a Guid. Which field is read depends on Action.
    /// </summary>
    Guid JumpToSlideGuid { get; set; }
    Guid LightBoxSlideGuid { get; set; }
    Guid PrintSlideGuid { get; set; }
    bool LightBoxShowNavigation { get; set; }
    bool RestoreOnMouseLeave { get; set; }
    Guid JumpToSceneGuid { get; set; }
    Guid ShowSubSlideGuid { get; set; }
    Guid HideSubSlideGuid { get; set; }
    Guid MoveShapeGuid { get; set; }
    Guid AnimationGuid { get; set; }
    string SetShapeStateName { get; set; }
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
    /// <summary>
    /// Seeking carries target time data rather than a bare guid.
    /// </summary>
    ITargetTimeData SeekTimelineData { get; set; }
    Guid FrameStateGuid { get; set; }
    List<Guid> StatesObjectsGuids { get; set; }
    List<Guid> StopIntersectObjectGuids { get; set; }
    Guid SubmitInteractionGuid { get; set; }

    Guid CustomActionGuid { get; set; }
    string CustomActionName { get; set; }
    bool CustomActionBoolData { get; set; }

    XApiVerb XApiStatementVerb { get; set; }
    XApiStatementType XApiStatementType { get; set; }
    XApiTargetType XApiTargetType { get; set; }
    Guid XApiStatementTargetGuid { get; set; }
    string XApiStatementCustomTarget { get; set; }
    string XApiAdvancedJson { get; set; }
    string XApiAdvancedDisplayName { get; set; }
    Guid EmphasizeShapeGuid { get; set; }
    Guid EmphasisAnimationGuid { get; set; }
    Guid SetFocusShapeGuid { get; set; }
    bool ShowCorrectIncorrectInReview { get; set; }
    bool ReviewOnlyIncorrectQuestions { get; set; }
    bool ResetIncorrectQuestionsOnly { get; set; }
    string Open { get; set; }
    string Email { get; set; }
    /// <summary>
    /// Uses the Windows Forms key enum, so combined modifier flags fit in one value.
    /// </summary>
    System.Windows.Forms.Keys OnKeyPressData { get; set; }


    string NextTriggerDescription { get; }
    string PreviousTriggerDescription { get; }

    Guid VariableGuid { get; set; }

    Guid Variable1Guid { get; set; }
    bool BoolValue { get; set; }
    string StringValue { get; set; }
    double DoubleValue { get; set; }
    Operators VariableOperator { get; set; }
    StateOperators SetStateOperator { get; set; }
    /// <summary>
    /// Read-only, so it can only be changed through the variable fields it depends on.
    /// </summary>
    bool UseVariable1 { get; }
    Guid VariableChangeGuid { get; set; }
    bool IsVariableChangedGuidValid { get; }
    bool Enabled { get; set; }
    string OnStringEvent { get; set; }
    bool IsNavigationTrigger { get; }
    bool IsNextTrigger { get; }
    bool IsPreviousTrigger { get; }
    bool IsSubmitTrigger { get; }
    bool IsHyperlinkTrigger { get; }
    bool IsTextEntryTrigger { get; }
    bool IsElseActionTrigger { get; }
    string HyperlinkTriggerText { get; set; }

    // Timeline
    bool IsSlideTimelineTrigger { get; }
    IShape TimelineShape { get; }


    ActionSubType ActionSubType { get; set; }
     
    TriggerWizardInclude StateInclude { get; set; }

    TriggerWizardAreNot StatesAreNot { get; set; }
    bool SupportsTriggerName { get; }
     
    bool SupportsEvent(string eventId);
    IEnumerable<TriggerAction> SupportedActions();

    
    ISlide Slide { get; }
    IProject Project { get; }

    /// <summary>
    /// Data, ElseTrigger and LegacyTrigger expose what this wrapper sits on. ReplaceLegacyTrigger
    /// swaps the last of these.
    /// </summary>
    ITriggerData Data { get; }
    ITrigger ElseTrigger { get; }

    ITriggerBase LegacyTrigger { get; }
    ISlideWrapperService SlideWrapperService { get; }
    Zaldaren.Design.Triggers.ITrigger WrapperOwner { get; }
    /// <summary>
    /// RandomMin and RandomMax form the range used when UseRandom is true.
    /// </summary>
    int RandomMin { get; set; }
    int RandomMax { get; set; }
    bool UseRandom { get; }


    void AddVariable(IVariableWrapper variable);
    void HighlightShape(IShape shape);
    IShape FindShape(Guid shapeGuid);
    IMedia FindMedia(Guid mediaGuid);
    ITriggerDescription GetDescription();
    string GetSlideBaseName(Guid slideGuid);
    string GetSubSlideName(Guid layerGuid);
    string GetVariableName(Guid variableGuid);
    IVariableWrapper GetVariable(Guid variableGuid);
    IVariableWrapper GetSpecialVariable(Guid variableGuid);

    IVariableWrapper CreateVariable(VariableDataType? variableDataType = null);

    /// <summary>
    /// Takes both the action and an enum name, so one action can be set with a named variant.
    /// </summary>
    void SetAction(Zaldaren.Design.Triggers.Action valueAction, string valueEnumName);


    /// <summary>
    /// Clone gives a separate wrapper. ApplyData copies another trigger's data into this one, for
    /// example to commit wizard edits.
    /// </summary>
    ITrigger Clone();
    void ApplyData(ITrigger trigger);

    void ReplaceLegacyTrigger(ITriggerBase trigger);


    Guid SourceObjectGuid { get; set; }
    IEnumerable<IShape> EventSourceShapes { get; }
    IEnumerable<IShape> ActionTargetShapes { get; }
    bool PositiveCompletionStatus { get; set; }
    bool IsReviewable { get; }
    ITriggerTime TriggerTime { get; set; }

    ITriggerContext Context { get; }
    Guid Guid { get; }
    /// <summary>
    /// Two overloads: the new owner is either another trigger or a shape.
    /// </summary>
    void TransferOwnership(Zaldaren.Design.Triggers.ITrigger newOwner);
    void TransferOwnership(IShape newOwner);
    bool IsSourceObjectValid();
}
