/*
 * Wraps a TriggerDataModel and exposes its many fields (slide, scene, shape, video, audio, frame,
 * interaction and other data) as properties that read the model directly and write through
 * RegisterUndo, so edits can be undone and the XML attributes map one-to-one onto model values.
 * Nested parts (seek timeline, browser options, custom action, xAPI statement, emphasis animation,
 * else trigger) are wrapped lazily in cached fields; OnModelChanged and the setters keep those
 * caches bound to the current model elements. The action enum is cached beside Model.ActionName
 * and re-derived after construction, deserialization and model changes. Legacy binary data is read
 * by LegacySetObjectData, history snapshots round-trip through Save and Restore, and
 * ReplaceGuidFast and IIdentifierOwner.Guids walk the same set of object references. The trigger's
 * VariableValue1 is also offered as a translation unit that never asks to be translated.
 */
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Action = Zaldaren.Design.Triggers.Action;
using DM = Zaldaren.Design.DataModel;

namespace Zaldaren.Design.Triggers
{
    [Serializable]
    [XmlRoot("triggerdata")]
    public sealed class TriggerData : ModelItem<TriggerDataModel>, IModelCompositeElementProvider, ITriggerData, IHistoryData, ITranslationUnit, IIdentifierOwner, ITranslationNode, IWordTranslationUnit
    {
        /// <summary>
        /// Keys under which LegacySetObjectData looks up values in a legacy SerializationInfo; the
        /// stored data is found only under these exact strings, so renaming one stops that value
        /// from loading, independent of the XML attribute names on the properties.
        /// </summary>
        private static class SerializationConstants
        {
            public const string NavigationState = "NavigationState";
            public const string NavigationIntent = "NavigationIntent";
            public const string SeekTimeline = "SeekTimeline";
            public const string ManifestFeatureNames = "ManifestFeatureNames";
            public const string Enabled = "enabled";
            public const string JumpToSlideGuid = "jumptoslideguid";
            public const string JumpToSceneGuid = "jumptosceneguid";
            public const string ActionSubType = "actionsubtype";
            public const string ActionName = "actionName";
            public const string Action = "action";
            public const string StatesObjectsGuids = "statesobjectsguids";
            public const string SetShapeStateName = "setshapestatename";
            public const string FrameStateGuid = "framestateguid";
            public const string ShowSubSlideGuid = "showsubslideguid";
            public const string HideSubSlideGuid = "hidesubslideguid";
            public const string VariableGuid = "variableguid";
            public const string LightBoxSlideGuid = "lightboxslideguid";
            public const string LightBoxShowNavigation = "lightboxshownavigation";
            public const string PrintSlideGuid = "printslideguid";
            public const string MoveShapeGuid = "moveShapeGuid";
            public const string MotionPathGuid = "motionPathGuid";
            public const string StopVideoGuid = "stopvideoguid";
            public const string PlayVideoGuid = "playvideoguid";
            public const string PauseVideoGuid = "pausevideoguid";
            public const string ResumeVideoGuid = "resumevideoguid";
            public const string PlaySoundGuid = "playsoundguid";
            public const string PauseSoundGuid = "pausesoundguid";
            public const string ResumeSoundGuid = "resumesoundguid";
            public const string StopSoundGuid = "stopsoundguid";
            public const string PositiveCompletionStatus = "positiveCompletionStatus";
            public const string Variable1Guid = "variable1guid";
            public const string VariableOperator = "variableoperator";
            public const string VariableValue1 = "variablevalue1";
            public const string UseVariable1 = "usevariable1";
            public const string DoubleValue = "doublevalue";
            public const string BoolValue = "boolvalue";
            public const string UseRandom = "useRandom";
            public const string RandomMin = "randomMin";
            public const string RandomMax = "randomMax";
            public const string ResumeTimelineGuid = "resumetimelineguid";
            public const string PauseTimelineGuid = "pausetimelineguid";
            public const string Open = "open";
            public const string OpenOptions = "openoptions";
            public const string Email = "email";
            public const string JavaScript = "javascript";
            public const string SubmitInteractionGuid = "submitinteractionguid";
            public const string CustomActionData = "customActionData";
            public const string FrameActionGuid = "frameactionguid";
            public const string IntersectObjectGuids = "intersectobjectguids";
            public const string StopIntersectObjectGuids = "stopintersectobjectguids";
            public const string StateName = "statename";
            public const string OnStringEvent = "onstringevent";
            public const string OnKeyPressData = "onkeypressdata";
            public const string StatesAreNot = "statesarenot";
            public const string AnimationGuid = "animationGuid";
            public const string Time = "time";
            public const string CuePoint = "cuePoint";
            public const string DropObjectGuids = "dropobjectguids";
            public const string HoverObjectGuids = "hoverobjectguids";
            public const string VariableChangeGuid = "variablechangeguid";
            public const string StateInclude = "stateinclude";
            public const string ClickOutsideObjectGuids = "clickoutsideobjectguids";
            public const string SetShapeStateGuid = "setshapestateguid";
            public const string RestoreOnMouseLeave = "restoreonmouseleave";
            public const string ShowShapeGuid = "showshapeguid";
            public const string HideShapeGuid = "hideshapeguid";
            public const string EnableShapeGuid = "enableshapeguid";
            public const string DisableShapeGuid = "disableshapeguid";
            public const string BringToFrontShapeGuid = "bringtofrontshapeguid";
            public const string SendToBackShapeGuid = "sendtobackshapeguid";
            public const string CaseSensitive = "casesensitive";
            public const string XApiStatement = "XApiStatement";
        }

        /// <summary>
        /// Backing value for CanRegisterUndo; starts true.
        /// </summary>
        private bool canRegisterUndo = true;
        /// <summary>
        /// Cached wrappers around nested model elements, built on first read of their properties
        /// and kept in step by OnModelChanged or by their setters.
        /// </summary>
        private DM.Triggers.TargetTimeData seekTimelineData;
        private DM.BrowserOptions openOptions;
        private DM.Triggers.CustomActionData customActionData;
        private DM.Triggers.XApiStatementData xApiStatementData;
        private DM.Triggers.EmphasisAnimationData emphasisAnimationData;

        /// <summary>
        /// Hands the base model to callers that see this object only as an
        /// IModelCompositeElementProvider.
        /// </summary>
        ModelCompositeElement IModelCompositeElementProvider.Model => base.Model;

        /// <summary>
        /// The flag is pushed down to the nested custom action and seek timeline wrappers; reading
        /// those properties builds their wrappers if none exist yet, so both always receive the new
        /// value.
        /// </summary>
        public override bool CanRegisterUndo
        {
            get => canRegisterUndo;
            set
            {
                canRegisterUndo = value;
                if (CustomActionData != null)
                    CustomActionData.CanRegisterUndo = value;
                if (SeekTimelineData != null)
                    SeekTimelineData.CanRegisterUndo = value;
            }
        }

        [XmlIgnore]
        public Zaldaren.Enums.NavigationDirection NavigationIntent
        {
            // The model keeps 025's enum; this version's has the same members and values.
            get => (Zaldaren.Enums.NavigationDirection)(NavigationDirection)Model.NavigationIntent;
            // The public enum is cast back to the model's NavigationDirection by underlying value
            // before the undoable write.
            set => this.RegisterUndo(() => Model.NavigationIntent, (NavigationDirection)value);
        }

        [XmlIgnore]
        public Zaldaren.Enums.NavigationState NavigationState
        {
            // The stored state is reported only when NavigationTriggerRules.IsClick says this is a
            // click trigger; for any other trigger the getter returns the enum default even though
            // the model may hold another value.
            get => NavigationTriggerRules.IsClick(this) ? (Zaldaren.Enums.NavigationState)Model.NavigationState.Value : default(Zaldaren.Enums.NavigationState);
            // The setter stores the value whether or not the trigger is a click trigger.
            set => this.RegisterUndo(() => Model.NavigationState, (NavigationState)value);
        }

