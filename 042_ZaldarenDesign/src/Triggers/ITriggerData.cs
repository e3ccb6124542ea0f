/*
 * Holds the full settings of one trigger as a flat record of mostly settable properties. These
 * include the action to run and the Guids of the slides, scenes, media, shapes, timelines and
 * variables that actions target. They also include event settings such as key presses, cue points
 * and times, and the object lists used by drop, intersect, hover and click-outside events. The
 * record is history-tracked, translatable and part of the project tree. It can be copied, cloned
 * or written to XML, and it can own an else trigger that is created and removed on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Triggers;

public interface ITriggerData : IHistoryData, ITranslationUnit, IProjectNode
{
    string TriggerName { get; set; }
    Action Action { get; set; }
    Guid VariableGuid { get; set; }
    string OnStringEvent { get; set; }
    /// <summary>
    /// TriggerTimeConstants provides int sentinels, UseTime and UnassignedCuePoint, of the same
    /// type as this field.
    /// </summary>
    int CuePoint { get; set; }
    TimeSpan Time { get; set; }
    ITargetTimeData SeekTimelineData { get; set; }
    Operators VariableOperator { get; set; }
    StateOperators SetStateOperator { get; set; }
    string BoolValue { get; set; }
    bool UseRandom { get; set; }
    string ActionName { get; set; }
    Keys OnKeyPressData { get; set; }
    bool RestoreOnMouseLeave { get; set; }
    string SetShapeStateName { get; set; }
    Guid MotionPathGuid { get; set; }
    ShapeMotionAnimation NewMotionPath { get; set; }
    Guid VariableChangeGuid { get; set; }
    ActionSubType ActionSubType { get; set; }
    Guid PlaySoundGuid { get; set; }
    Guid PauseSoundGuid { get; set; }
    Guid StopSoundGuid { get; set; }
    Guid PlayVideoGuid { get; set; }
    Guid StopVideoGuid { get; set; }
    Guid PauseVideoGuid { get; set; }
    Guid JumpToSlideGuid { get; set; }
    Guid LightBoxSlideGuid { get; set; }
    Guid PrintSlideGuid { get; set; }
    Guid JumpToSceneGuid { get; set; }
    Guid ShowSubSlideGuid { get; set; }
    Guid HideSubSlideGuid { get; set; }
    Guid ResumeTimelineGuid { get; set; }
    Guid PauseTimelineGuid { get; set; }
    Guid FrameStateGuid { get; set; }
    Guid SetShapeStateGuid { get; set; }
    Guid SubmitInteractionGuid { get; set; }
    Guid MoveShapeGuid { get; set; }
    double DoubleValue { get; set; }
    int RandomMin { get; set; }
    int RandomMax { get; set; }
    string VariableValue1 { get; set; }
    ICustomActionData CustomActionData { get; set; }
    bool LightBoxShowNavigation { get; set; }
    string Open { get; set; }
    string Email { get; set; }
    string JavaScript { get; set; }
    Guid Variable1Guid { get; set; }
    bool PositiveCompletionStatus { get; set; }

    Guid FrameActionGuid { get; set; }
    Guid AnimationGuid { get; set; }
    /// <summary>
    /// Each of these Guid lists is a mutable List with a setter, so callers may replace the whole
    /// list or change its contents in place.
    /// </summary>
    List<Guid> DropObjectGuids { get; set; }
    List<Guid> IntersectObjectGuids { get; set; }
    List<Guid> StopIntersectObjectGuids { get; set; }
    List<Guid> HoverObjectGuids { get; set; }
    List<Guid> ClickOutSideObjectGuids { get; set; }
    List<Guid> StatesObjectsGuids { get; set; }
    string StateName { get; set; }
    bool UseVariable1 { get; set; }
    TriggerWizardAreNot StatesAreNot { get; set; }
    TriggerWizardInclude StateInclude { get; set; }
    NavigationState NavigationState { get; set; }
    ITriggerBase Trigger { get; set; }
    NavigationDirection NavigationIntent { get; set; }
    IBrowserOptions OpenOptions { get; set; }
    bool SupportsTriggerName { get; }
    /// <summary>
    /// Exposed as a set, so each feature name appears at most once.
    /// </summary>
    ISet<string> ManifestFeatureNames { get; }
    /// <summary>
    /// Stores a double count of seconds, whereas Time above is a TimeSpan.
    /// </summary>
    double TimeSeconds { get; set; }
    bool Enabled { get; set; }
    bool CaseSensitive { get; set; }
    string ChicoStageObjectId { get; set; }
    string ChicoValueType { get; set; }
    Guid DisableShapeGuid { get; set; }
    IXApiStatementData XApiStatementData { get; set; }
    IEmphasisAnimationData EmphasisAnimationData { get; set; }

    Guid SetFocusShapeGuid { get; set; }

    /// <summary>
    /// Gets the trigger which will be used if the condition is not met (Otherwise)
    /// </summary>
    ITriggerBase ElseTrigger { get; }
    /// <summary>
    /// ElseTrigger has no setter, so callers add or drop it through these two methods.
    /// </summary>
    void CreateElseTrigger();
    void RemoveElseTrigger();
    /// <summary>
    /// CopyFrom fills this existing instance from another ITriggerData, whereas Clone returns a
    /// separate ITriggerData.
    /// </summary>
    void CopyFrom(ITriggerData data);
    ITriggerData Clone();
    /// <summary>
    /// The caller supplies the element name, so the same data can be written under different XML
    /// tags.
    /// </summary>
    XElement CreateXElement(IXWriter writer, XName name);
    bool HasOpenOptions();
    /// <summary>
    /// Swaps an old Guid for a new one in this data's references; the condition item and condition
    /// collection declare the same method.
    /// </summary>
    void ReplaceGuidFast(Guid oldGuid, Guid newGuid);
    /// <summary>
    /// Language-specific counterpart of the VariableValue1 text.
    /// </summary>
    string GetVariableValue1ForLanguage(ILanguage language);
}