        /// <summary>
        /// Owning trigger, assigned from outside; Enabled and OnStringEvent check it for null,
        /// while Restore, CopyFrom callers and the translation members below dereference it and
        /// need it set first.
        /// </summary>
        [XmlIgnore]
        public ITriggerBase Trigger { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled
        {
            get { return Model.Enabled; }
            set
            {
                // An unchanged value records nothing, so toggling to the current state adds no
                // undo entry.
                if (Model.Enabled != value)
                {
                    // The lambda that assigns the value also asks the owner's project to refresh
                    // trigger links, so whenever the value is applied through it the links follow;
                    // with no owning trigger only the model changes.
                    this.RegisterUndo(oldValue =>
                    {
                        Model.Enabled = oldValue;
                        Trigger?.Project.NotifyTriggerLinkToChanged(Trigger);
                    }, () => Model.Enabled.Value, value, Properties.Resources.EnableDisableAction);
                }
            }
        }

        [XmlAttribute("onstringevent")]
        public string OnStringEvent
        {
            get => Model.OnStringEvent;
            set
            {
                // The undo entry is registered before the model is written.
                this.RegisterUndo((string)null);
                Model.OnStringEvent = value;

                // The group is derived from the event name: "OnNextButtonClick" puts the trigger
                // in the NextButton group, and any other name, including an empty one, resets it
                // to None.
                if (Trigger != null)
                    Trigger.Group = value == "OnNextButtonClick" ? Zaldaren.Enums.TriggerGroup.NextButton : Zaldaren.Enums.TriggerGroup.None;
            }
        }

        /// <summary>
        /// ActionName and Action are two views of the same model field; both setters keep the
        /// cached enum and the stored name in step.
        /// </summary>
        [XmlAttribute("actionName")]
        public string ActionName { get => Model.ActionName; set => SetActionName(value); }
        /// <summary>
        /// Holds jumpToSlide only until a constructor or OnModelChanged reads Model.ActionName.
        /// </summary>
        private Action action = Zaldaren.Design.Triggers.Action.jumpToSlide;
        public Action Action { get => action; set => SetAction(value); }

        [XmlAttribute("actionsubtype")]
        public Zaldaren.Enums.ActionSubType ActionSubType
        {
            // Converts between the public and model ActionSubType enums by underlying value in
            // both directions.
            get => (Zaldaren.Enums.ActionSubType)(ActionSubType)Model.ActionSubType;
            set => this.RegisterUndo(() => Model.ActionSubType, (ActionSubType)value);
        }

        [XmlAttribute("onkeypressdata")]
        public Keys OnKeyPressData
        {
            // Key and case sensitivity live together in the model's key press section.
            get => Model.KeyPressData.OnKeyPressData;
            set => this.RegisterUndo(() => Model.KeyPressData.OnKeyPressData, value);
        }

        [XmlAttribute("casesensitive")]
        public bool CaseSensitive
        {
            get => Model.KeyPressData.CaseSensitive;
            set => this.RegisterUndo(() => Model.KeyPressData.CaseSensitive, value);
        }

        [XmlAttribute("jumptoslideguid")]
        public Guid JumpToSlideGuid
        {
            // Each Guid property from here on points at a project object by id; ReplaceGuidFast
            // and IIdentifierOwner.Guids list these same fields by hand, so a new reference field
            // has to be added to both to be remapped and reported.
            get => Model.SlideData.JumpToSlideGuid;
            set => this.RegisterUndo(() => Model.SlideData.JumpToSlideGuid, value);
        }

        [XmlAttribute("lightboxslideguid")]
        public Guid LightBoxSlideGuid
        {
            get => Model.SlideData.LightBoxSlideGuid;
            set => this.RegisterUndo(() => Model.SlideData.LightBoxSlideGuid, value);
        }

        [XmlAttribute("printslideguid")]
        public Guid PrintSlideGuid
        {
            get => Model.SlideData.PrintSlideGuid;
            set => this.RegisterUndo(() => Model.SlideData.PrintSlideGuid, value);
        }

        [XmlAttribute("lightboxshownavigation")]
        public bool LightBoxShowNavigation
        {
            get => Model.SlideData.LightBoxShowNavigation;
            set => this.RegisterUndo(() => Model.SlideData.LightBoxShowNavigation, value);
        }

        [XmlAttribute("jumptosceneguid")]
        public Guid JumpToSceneGuid
        {
            get => Model.SceneData.JumpToSceneGuid;
            set => this.RegisterUndo(() => Model.SceneData.JumpToSceneGuid, value);
        }

        [XmlAttribute("showshapeguid")]
        public Guid ShowShapeGuid
        {
            get => Model.ShapeData.ShowShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.ShowShapeGuid, value);
        }

        [XmlAttribute("hideshapeguid")]
        public Guid HideShapeGuid
        {
            get => Model.ShapeData.HideShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.HideShapeGuid, value);
        }

        [XmlAttribute("enableshapeguid")]
        public Guid EnableShapeGuid
        {
            get => Model.ShapeData.EnableShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.EnableShapeGuid, value);
        }

        [XmlAttribute("disableshapeguid")]
        public Guid DisableShapeGuid
        {
            get => Model.ShapeData.DisableShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.DisableShapeGuid, value);
        }

        [XmlAttribute("bringtofrontshapeguid")]
        public Guid BringToFrontShapeGuid
        {
            get => Model.ShapeData.BringToFrontShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.BringToFrontShapeGuid, value);
        }

        [XmlAttribute("sendtobackshapeguid")]
        public Guid SendToBackShapeGuid
        {
            get => Model.ShapeData.SendToBackShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeData.SendToBackShapeGuid, value);
        }

        [XmlAttribute("setshapestateguid")]
        public Guid SetShapeStateGuid
        {
            get => Model.ShapeData.SetShapeStateGuid;
            set => this.RegisterUndo(() => Model.ShapeData.SetShapeStateGuid, value);
        }

        [XmlAttribute("setshapestatename")]
        public string SetShapeStateName
        {
            get => Model.ShapeData.SetShapeStateName;
            set => this.RegisterUndo(() => Model.ShapeData.SetShapeStateName, value);
        }

        [XmlAttribute("stateinclude")]
        public Zaldaren.Enums.TriggerWizardInclude StateInclude
        {
            // Both state filters are stored as model enums and converted by underlying value.
            get => (Zaldaren.Enums.TriggerWizardInclude)(TriggerWizardInclude)Model.ShapeData.StateInclude;
            set => this.RegisterUndo(() => Model.ShapeData.StateInclude, (TriggerWizardInclude)value);
        }

        [XmlAttribute("statesarenot")]
        public Zaldaren.Enums.TriggerWizardAreNot StatesAreNot
        {
            get => (Zaldaren.Enums.TriggerWizardAreNot)(TriggerWizardAreNot)Model.ShapeData.StatesAreNot;
            set => this.RegisterUndo(() => Model.ShapeData.StatesAreNot, (TriggerWizardAreNot)value);
        }

        [XmlArray("statesobjectsguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "statesobjectsguid")]
        public List<Guid> StatesObjectsGuids
        {
            // Reading converts the model's GuidListModel into a List<Guid>; the setter hands a
            // whole list back to the model under undo.
            get => (GuidListModel)Model.ShapeData.StatesObjectGuids;
            set => this.RegisterUndo(() => Model.ShapeData.StatesObjectGuids, value);
        }

        [XmlAttribute("statename")]
        public string StateName
        {
            get => Model.ShapeData.StateName;
            set => this.RegisterUndo(() => Model.ShapeData.StateName, value);
        }

        [XmlArray("dropobjectguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "dropobjectguid")]
        public List<Guid> DropObjectGuids
        {
            get => (GuidListModel)Model.ShapeData.DropObjectGuids;
            set => this.RegisterUndo(() => Model.ShapeData.DropObjectGuids, value);
        }

        [XmlArray("intersectobjectguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "intersectobjectguid")]
        public List<Guid> IntersectObjectGuids
        {
            get => (GuidListModel)Model.ShapeData.IntersectObjectGuids;
            set => this.RegisterUndo(() => Model.ShapeData.IntersectObjectGuids, value);
        }

        [XmlArray("stopintersectobjectguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "stopintersectobjectguid")]
        public List<Guid> StopIntersectObjectGuids
        {
            get => (GuidListModel)Model.ShapeData.StopIntersectObjectGuids;
            set => this.RegisterUndo(() => Model.ShapeData.StopIntersectObjectGuids, value);
        }

        [XmlArray("hoverobjectguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "hoverobjectguid")]
        public List<Guid> HoverObjectGuids
        {
            get => (GuidListModel)Model.ShapeData.HoverObjectGuids;
            set => this.RegisterUndo(() => Model.ShapeData.HoverObjectGuids, value);
        }

        [XmlAttribute("showsubslideguid")]
        public Guid ShowSubSlideGuid
        {
            get => Model.SlideLayerData.ShowSubSlideGuid;
            set => this.RegisterUndo(() => Model.SlideLayerData.ShowSubSlideGuid, value);
        }

        [XmlAttribute("hidesubslideguid")]
        public Guid HideSubSlideGuid
        {
            get => Model.SlideLayerData.HideSubSlideGuid;
            set => this.RegisterUndo(() => Model.SlideLayerData.HideSubSlideGuid, value);
        }

        [XmlAttribute("resumetimelineguid")]
        public Guid ResumeTimelineGuid
        {
            get => Model.OtherData.ResumeTimelineGuid;
            set => this.RegisterUndo(() => Model.OtherData.ResumeTimelineGuid, value);
        }

        [XmlIgnore]
        ITargetTimeData ITriggerData.SeekTimelineData
        {
            // The interface setter funnels into SetSeekTimelineData so every caller copies into
            // the existing model element.
            get => SeekTimelineData;
            set => SetSeekTimelineData(value);
        }

        /// <summary>
        /// Copies the given timeline target into the existing Model.SeekTimelineData rather than
        /// replacing it, so the cached wrapper stays bound to the same element; a model-backed
        /// value copies its model, any other implementation is first written out as an XElement
        /// named "SeekTimelineData". The value must not be null: a null reaches
        /// value.CreateXElement, which is why LegacySetObjectData substitutes a new TargetTimeData.
        /// </summary>
        private void SetSeekTimelineData(ITargetTimeData value)
        {
            if (value is DM.Triggers.TargetTimeData ttd)
                Model.SeekTimelineData.CopyFrom(ttd.Model);
            else
                Model.SeekTimelineData.CopyFrom(value.CreateXElement(null, "SeekTimelineData"));

            // Only an already built wrapper is told to refresh; an unbuilt one reads the copied
            // model when first created.
            seekTimelineData?.OnModelChanged();
        }

        [XmlIgnore]
        public DM.Triggers.TargetTimeData SeekTimelineData
        {
            // Built on first read around the model's seek timeline element and reused afterwards.
            get => seekTimelineData ?? (seekTimelineData = new DM.Triggers.TargetTimeData(Model.SeekTimelineData));
            private set => SetSeekTimelineData(value);
        }

        [XmlAttribute("pausetimelineguid")]
        public Guid PauseTimelineGuid
        {
            get => Model.OtherData.PauseTimelineGuid;
            set => this.RegisterUndo(() => Model.OtherData.PauseTimelineGuid, value);
        }
        [XmlAttribute("positiveCompletionStatus")]
        public bool PositiveCompletionStatus
        {
            get => Model.OtherData.PositiveCompletionStatus;
            set => this.RegisterUndo(() => Model.OtherData.PositiveCompletionStatus, value);
        }

        [XmlAttribute("moveShapeGuid")]
        public Guid MoveShapeGuid
        {
            get => Model.OtherData.MoveShapeGuid;
            set => this.RegisterUndo(() => Model.OtherData.MoveShapeGuid, value);
        }

        [XmlAttribute("motionPathGuid")]
        public Guid MotionPathGuid
        {
            get => Model.OtherData.MotionPathGuid;
            set => this.RegisterUndo(() => Model.OtherData.MotionPathGuid, value);
        }

        [XmlAttribute("animationGuid")]
        public Guid AnimationGuid
        {
            get => Model.OtherData.AnimationGuid;
            set => this.RegisterUndo(() => Model.OtherData.AnimationGuid, value);
        }

        public ShapeMotionAnimation NewMotionPath { get; set; }

        /// <summary>
        /// Not written as XML itself; TimeSeconds carries the same value in seconds.
        /// </summary>
        [XmlIgnore]
        public TimeSpan Time
        {
            get => Model.OtherData.Time;
            set => this.RegisterUndo(() => Model.OtherData.Time, value);
        }

        [XmlAttribute("time")]
        public double TimeSeconds { get => Time.TotalSeconds; set => Time = TimeSpan.FromSeconds(value); }

        [XmlAttribute("cuePoint")]
        public int CuePoint
        {
            get => Model.OtherData.CuePoint;
            set => this.RegisterUndo(() => Model.OtherData.CuePoint, value);
        }

        [XmlAttribute("playvideoguid")]
        public Guid PlayVideoGuid
        {
            get => Model.VideoData.PlayGuid;
            set => this.RegisterUndo(() => Model.VideoData.PlayGuid, value);
        }

        [XmlAttribute("stopvideoguid")]
        public Guid StopVideoGuid
        {
            get => Model.VideoData.StopGuid;
            set => this.RegisterUndo(() => Model.VideoData.StopGuid, value);
        }

        [XmlAttribute("pausevideoguid")]
        public Guid PauseVideoGuid
        {
            get => Model.VideoData.PauseGuid;
            set => this.RegisterUndo(() => Model.VideoData.PauseGuid, value);
        }

        [XmlAttribute("resumevideoguid")]
        public Guid ResumeVideoGuid
        {
            get => Model.VideoData.ResumeGuid;
            set => this.RegisterUndo(() => Model.VideoData.ResumeGuid, value);
        }

        [XmlAttribute("playsoundguid")]
        public Guid PlaySoundGuid
        {
            get => Model.AudioData.PlayGuid;
            set => this.RegisterUndo(() => Model.AudioData.PlayGuid, value);
        }

        [XmlAttribute("pausesoundguid")]
        public Guid PauseSoundGuid
        {
            get => Model.AudioData.PauseGuid;
            set => this.RegisterUndo(() => Model.AudioData.PauseGuid, value);
        }

        [XmlAttribute("resumesoundguid")]
        public Guid ResumeSoundGuid
        {
            get => Model.AudioData.ResumeGuid;
            set => this.RegisterUndo(() => Model.AudioData.ResumeGuid, value);
        }

        [XmlAttribute("stopsoundguid")]
        public Guid StopSoundGuid
        {
            get => Model.AudioData.StopGuid;
            set => this.RegisterUndo(() => Model.AudioData.StopGuid, value);
        }

        [XmlAttribute("open")]
        public string Open
        {
            get => Model.OtherData.Open;
            set => this.RegisterUndo(() => Model.OtherData.Open, value);
        }

        /// <summary>
        /// True only for the jumpToFileUrl action once the options wrapper exists; since reading
        /// OpenOptions creates that wrapper, any earlier read makes this true for that action.
        /// </summary>
        public bool HasOpenOptions() => Action == Action.jumpToFileUrl && openOptions != null;

        [XmlElement("browseroptions")]
        public DM.BrowserOptions OpenOptions
        {
            get
            {
                // Reading never returns null: when the model has no options element an empty
                // BrowserOptionsModel is added to the model first, then wrapped and cached.
                return openOptions ?? (openOptions = new DM.BrowserOptions(Model.OtherData.OpenOptions ?? (Model.OtherData.OpenOptions = new BrowserOptionsModel())));
            }
            set
            {
                // Null clears both the cache and the model element; this setter records no undo
                // entry.
                if (value == null)
                {
                    openOptions = null;
                    Model.OtherData.OpenOptions = null;
                }
                else
                {
                    // A deep clone of the given options' model is stored so this trigger does not
                    // share an element with the source, and a new wrapper is built around the
                    // clone.
                    Model.OtherData.OpenOptions = value.Model.Clone<BrowserOptionsModel>(true);
                    openOptions = new DM.BrowserOptions(Model.OtherData.OpenOptions);
                }
            }
        }

        [XmlIgnore]
        IBrowserOptions ITriggerData.OpenOptions { get => OpenOptions; set => OpenOptions = value as DM.BrowserOptions; }

        [XmlAttribute("email")]
        public string Email
        {
            get => Model.OtherData.Email;
            set => this.RegisterUndo(() => Model.OtherData.Email, value);
        }

        [XmlAttribute("javascript")]
        public string JavaScript
        {
            get => Model.OtherData.JavaScript;
            set => this.RegisterUndo(() => Model.OtherData.JavaScript, value);
        }

        [XmlAttribute("variablechangeguid")]
        public Guid VariableChangeGuid
        {
            get => Model.OtherData.VariableChangeGuid;
            set => this.RegisterUndo(() => Model.OtherData.VariableChangeGuid, value);
        }

        /// <summary>
        /// Both spellings refer to the second variable reference kept in OtherData.
        /// </summary>
        [XmlAttribute("variable1Guid")]
        public Guid Variable1Guid
        {
            get => Model.OtherData.Variable1Guid;
            set => this.RegisterUndo(() => Model.OtherData.Variable1Guid, value);
        }

        [XmlAttribute("variableguid")]
        public Guid VariableGuid
        {
            get => Model.OtherData.VariableGuid;
            set => this.RegisterUndo(() => Model.OtherData.VariableGuid, value);
        }

        [XmlAttribute("variableoperator")]
        public Zaldaren.Enums.Operators VariableOperator
        {
            get => (Zaldaren.Enums.Operators)(Operators)Model.OtherData.VariableOperator;
            set => this.RegisterUndo(() => Model.OtherData.VariableOperator, (Operators)value);
        }
        [XmlAttribute("setstateop")]
        public Zaldaren.Enums.StateOperators SetStateOperator
        {
            // The set-state operator lives in the shape section even though it sits among the
            // variable settings.
            get => (Zaldaren.Enums.StateOperators)(StateOperators)Model.ShapeData.SetStateOperator;
            set => this.RegisterUndo(() => Model.ShapeData.SetStateOperator, (StateOperators)value);
        }

        [XmlAttribute("usevariable1")]
        public bool UseVariable1
        {
            get => Model.OtherData.UseVariable1;
            set => this.RegisterUndo(() => Model.OtherData.UseVariable1, value);
        }

        [XmlAttribute("variablevalue1")]
        public string VariableValue1
        {
            get => Model.OtherData.VariableValue1;
            set => this.RegisterUndo(() => Model.OtherData.VariableValue1, value);
        }

        [XmlAttribute("boolvalue")]
        public string BoolValue
        {
            get => Model.OtherData.BoolValue;
            set => this.RegisterUndo(() => Model.OtherData.BoolValue, value);
        }

        [XmlAttribute("doublevalue")]
        public double DoubleValue
        {
            get => Model.OtherData.DoubleValue;
            set => this.RegisterUndo(() => Model.OtherData.DoubleValue, value);
        }

        [XmlAttribute("userandom")]
        public bool UseRandom
        {
            get => Model.OtherData.UseRandom;
            set => this.RegisterUndo(() => Model.OtherData.UseRandom, value);
        }

        [XmlAttribute("randommin")]
        public int RandomMin
        {
            get => Model.OtherData.RandomMin;
            set => this.RegisterUndo(() => Model.OtherData.RandomMin, value);
        }

        [XmlAttribute("randommax")]
        public int RandomMax
        {
            get => Model.OtherData.RandomMax;
            set => this.RegisterUndo(() => Model.OtherData.RandomMax, value);
        }

        [XmlArray("clickoutsideobjectguids")]
        [XmlArrayItem(typeof(Guid), ElementName = "clickoutsideobjectguid")]
        public List<Guid> ClickOutSideObjectGuids
        {
            // The click-outside list is stored directly on the model rather than in the shape
            // section.
            get => (GuidListModel)Model.ClickOutsideObjectGuids;
            set => this.RegisterUndo(() => Model.ClickOutsideObjectGuids, value);
        }

        [XmlAttribute("submitinteractionguid")]
        public Guid SubmitInteractionGuid
        {
            get => Model.InteractionData.SubmitInteractionGuid;
            set => this.RegisterUndo(() => Model.InteractionData.SubmitInteractionGuid, value);
        }

        [XmlAttribute("frameactionguid")]
        public Guid FrameActionGuid
        {
            get => Model.FrameData.FrameActionGuid;
            // After the undoable write the navigation intent is derived from the new frame action:
            // a next-frame action sets Next and stops, otherwise a previous-frame action sets
            // Previous, and any other action leaves the intent as it was.
            set
            {
                this.RegisterUndo(() => Model.FrameData.FrameActionGuid, value);
                if (NavigationTriggerRules.HasNextFrameActionGuid(this))
                {
                    // Each assignment here goes through the NavigationIntent setter and records
                    // its own undo entry.
                    NavigationIntent = Zaldaren.Enums.NavigationDirection.Next;
                    return;
                }
                if (NavigationTriggerRules.HasPreviousFrameActionGuid(this))
                {
                    NavigationIntent = Zaldaren.Enums.NavigationDirection.Previous;
                }
            }
        }

        [XmlAttribute("framestateguid")]
        public Guid FrameStateGuid
        {
            get => Model.FrameData.FrameStateGuid;
            set => this.RegisterUndo(() => Model.FrameData.FrameStateGuid, value);
        }

        [XmlIgnore]
        ICustomActionData ITriggerData.CustomActionData { get => CustomActionData; set => SetCustomActionData(value); }

        /// <summary>
        /// Null removes the model element and drops the cache, so the next read of CustomActionData
        /// builds a fresh wrapper around whatever Model.CustomActionData then returns; a non-null
        /// value is copied into the existing element, either from its model or from an XElement
        /// named "CustomActionData".
        /// </summary>
        private void SetCustomActionData(ICustomActionData value)
        {
            if (value == null)
            {
                customActionData = null;
                Model.CustomActionData?.Remove();
            }
            else
            {
                if (value is DM.Triggers.CustomActionData cad)
                    Model.CustomActionData.CopyFrom(cad.Model);
                else
                    Model.CustomActionData.CopyFrom(value.CreateXElement(null, "CustomActionData"));
            }
            // After a null value the cache is already empty, so only a surviving wrapper is
            // refreshed.
            customActionData?.OnModelChanged();
        }

        [XmlElement("customActionData")]
        public DM.Triggers.CustomActionData CustomActionData { get => customActionData ?? (customActionData = new DM.Triggers.CustomActionData(Model.CustomActionData)); set => SetCustomActionData(value); }

        [XmlAttribute("restoreonmouseleave")]
        public bool RestoreOnMouseLeave
        {
            get => Model.FrameData.RestoreOnMouseLeave;
            set => this.RegisterUndo(() => Model.FrameData.RestoreOnMouseLeave, value);
        }

        [XmlIgnore]
        IXApiStatementData ITriggerData.XApiStatementData { get => XApiStatementData; set => XApiStatementData = value as DM.Triggers.XApiStatementData; }

        [XmlElement("xApiStatementData")]
        public DM.Triggers.XApiStatementData XApiStatementData
        {
            // Built on first read around the element returned by Model.GetElement for the xAPI
            // statement type.
            get => xApiStatementData ?? (xApiStatementData = new DM.Triggers.XApiStatementData(Model.GetElement<XApiStatementDataModel>()));

            set
            {
                // Null clears both the cache and the model element; neither branch records undo.
                if (value == null)
                {
                    xApiStatementData = null;
                    Model.XApiStatementData = null;
                }
                else
                {
                    // A deep clone of the given model is stored so the trigger owns its own copy.
                    Model.XApiStatementData = ((ModelElement)value.Model).Clone<XApiStatementDataModel>(true);
                    xApiStatementData = new DM.Triggers.XApiStatementData(Model.XApiStatementData);
                }
            }
        }

        [XmlIgnore]
        IEmphasisAnimationData ITriggerData.EmphasisAnimationData { get => EmphasisAnimationData; set => EmphasisAnimationData = value as DM.Triggers.EmphasisAnimationData; }

        [XmlElement("emphasisAnimationData")]
        public DM.Triggers.EmphasisAnimationData EmphasisAnimationData
        {
            // Built on first read around the element returned by Model.GetElement for the emphasis
            // animation type.
            get => emphasisAnimationData ?? (emphasisAnimationData = new DM.Triggers.EmphasisAnimationData(Model.GetElement<EmphasisAnimationDataModel>()));

            set
            {
                if (value == null)
                {
                    emphasisAnimationData = null;
                    Model.EmphasisAnimationData = null;
                }
                else
                {
                    // A deep clone of the given model is stored and a new wrapper built around it.
                    Model.EmphasisAnimationData = ((ModelElement)value.Model).Clone<EmphasisAnimationDataModel>(true);
                    emphasisAnimationData = new DM.Triggers.EmphasisAnimationData(Model.EmphasisAnimationData);
                }
            }
        }

        /// <summary>
        /// These two strings are plain properties outside the model, so only the copy constructor
        /// carries them over.
        /// </summary>
        public string ChicoValueType { get; set; } = string.Empty;

        public string ChicoStageObjectId { get; set; } = string.Empty;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer.
        /// </summary>
        public TriggerData()
        {
        }

        public TriggerData(TriggerDataModel model) : base(model)
        {
            // The cached action is derived from the stored name as soon as the model is attached.
            action = ActionInfo.GetAction(Model.ActionName);
        }

        /// <summary>
        /// A copy holds a deep copy of the other data's model; the owning trigger is not copied.
        /// </summary>
        public TriggerData(TriggerData other, CopyOptions copyOptions) : base(other.Model.Clone<TriggerDataModel>(true))
        {
            // The cloned model already holds the action name; the cached enum and the two
            // non-model strings still need setting by hand.
            action = ActionInfo.GetAction(Model.ActionName);
            ChicoValueType = other.ChicoValueType;
            ChicoStageObjectId = other.ChicoStageObjectId;
        }

        /// <summary>
        /// Read from the trigger's "data" element, as the trigger reads its other parts.
        /// </summary>
        public TriggerData(XElement element, IXContext context) : base(element, context)
        {
            // The action is derived after the base constructor has read the element into the
            // model.
            action = ActionInfo.GetAction(Model.ActionName);
        }

        /// <summary>
        /// The cached action is not derived here; OnDeserializationComplete does it once the model
        /// has been filled.
        /// </summary>
        private TriggerData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Re-derives the action from the model and tells each wrapper that already exists to
        /// rebind; unbuilt wrappers read the current model when first created.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            action = ActionInfo.GetAction(Model.ActionName);
            openOptions?.OnModelChanged();
            seekTimelineData?.OnModelChanged();
            customActionData?.OnModelChanged();
            xApiStatementData?.OnModelChanged();
        }

        public override void OnDeserializationComplete(EventArgs e)
        {
            base.OnDeserializationComplete(e);

            // An empty event name is replaced with "OnEnd", so a loaded trigger always has an
            // event.
            if (Model.OnStringEvent.Value.Length == 0)
                Model.OnStringEvent = "OnEnd";

            // The action is derived only after the base class has finished deserializing.
            action = ActionInfo.GetAction(Model.ActionName);
        }

        /// <summary>
        /// Fills the model from a legacy SerializationInfo key by key. Keys read with GetValue must
        /// be present, since SerializationInfo.GetValue throws when a name is missing; keys read
        /// with a TryGet helper fall back to the given default, which for several fields is the
        /// model's current value so a missing key leaves it untouched.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            Model.Enabled = info.GetBoolean("enabled", true);
            Model.OnStringEvent = info.TryGetString(SerializationConstants.OnStringEvent, string.Empty);
            // Same rule as after XML deserialization: an empty event name becomes "OnEnd".
            if (Model.OnStringEvent.Value.Length == 0)
                Model.OnStringEvent = "OnEnd";
            Model.ActionName = info.TryGetString(SerializationConstants.ActionName, null);

            // When no action name was stored, the enum stored under the "action" key is tried
            // through the Action setter, which writes the matching name into the model.
            if (string.IsNullOrEmpty(ActionName))
            {
                var actionObject = info.TryGetValue(SerializationConstants.Action, typeof(Action));
                if (actionObject != null)
                {
                    Action = (Action)actionObject;
                }
            }

            // With neither a name nor an enum found, jumpToSlide is requested through the Action
            // setter.
            if (string.IsNullOrEmpty(ActionName))
            {
                Action = Action.jumpToSlide;
            }

            // The key press value is required: its absence throws rather than defaulting.
            Model.KeyPressData.OnKeyPressData = (Keys)info.GetValue(SerializationConstants.OnKeyPressData, typeof(Keys));
            Model.KeyPressData.CaseSensitive = info.TryGetBoolean(SerializationConstants.CaseSensitive, false);

            Model.SlideData.JumpToSlideGuid = (Guid)info.GetValue(SerializationConstants.JumpToSlideGuid, typeof(Guid));
            Model.SlideData.LightBoxSlideGuid = info.TryGetValue(SerializationConstants.LightBoxSlideGuid, Guid.Empty);
            Model.SlideData.LightBoxShowNavigation = info.TryGetBoolean(SerializationConstants.LightBoxShowNavigation, false);
            Model.SlideData.PrintSlideGuid = info.TryGetValue(SerializationConstants.PrintSlideGuid, Guid.Empty);
            // A missing subtype defaults to JumpToNext.
            Model.ActionSubType = info.TryGetValue(SerializationConstants.ActionSubType, Zaldaren.DataModel.Enums.ActionSubType.JumpToNext);
            Model.SceneData.JumpToSceneGuid = (Guid)info.GetValue(SerializationConstants.JumpToSceneGuid, typeof(Guid));
            Model.ShapeData.ShowShapeGuid = (Guid)info.GetValue(SerializationConstants.ShowShapeGuid, typeof(Guid));
            Model.ShapeData.HideShapeGuid = (Guid)info.GetValue(SerializationConstants.HideShapeGuid, typeof(Guid));
            Model.ShapeData.EnableShapeGuid = (Guid)info.GetValue(SerializationConstants.EnableShapeGuid, typeof(Guid));
            Model.ShapeData.DisableShapeGuid = (Guid)info.GetValue(SerializationConstants.DisableShapeGuid, typeof(Guid));
            Model.ShapeData.BringToFrontShapeGuid = info.TryGetGuid(SerializationConstants.BringToFrontShapeGuid, Model.ShapeData.BringToFrontShapeGuid);
            Model.ShapeData.SendToBackShapeGuid = info.TryGetGuid(SerializationConstants.SendToBackShapeGuid, Model.ShapeData.SendToBackShapeGuid);
            Model.ShapeData.SetShapeStateGuid = info.TryGetGuid(SerializationConstants.SetShapeStateGuid, Model.ShapeData.SetShapeStateGuid);
            info.TryGetString(SerializationConstants.SetShapeStateName, Model.ShapeData.SetShapeStateName);

            // The two state filters overwrite the model only when their keys exist; otherwise the
            // model defaults stay.
            var value = info.TryGetValue(SerializationConstants.StateInclude, typeof(TriggerWizardInclude));
            if (value != null) Model.ShapeData.StateInclude = (TriggerWizardInclude)value;

            value = info.TryGetValue(SerializationConstants.StatesAreNot, typeof(TriggerWizardAreNot));
            if (value != null) Model.ShapeData.StatesAreNot = (TriggerWizardAreNot)value;

            Model.ShapeData.StatesObjectGuids = (List<Guid>)info.TryGetValue(SerializationConstants.StatesObjectsGuids, typeof(List<Guid>));
            info.TryGetString(SerializationConstants.StateName, Model.ShapeData.StateName);
            Model.ShapeData.DropObjectGuids = (List<Guid>)info.TryGetValue(SerializationConstants.DropObjectGuids, typeof(List<Guid>));

            // The intersect lists likewise overwrite the model only when present.
            value = info.TryGetValue(SerializationConstants.IntersectObjectGuids, typeof(List<Guid>));
            if (value != null) Model.ShapeData.IntersectObjectGuids = (List<Guid>)value;

            value = info.TryGetValue(SerializationConstants.StopIntersectObjectGuids, typeof(List<Guid>));
            if (value != null) Model.ShapeData.StopIntersectObjectGuids = (List<Guid>)value;

            Model.ShapeData.HoverObjectGuids = (List<Guid>)info.TryGetValue(SerializationConstants.HoverObjectGuids, typeof(List<Guid>));
            Model.ClickOutsideObjectGuids = (List<Guid>)info.TryGetValue(SerializationConstants.ClickOutsideObjectGuids, typeof(List<Guid>));
            Model.SlideLayerData.ShowSubSlideGuid = info.TryGetGuid(SerializationConstants.ShowSubSlideGuid, Model.SlideLayerData.ShowSubSlideGuid);
            Model.SlideLayerData.HideSubSlideGuid = info.TryGetGuid(SerializationConstants.HideSubSlideGuid, Model.SlideLayerData.HideSubSlideGuid);
            Model.VideoData.PlayGuid = (Guid)info.GetValue(SerializationConstants.PlayVideoGuid, typeof(Guid));
            Model.VideoData.StopGuid = (Guid)info.GetValue(SerializationConstants.StopVideoGuid, typeof(Guid));
            Model.VideoData.PauseGuid = (Guid)info.GetValue(SerializationConstants.PauseVideoGuid, typeof(Guid));
            Model.VideoData.ResumeGuid = (Guid)info.GetValue(SerializationConstants.ResumeVideoGuid, typeof(Guid));
            Model.AudioData.PlayGuid = (Guid)info.GetValue(SerializationConstants.PlaySoundGuid, typeof(Guid));
            Model.AudioData.PauseGuid = (Guid)info.GetValue(SerializationConstants.PauseSoundGuid, typeof(Guid));
            Model.AudioData.ResumeGuid = (Guid)info.GetValue(SerializationConstants.ResumeSoundGuid, typeof(Guid));
            Model.AudioData.StopGuid = (Guid)info.GetValue(SerializationConstants.StopSoundGuid, typeof(Guid));
            Model.OtherData.Open = info.GetString(SerializationConstants.Open, string.Empty);
            // Goes through the OpenOptions setter, so a missing value clears the options and a
            // present one is cloned into the model.
            OpenOptions = (DM.BrowserOptions)info.TryGetValue(SerializationConstants.OpenOptions, typeof(DM.BrowserOptions));
            Model.OtherData.Email = info.GetString(SerializationConstants.Email, string.Empty);
            Model.OtherData.JavaScript = info.GetString(SerializationConstants.JavaScript, string.Empty);
            Model.OtherData.VariableGuid = (Guid)info.GetValue(SerializationConstants.VariableGuid, typeof(Guid));
            Model.OtherData.VariableOperator = (Operators)info.GetValue(SerializationConstants.VariableOperator, typeof(Operators));
            Model.OtherData.VariableValue1 = info.TryGetString(SerializationConstants.VariableValue1, string.Empty);
            Model.OtherData.UseVariable1 = info.TryGetBoolean(SerializationConstants.UseVariable1, false);
            Model.OtherData.DoubleValue = info.TryGetDouble(SerializationConstants.DoubleValue, 0.0);
            Model.OtherData.BoolValue = info.TryGetString(SerializationConstants.BoolValue, string.Empty);
            Model.OtherData.VariableChangeGuid = info.TryGetValue(SerializationConstants.VariableChangeGuid, Guid.Empty);
            Model.OtherData.Variable1Guid = info.TryGetValue(SerializationConstants.Variable1Guid, Guid.Empty);
            Model.OtherData.PositiveCompletionStatus = info.TryGetBoolean(SerializationConstants.PositiveCompletionStatus, Model.OtherData.PositiveCompletionStatus);
            Model.OtherData.MoveShapeGuid = info.TryGetGuid(SerializationConstants.MoveShapeGuid, Model.OtherData.MoveShapeGuid);
            Model.OtherData.MotionPathGuid = info.TryGetGuid(SerializationConstants.MotionPathGuid, Model.OtherData.MotionPathGuid);
            Model.OtherData.AnimationGuid = info.TryGetGuid(SerializationConstants.AnimationGuid, Model.OtherData.AnimationGuid);
            Model.OtherData.Time = info.TryGetTimeSpan(SerializationConstants.Time, TimeSpan.Zero);
            Model.OtherData.CuePoint = info.TryGetInt32(SerializationConstants.CuePoint, 0);
            Model.OtherData.ResumeTimelineGuid = info.TryGetGuid(SerializationConstants.ResumeTimelineGuid, Model.OtherData.ResumeTimelineGuid);
            Model.OtherData.PauseTimelineGuid = info.TryGetGuid(SerializationConstants.PauseTimelineGuid, Model.OtherData.PauseTimelineGuid);
            Model.OtherData.UseRandom = info.TryGetBoolean(SerializationConstants.UseRandom, Model.OtherData.UseRandom);
            Model.OtherData.RandomMin = info.TryGetInt32(SerializationConstants.RandomMin, Model.OtherData.RandomMin);
            Model.OtherData.RandomMax = info.TryGetInt32(SerializationConstants.RandomMax, Model.OtherData.RandomMax);
            Model.InteractionData.SubmitInteractionGuid = info.TryGetValue(SerializationConstants.SubmitInteractionGuid, Guid.Empty);
            // Goes through SetCustomActionData, so a missing value removes the model element.
            SetCustomActionData((ICustomActionData)info.TryGetValue(SerializationConstants.CustomActionData, typeof(ICustomActionData)));
            Model.FrameData.FrameActionGuid = info.TryGetValue(SerializationConstants.FrameActionGuid, Model.FrameData.FrameActionGuid.Value);
            Model.FrameData.FrameStateGuid = info.TryGetValue(SerializationConstants.FrameStateGuid, Model.FrameData.FrameStateGuid.Value);
            Model.FrameData.RestoreOnMouseLeave = info.TryGetBoolean(SerializationConstants.RestoreOnMouseLeave, Model.FrameData.RestoreOnMouseLeave);
            // A missing navigation intent becomes Unspecified and a missing state its enum
            // default.
            Model.NavigationIntent = info.TryGetValue(SerializationConstants.NavigationIntent, NavigationDirection.Unspecified);
            Model.NavigationState = info.TryGetValue(SerializationConstants.NavigationState, default(NavigationState));

            // A fresh TargetTimeData is substituted when the key is absent, because
            // SetSeekTimelineData needs a non-null value.
            SetSeekTimelineData((ITargetTimeData)info.TryGetValue(SerializationConstants.SeekTimeline, typeof(DM.Triggers.TargetTimeData)) ?? new DM.Triggers.TargetTimeData());
        }              

        #region IHistoryData-IHistoryState

        /// <summary>
        /// Snapshots this object through its ISerializable data so Restore and CopyFrom can replay
        /// it.
        /// </summary>
        public IHistoryState Save() => HistoryState.FromISerializable(this, true, false);

        /// <summary>
        /// Replays a snapshot through SetObjectData, passing the state itself in the streaming
        /// context, then asks the current project file to refresh links for the owning trigger, so
        /// Trigger is expected to be set.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
            ProjectFile.Current.NotifyTriggerLinkToChanged(Trigger);
        }

        #endregion
        #region ITriggerData

        /// <summary>
        /// Produces a separate copy through ObjectCloner; the copy is returned as ITriggerData.
        /// </summary>
        public ITriggerData Clone() => ObjectCloner.Clone(this);

        /// <summary>
        /// Copies another trigger data by replaying its snapshot: the current snapshot from Save
        /// and the source's snapshot from data.Save are handed to RegisterUndo, and the apply
        /// lambda drops any else trigger before replaying a state through SetObjectData, so the
        /// else trigger that the state describes is not mixed with this one's old one.
        /// </summary>
        public void CopyFrom(ITriggerData data)
        {
            this.RegisterUndo<IHistoryState>(oldState =>
            {
                var context = new StreamingContext(StreamingContextStates.Other, oldState);
                RemoveElseTrigger();
                SetObjectData(oldState.Info, context);
            }, () => Save(), data.Save(), "CopyFrom");
        }

        /// <summary>
        /// Feature names are collected from the whole model each time they are read.
        /// </summary>
        public ISet<string> ManifestFeatureNames => Model.GetAllManifestFeatureNames();

        /// <summary>
        /// Replaces every child item equal to the old id with a new item carrying the new id;
        /// non-matching items and their order are kept, so [A, C, A] with A to B gives [B, C, B].
        /// </summary>
        private void ReplaceGuidListFast(GuidListModel guidList, Guid oldGuid, Guid newGuid)
        {
            foreach (var child in guidList.ChildElements)
            {
                if (child is GuidItemValue gi && gi.Value == oldGuid)
                    guidList.ReplaceChild(new GuidItemValue(newGuid), child);
            }
        }

        /// <summary>
        /// Remaps one object id across every reference field, writing the model directly with no
        /// undo entries. An empty old id returns at once, so fields that are unset are not all
        /// rewritten to the new id. For example, with old id A and new id B, a JumpToSlideGuid of A
        /// becomes B and a HideShapeGuid of C stays C.
        /// </summary>
        public void ReplaceGuidFast(Guid oldguid, Guid newguid)
        {
            if (oldguid == Guid.Empty) return;

            if (Model.SlideData.JumpToSlideGuid == oldguid)
                Model.SlideData.JumpToSlideGuid = newguid;

            if (Model.SlideData.LightBoxSlideGuid == oldguid)
                Model.SlideData.LightBoxSlideGuid = newguid;

            if (Model.SlideData.PrintSlideGuid == oldguid)
                Model.SlideData.PrintSlideGuid = newguid;

            if (Model.SceneData.JumpToSceneGuid == oldguid)
                Model.SceneData.JumpToSceneGuid = newguid;

            if (Model.ShapeData.ShowShapeGuid == oldguid)
                Model.ShapeData.ShowShapeGuid = newguid;

            if (Model.ShapeData.HideShapeGuid == oldguid)
                Model.ShapeData.HideShapeGuid = newguid;

            if (Model.ShapeData.EnableShapeGuid == oldguid)
                Model.ShapeData.EnableShapeGuid = newguid;

            if (Model.ShapeData.DisableShapeGuid == oldguid)
                Model.ShapeData.DisableShapeGuid = newguid;

            if (Model.ShapeData.BringToFrontShapeGuid == oldguid)
                Model.ShapeData.BringToFrontShapeGuid = newguid;

            if (Model.ShapeData.SendToBackShapeGuid == oldguid)
                Model.ShapeData.SendToBackShapeGuid = newguid;

            if (Model.ShapeData.SetShapeStateGuid == oldguid)
                Model.ShapeData.SetShapeStateGuid = newguid;

            ReplaceGuidListFast(Model.ShapeData.StatesObjectGuids, oldguid, newguid);
            ReplaceGuidListFast(Model.ShapeData.DropObjectGuids, oldguid, newguid);
            ReplaceGuidListFast(Model.ShapeData.IntersectObjectGuids, oldguid, newguid);
            ReplaceGuidListFast(Model.ShapeData.StopIntersectObjectGuids, oldguid, newguid);
            ReplaceGuidListFast(Model.ShapeData.HoverObjectGuids, oldguid, newguid);
            ReplaceGuidListFast(Model.ClickOutsideObjectGuids, oldguid, newguid);

            if (Model.SlideLayerData.ShowSubSlideGuid == oldguid)
                Model.SlideLayerData.ShowSubSlideGuid = newguid;

            if (Model.SlideLayerData.HideSubSlideGuid == oldguid)
                Model.SlideLayerData.HideSubSlideGuid = newguid;

            if (Model.OtherData.MoveShapeGuid == oldguid)
                Model.OtherData.MoveShapeGuid = newguid;

            if (Model.OtherData.SetFocusShapeGuid == oldguid)
                Model.OtherData.SetFocusShapeGuid = newguid;

            if (Model.OtherData.MotionPathGuid == oldguid)
                Model.OtherData.MotionPathGuid = newguid;

            if (Model.OtherData.AnimationGuid == oldguid)
                Model.OtherData.AnimationGuid = newguid;

            if (Model.VideoData.PlayGuid == oldguid)
                Model.VideoData.PlayGuid = newguid;

            if (Model.VideoData.StopGuid == oldguid)
                Model.VideoData.StopGuid = newguid;

            if (Model.VideoData.PauseGuid == oldguid)
                Model.VideoData.PauseGuid = newguid;

            if (Model.VideoData.ResumeGuid == oldguid)
                Model.VideoData.ResumeGuid = newguid;

            if (Model.AudioData.PlayGuid == oldguid)
                Model.AudioData.PlayGuid = newguid;

            if (Model.AudioData.PauseGuid == oldguid)
                Model.AudioData.PauseGuid = newguid;

            if (Model.AudioData.ResumeGuid == oldguid)
                Model.AudioData.ResumeGuid = newguid;

            if (Model.AudioData.StopGuid == oldguid)
                Model.AudioData.StopGuid = newguid;

            if (Model.OtherData.VariableGuid == oldguid)
                Model.OtherData.VariableGuid = newguid;

            if (Model.OtherData.VariableChangeGuid == oldguid)
                Model.OtherData.VariableChangeGuid = newguid;

            if (Model.OtherData.Variable1Guid == oldguid)
                Model.OtherData.Variable1Guid = newguid;

            if (Model.OtherData.ResumeTimelineGuid == oldguid)
                Model.OtherData.ResumeTimelineGuid = newguid;

            if (Model.OtherData.PauseTimelineGuid == oldguid)
                Model.OtherData.PauseTimelineGuid = newguid;

            if (Model.InteractionData.SubmitInteractionGuid == oldguid)
                Model.InteractionData.SubmitInteractionGuid = newguid;

            // The custom action's own id is compared on the model element, without building its
            // wrapper.
            if (Model.CustomActionData.Guid == oldguid)
                Model.CustomActionData.Guid = newguid;

            // Reading SeekTimelineData builds its wrapper if needed; the target is changed through
            // that wrapper.
            if (SeekTimelineData.Target == oldguid)
                SeekTimelineData.Target = newguid;

            // Reading ElseTrigger may build its wrapper when the model holds one; the remap then
            // runs over the else trigger's own data, and through it over any nested else triggers.
            ElseTrigger?.Data.ReplaceGuidFast(oldguid, newguid);

        }

        #endregion
        #region ElseTrigger

        /// <summary>
        /// Replaces any existing else trigger element in the model with a new empty one and builds
        /// a trigger owned by this data; an earlier wrapper is dropped without being disposed.
        /// </summary>
        public void CreateElseTrigger()
        {
            Model.ElseTrigger = new ElseTriggerModel();
            elseTrigger = new Trigger { OwnerData = (ITriggerData)this };
        }

        /// <summary>
        /// Disposes and drops the wrapper, then removes the model element; each step tolerates
        /// absence, so calling it when there is no else trigger changes nothing.
        /// </summary>
        public void RemoveElseTrigger()
        {
            elseTrigger?.Dispose();
            elseTrigger = null;
            Model.ElseTrigger?.Remove();
        }

        [XmlIgnore]
        ITriggerBase ITriggerData.ElseTrigger => ElseTrigger;

        /// <summary>
        /// Cached else trigger wrapper; its presence follows Model.ElseTrigger.
        /// </summary>
        private Trigger elseTrigger;

        [XmlElement("elsetrigger")]
        public Trigger ElseTrigger
        {
            get
            {
                // A wrapper is created only when the model holds an else trigger element; with
                // none the getter returns null.
                if (elseTrigger == null && Model.ElseTrigger != null)
                {
                    elseTrigger = new Trigger { OwnerData = this };
                }
                return elseTrigger;
            }
            set
            {
                // Null removes the else trigger entirely.
                if (value == null)
                {
                    RemoveElseTrigger();
                }
                else
                {
                    // A new model element is created and the given trigger is deep copied, so this
                    // data owns its own else trigger rather than sharing the caller's.
                    Model.ElseTrigger = new ElseTriggerModel();
                    elseTrigger = new Trigger(value, CopyOptions.DeepCopy) { OwnerData = this };
                }
            }
        }

        #endregion
        #region Actions

        private void SetAction(Action value)
        {
            // An unchanged action records nothing and leaves the model alone.
            if (action == value)
                return;

            //undo group
            using (var ugroup = UndoManager?.BeginUndoGrouping(nameof(Action)))
            {
                // The undo entry re-applies, through SetAction, the action derived from the name
                // still stored in the model; with no UndoManager no entry is recorded but the
                // change still happens.
                ugroup?.Add(this, undoValue => SetAction(undoValue), ActionInfo.GetAction(Model.ActionName));
            }

            action = value;
            // The model stores the action as a name, so the field and the name are updated
            // together; for example setting jumpToSlide stores the cached string ActionInfo gives
            // for it.
            Model.ActionName = ActionInfo.ToCachedString(value);
        }

        private void SetActionName(string value)
        {
            // The comparison is on the raw stored string, so only an identical name is skipped.
            if (Model.ActionName == value)
                return;

            //undo group
            using (var ugroup = UndoManager?.BeginUndoGrouping(nameof(ActionName)))
            {
                // The undo entry restores the previous name through SetActionName, which
                // re-derives the enum as well.
                ugroup?.Add(this, undoValue => SetActionName(undoValue), Model.ActionName);
            }

            Model.ActionName = value;
            // The enum follows whatever ActionInfo.GetAction returns for the new name.
            action = ActionInfo.GetAction(value);
        }

        #endregion
        #region IIdentifierOwner-Translation

        /// <summary>
        /// Reports every object id this trigger refers to, paired with this object as owner: each
        /// single reference field, including unset ones, each item of the six id lists, then the
        /// ids of the nested custom action and xAPI data, and finally the seek timeline target.
        /// </summary>
        IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
        {
            get
            {
                yield return (Model.SlideData.JumpToSlideGuid, this);
                yield return (Model.SlideData.LightBoxSlideGuid, this);
                yield return (Model.SceneData.JumpToSceneGuid, this);
                yield return (Model.SlideData.PrintSlideGuid, this);
                yield return (Model.ShapeData.ShowShapeGuid, this);
                yield return (Model.ShapeData.HideShapeGuid, this);
                yield return (Model.ShapeData.EnableShapeGuid, this);
                yield return (Model.ShapeData.DisableShapeGuid, this);
                yield return (Model.ShapeData.BringToFrontShapeGuid, this);
                yield return (Model.ShapeData.SendToBackShapeGuid, this);
                yield return (Model.ShapeData.SetShapeStateGuid, this);
                foreach (var v in Model.ShapeData.StatesObjectGuids.Value)
                    yield return (v, this);
                foreach (var v in Model.ShapeData.DropObjectGuids.Value)
                    yield return (v, this);
                foreach (var v in Model.ShapeData.IntersectObjectGuids.Value)
                    yield return (v, this);
                foreach (var v in Model.ShapeData.StopIntersectObjectGuids.Value)
                    yield return (v, this);
                foreach (var v in Model.ShapeData.HoverObjectGuids.Value)
                    yield return (v, this);
                foreach (var v in Model.ClickOutsideObjectGuids.Value)
                    yield return (v, this);
                yield return (Model.SlideLayerData.ShowSubSlideGuid, this);
                yield return (Model.SlideLayerData.HideSubSlideGuid, this);
                yield return (Model.OtherData.MoveShapeGuid, this);
                yield return (Model.OtherData.SetFocusShapeGuid, this);
                yield return (Model.OtherData.MotionPathGuid, this);
                yield return (Model.OtherData.AnimationGuid, this);
                yield return (Model.VideoData.PlayGuid, this);
                yield return (Model.VideoData.StopGuid, this);
                yield return (Model.VideoData.PauseGuid, this);
                yield return (Model.VideoData.ResumeGuid, this);
                yield return (Model.AudioData.PlayGuid, this);
                yield return (Model.AudioData.PauseGuid, this);
                yield return (Model.AudioData.ResumeGuid, this);
                yield return (Model.AudioData.StopGuid, this);
                yield return (Model.OtherData.VariableGuid, this);
                yield return (Model.OtherData.VariableChangeGuid, this);
                yield return (Model.OtherData.Variable1Guid, this);
                yield return (Model.OtherData.ResumeTimelineGuid, this);
                yield return (Model.OtherData.PauseTimelineGuid, this);
                yield return (Model.InteractionData.SubmitInteractionGuid, this);
                // The CustomActionData property builds its wrapper if needed, so its ids are
                // always consulted.
                if (((IIdentifierOwner)CustomActionData)?.Guids != null)
                {
                    foreach (var en in ((IIdentifierOwner)CustomActionData).Guids)
                        yield return en;
                }
                // Uses the cached field, so xAPI ids are reported only after the xAPI wrapper has
                // been built.
                if (((IIdentifierOwner)xApiStatementData)?.Guids != null)
                {
                    foreach (var en in ((IIdentifierOwner)xApiStatementData).Guids)
                        yield return en;
                }
                // Reading SeekTimelineData builds its wrapper if none exists.
                yield return (SeekTimelineData.Target, this);
            }
        }

        #region ITriggerData members of this version

        /// <summary>
        /// The name given to the trigger in the triggers panel; empty when none was given.
        /// </summary>
        public string TriggerName
        {
            get => Model.OtherData.TriggerName;
            // Stored in OtherData and changed under undo like the other fields.
            set => this.RegisterUndo(() => Model.OtherData.TriggerName, value);
        }

        /// <summary>
        /// A trigger offers its panel name once one has been given.
        /// </summary>
        public bool SupportsTriggerName => !string.IsNullOrEmpty(TriggerName);

        /// <summary>
        /// The shape that the SetFocus action moves the focus to.
        /// </summary>
        public Guid SetFocusShapeGuid
        {
            get => Model.OtherData.SetFocusShapeGuid;
            set => this.RegisterUndo(() => Model.OtherData.SetFocusShapeGuid, value);
        }

        /// <summary>
        /// The model keeps one VariableValue1 for all languages, so every language reads it.
        /// </summary>
        public string GetVariableValue1ForLanguage(ILanguage language) => VariableValue1;

        #endregion

        /// <summary>
        /// Trigger data has no child nodes in the project tree.
        /// </summary>
        IEnumerable<IProjectNode> IProjectNode.GetNodes()
        {
            yield break;
        }

        /// <summary>
        /// The translation node takes the owning trigger's id, so Trigger must be set before
        /// translation runs.
        /// </summary>
        Guid ITranslationNode.TranslationNodeGuid => Trigger.Guid;

        /// <summary>
        /// Found under the slide that holds the owning trigger, by this unit's id.
        /// </summary>
        TranslationsPath ITranslationUnitIdentity.Path =>
            Localization.TranslationsPathFactory.Create(PlayerObjectType.TriggerData, Localization.TranslationUnitHelper.GetSlideForTrigger(Trigger.ITrigger), ((ITranslationUnitIdentity)this).Id);

        /// <summary>
        /// The only group is the jump-to context id of this unit's own path.
        /// </summary>
        public IEnumerable<string> GroupIds => [((ITranslationUnitIdentity)this).Path.JumpToContextId];

        /// <summary>
        /// The parent id comes from the root slide of the owning trigger.
        /// </summary>
        string ITranslationUnitIdentity.ParentId => Localization.TranslationUnitHelper.GetParentId(this.Trigger.ITrigger.RootSlide);
        string ITranslationUnitIdentity.Id
        {
            get
            {
                // The unit id is derived from the owning trigger's id, so each trigger yields one
                // id.
                return CommonUtils.GetUniqueKey(Trigger.Guid);
            }
        }

        /// <summary>
        /// Every source view returns VariableValue1 unchanged, with no formatting to strip.
        /// </summary>
        string IWordTranslationUnit.SourceRtf => VariableValue1;
        public string SourceDocument => VariableValue1;
        public string FlattenedSourceDocument => VariableValue1;
        public string SourceText => VariableValue1;
        /// <summary>
        /// The target setters go through the VariableValue1 property and so record undo entries.
        /// </summary>
        string IWordTranslationUnit.TargetRtf { set => VariableValue1 = value; }
        string IXliffTranslationUnit.TargetDocument { set => VariableValue1 = value; }
        string IXliffTranslationUnit.TargetText { set => VariableValue1 = value; }

        string IWordTranslationUnit.ParentDisplayName => Trigger.ITrigger.DisplayName;

        string ITranslationUnitIdentity.DisplayName
        {
            get
            {
                // The display name names the variable this trigger sets when it can be found; for
                // example a variable called Score gives the resource text filled with ": Score",
                // and an unknown id fills it with an empty string.
                var v = Trigger.Variables.Find(VariableGuid);
                return string.Format(Properties.Resources.TriggerTranslationSetVarX, v != null ? ": " + v.Name : "");
            }
        }

        /// <summary>
        /// These members mark the unit as having no format, no metadata and no need for
        /// translation, whatever the culture or checksum.
        /// </summary>
        public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.None;
        bool ITranslationUnitIdentity.ShouldBeTranslated => false;
        public TranslationMetaData MetaData { get; } = null;

        public bool ShouldBeTranslatedForCulture(CultureInfo cultureInfo, string sourceCheckSum) => false;

        /// <summary>
        /// No hyperlinks are produced, and FixHyperLinks below accepts any list without changes.
        /// </summary>
        IList<WordHyperLink> IWordTranslationUnit.GetWordHyperlinks()
        {
            return new List<WordHyperLink>();
        }

        TranslationUnitLoadResult IXliffTranslationUnit.LoadResult { get; set; }

        void IWordTranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
        {
        }

        /// <summary>
        /// The culture-specific setters ignore the culture and checksum and all funnel into
        /// SetLocalizedText.
        /// </summary>
        public void SetTargetRtfForCulture(CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            SetLocalizedText(cultureInfo, value);
        }

        public void SetTargetDocumentForCulture(CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            SetLocalizedText(cultureInfo, value);
        }

        public void SetTargetTextForCulture(CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            SetLocalizedText(cultureInfo, value);
        }

        /// <summary>
        /// Writes the one model value shared by every language, directly and without an undo entry,
        /// unlike the TargetRtf, TargetDocument and TargetText setters.
        /// </summary>
        void SetLocalizedText(CultureInfo cultureInfo, string value)
        {
            Model.OtherData.VariableValue1 = value;
        }

        #endregion
    }
}
