/*
 * Defines the trigger data model. A trigger list holds trigger items, and each item declares one
 * data element and one condition list. The data element carries one child per kind of action
 * payload, such as slide, shape, media, seek-timeline, frame and xAPI data. Scalar properties
 * start from constants grouped in TriggerDataModel.Defaults, which other models here read as well.
 * Before it is written, a trigger copies its grandparent item's Guid into CopiedGuid, and
 * TriggersModel can set that Guid on every trigger at once. AddManifestFeatureNames turns certain
 * action names and flags into manifest feature strings for a writer.
 */
using System;
using System.Linq;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Triggers
{
    /// <summary>
    /// Leaf element holding the seek-timeline payload. Every initial value is read from
    /// TriggerDataModel.Defaults.TargetTimeData, so changing a default there changes new instances
    /// here.
    /// </summary>
    [Schema("SeekTimeline")]
    public sealed class TargetTimeDataModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<TargetTimeDataModel>(deep);

        [Schema("target")]
        public GuidValue Target { get; set; } = TriggerDataModel.Defaults.TargetTimeData.Target;

        [Schema("timeSeconds")]
        public DoubleValue TimeSeconds { get; set; } = TriggerDataModel.Defaults.TargetTimeData.TimeSeconds;

        /// <summary>
        /// Starts at -1, unlike the 0 default of OtherModel's cue point in Defaults.Other.
        /// </summary>
        [Schema("cuePoint")]
        public Int32Value CuePoint { get; set; } = TriggerDataModel.Defaults.TargetTimeData.CuePoint;

        [Schema("variableReference")]
        public BooleanValue UseVariableReference { get; set; } = TriggerDataModel.Defaults.TargetTimeData.UseVariableReference;

        [Schema("useRelativeTime")]
        public BooleanValue UseRelativeTime { get; set; } = TriggerDataModel.Defaults.TargetTimeData.UseRelativeTime;

        /// <summary>
        /// Starts as NaN. NaN never equals itself, so any code testing whether this is unset must
        /// use double.IsNaN rather than ==.
        /// </summary>
        [Schema("relativeTime")]
        public DoubleValue RelativeTime { get; set; } = TriggerDataModel.Defaults.TargetTimeData.RelativeTime;

        [Schema("modifyPlaybackState")]
        public BooleanValue ModifyPlaybackState { get; set; } = TriggerDataModel.Defaults.TargetTimeData.ModifyPlaybackState;

        [Schema("playbackState")]
        public EnumValue<SeekPlaybackState> PlaybackState { get; set; } = TriggerDataModel.Defaults.TargetTimeData.PlaybackState;
    }

    /// <summary>
    /// A TriggerModel subtype with no members of its own. Its Schema name matches
    /// LocalNames.TextEntryBaseTrigger, and it passes its own type when cloning.
    /// </summary>
    [Schema("textEntryTrig")]
    public sealed class TextEntryBaseTriggerModel : TriggerModel
    {
        public TextEntryBaseTriggerModel()
        {
        }

        /// <summary>
        /// Hands the XML element to TriggerModel's element constructor, so loading works the same
        /// way as for a plain trigger.
        /// </summary>
        public TextEntryBaseTriggerModel(System.Xml.Linq.XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<TextEntryBaseTriggerModel>(deep);
    }

    /// <summary>
    /// One condition in a trigger's condition list. It has string, float, Guid and data-type fields
    /// plus a nested shape-state child, and AndOr sets how it joins with its neighbours.
    /// </summary>
    [Schema("trigCond")]
    [ChildElementInfo(typeof(TriggerConditionShapeStateModel))]
    public sealed class TriggerConditionItemModel : CollectionItemModel
    {
        /// <summary>
        /// Private constants used only by this class's property initializers; the string and Guid
        /// fields use string.Empty and Guid.Empty inline instead.
        /// </summary>
        private static class Defaults
        {
            /// <summary>
            /// The item's operator defaults to Assignment, while the nested shape-state operator
            /// defaults to Equality.
            /// </summary>
            public const Operators Operator = Enums.Operators.Assignment;
            public const bool LightBoxed = false;
            public const double FloatValue1 = 0d;
            public const double FloatValue2 = 0d;

            public const TriggerConditionDataType ConditionDataType =
                TriggerConditionDataType.VariableValue;

            public const TriggerANDOR AndOr = TriggerANDOR.And;
        }

        public TriggerConditionItemModel()
        {
        }

        public TriggerConditionItemModel(System.Xml.Linq.XElement element) : base(element)
        {
        }

        /// <summary>
        /// Reached through the base GetElement and SetElement helpers by child type, matching the
        /// ChildElementInfo declared on the class.
        /// </summary>
        public TriggerConditionShapeStateModel ShapeStateData
        {
            get => GetElement<TriggerConditionShapeStateModel>();
            set => SetElement(value);
        }

        [Schema("lightBox")]
        public BooleanValue LightBoxed { get; set; } = Defaults.LightBoxed;

        [Schema("op")]
        public EnumValue<Operators> Operator { get; set; } = Defaults.Operator;

        /// <summary>
        /// Value1 and Value2 hold string operands, and FloatValue1 and FloatValue2 below hold
        /// numeric ones. ConditionDataType, which defaults to VariableValue, chooses between them.
        /// </summary>
        [Schema("strVal1")]
        public StringValue Value1 { get; set; } = string.Empty;

        [Schema("strVal2")]
        public StringValue Value2 { get; set; } = string.Empty;

        [Schema("floatVal1")]
        public DoubleValue FloatValue1 { get; set; } = Defaults.FloatValue1;

        [Schema("floatVal2")]
        public DoubleValue FloatValue2 { get; set; } = Defaults.FloatValue2;

        /// <summary>
        /// A boolean operand kept as a string. It starts empty here, whereas
        /// Defaults.Other.BoolValue is the string "True".
        /// </summary>
        [Schema("boolVal")]
        public StringValue BoolValue { get; set; } = string.Empty;

        /// <summary>
        /// Both variable references start as Guid.Empty.
        /// </summary>
        [Schema("varG")]
        public GuidValue VariableGuid { get; set; } = System.Guid.Empty;

        [Schema("varG2")]
        public GuidValue Variable2Guid { get; set; } = System.Guid.Empty;

        [Schema("dataType")]
        public EnumValue<TriggerConditionDataType> ConditionDataType { get; set; } =
            Defaults.ConditionDataType;

        [Schema("andOr")]
        public EnumValue<TriggerANDOR> AndOr { get; set; } = Defaults.AndOr;

        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggerConditionItemModel>(deep);
    }

    /// <summary>
    /// Leaf holding a shape-state test: which shape, which operator and which state name. It is
    /// nested inside a TriggerConditionItemModel.
    /// </summary>
    [Schema("shapeState")]
    public sealed class TriggerConditionShapeStateModel : ModelLeafElement
    {
        public TriggerConditionShapeStateModel()
        {
        }

        private static class Defaults
        {
            public const Operators ShapeStateOperator = Enums.Operators.Equality;
            /// <summary>
            /// A new shape-state condition names the "Normal" state by default.
            /// </summary>
            public const string ShapeStateName = "Normal";
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggerConditionShapeStateModel>(deep);

        [Schema("shapeG")]
        public GuidValue ShapeGuid { get; set; } = Guid.Empty;

        [Schema("op")]
        public EnumValue<Operators> ShapeStateOperator { get; set; } = Defaults.ShapeStateOperator;

        [Schema("name")]
        public StringValue ShapeStateName { get; set; } = Defaults.ShapeStateName;
    }

    /// <summary>
    /// Composite whose declared children are TriggerConditionItemModel entries; it has no
    /// properties of its own.
    /// </summary>
    [Schema("condLst")]
    [ChildElementInfo(typeof(TriggerConditionItemModel))]
    public sealed class TriggerConditionsModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggerConditionsModel>(deep);
    }

    /// <summary>
    /// Container for a trigger's action. It has scalar fields for the event, action name and
    /// navigation, plus one child element for each payload type listed in ChildElementInfo. Only
    /// one action name is active at a time, yet all payload children are exposed as properties.
    /// </summary>
    [Schema("data")]
    [ChildElementInfo(typeof(KeyPressModel))]
    [ChildElementInfo(typeof(ElseTriggerModel))]
    [ChildElementInfo(typeof(SlideModel))]
    [ChildElementInfo(typeof(SceneModel))]
    [ChildElementInfo(typeof(ShapeModel))]
    [ChildElementInfo(typeof(ClickOutsideObjectGuidsModel))]
    [ChildElementInfo(typeof(SlideLayerModel))]
    [ChildElementInfo(typeof(AudioModel))]
    [ChildElementInfo(typeof(VideoModel))]
    [ChildElementInfo(typeof(OtherModel))]
    [ChildElementInfo(typeof(InteractionModel))]
    [ChildElementInfo(typeof(CustomActionDataModel))]
    [ChildElementInfo(typeof(XApiStatementDataModel))]
    [ChildElementInfo(typeof(EmphasisAnimationDataModel))]
    [ChildElementInfo(typeof(TargetTimeDataModel))]
    [ChildElementInfo(typeof(FrameModel))]
    public sealed class TriggerDataModel : ModelCompositeElement
    {
        /// <summary>
        /// Public defaults, grouped by payload kind. TargetTimeDataModel and XApiStatementDataModel
        /// in this file initialise their properties from the matching nested classes. Values of
        /// Guid, TimeSpan, Size and string.Empty are static readonly because C# cannot declare them
        /// const.
        /// </summary>
        public static class Defaults
        {
            public const bool Enabled = true;
            public const NavigationDirection NavigationIntent = NavigationDirection.Unspecified;
            public const NavigationState NavigationState = NavigationState.None;
            public const ActionSubType ActionSubType = Enums.ActionSubType.JumpToNext;
            /// <summary>
            /// A new trigger fires on "OnStart" and runs "jumpToSlide", neither of which matches
            /// any action name tested in AddManifestFeatureNames.
            /// </summary>
            public const string OnStringEvent = "OnStart";
            public const string ActionName = "jumpToSlide";

            public static class TargetTimeData
            {
                public const double TimeSeconds = 0d;
                public static readonly Guid Target = Guid.Empty;
                /// <summary>
                /// Cue point -1 here, compared with Other.CuePoint of 0.
                /// </summary>
                public const int CuePoint = -1;
                public const bool UseVariableReference = false;
                public const double RelativeTime = double.NaN;
                public const bool ModifyPlaybackState = false;
                public const SeekPlaybackState PlaybackState = Enums.SeekPlaybackState.Play;
                public const bool UseRelativeTime = false;
            }

            public static class CustomActionData
            {
                public const bool BoolData = false;
                public static readonly string EnumName = string.Empty;
                public static readonly string StringData = string.Empty;
                public static readonly Guid Guid = Guid.Empty;
            }

            public static class XApiStatementData
            {
                public static readonly Guid TargetGuid = Guid.Empty;
                public static readonly XApiVerb Verb = XApiVerb.Experienced;
                public static readonly XApiStatementType StatementType = XApiStatementType.Basic;
                public static readonly XApiTargetType TargetType = XApiTargetType.Slide;
                public static readonly string CustomTarget = string.Empty;
                public static readonly string AdvancedJson = string.Empty;
                public static readonly string AdvancedDisplayName = string.Empty;
            }

            public static class Frame
            {
                public static readonly Guid FrameActionGuid = Guid.Empty;
                /// <summary>
                /// Unlike most boolean defaults here, this one is true.
                /// </summary>
                public const bool RestoreOnMouseLeave = true;
                public static readonly Guid FrameStateGuid = Guid.Empty;
            }

            public static class Interaction
            {
                public static readonly Guid SubmitInteractionGuid = Guid.Empty;
            }

            /// <summary>
            /// Defaults for the miscellaneous action payload, covering variables, timing, URLs,
            /// email, JavaScript, random values and completion status.
            /// </summary>
            public static class Other
            {
                public const Enums.Operators VariableOperator = Enums.Operators.Assignment;
                public const bool UseVariable1 = false;
                public static readonly TimeSpan Time = TimeSpan.Zero;
                public static readonly string Open = string.Empty;
                public static readonly string Email = string.Empty;
                public static readonly string JavaScript = string.Empty;
                public static readonly string VariableValue1 = string.Empty;
                public static readonly Guid VariableGuid = Guid.Empty;
                public static readonly Guid Variable1Guid = Guid.Empty;
                public static readonly Guid VariableChangeGuid = Guid.Empty;
                public static readonly Guid MoveShapeGuid = Guid.Empty;
                public static readonly Guid MotionPathGuid = Guid.Empty;
                public static readonly Guid AnimationGuid = Guid.Empty;
                public static readonly Guid ResumeTimelineGuid = Guid.Empty;
                public static readonly Guid PauseTimelineGuid = Guid.Empty;
                public const bool UseRandom = false;
                public const bool PositiveCompletionStatus = true;
                public const double DoubleValue = 0d;
                public const int CuePoint = 0;
                /// <summary>
                /// RandomMin and RandomMax are both 0, which gives an empty-width range until they
                /// are set.
                /// </summary>
                public const int RandomMin = 0;
                public const int RandomMax = 0;
                public static class BrowserOptions
                {
                    public const BrowserWindowType Action = BrowserWindowType.New;
                    public const BrowserControls BrowserControls = Enums.BrowserControls.Default;
                    public const BrowserWindowSize WindowSize = Enums.BrowserWindowSize.Default;

                    /// <summary>
                    /// Used as the custom browser window size of 800 by 600; it is a struct, so it
                    /// is static readonly rather than const.
                    /// </summary>
                    public static readonly System.Drawing.Size CustomWindowSize =
                        new System.Drawing.Size(800, 600);
                }

                /// <summary>
                /// The default boolean value is kept as the string "True", not as a bool.
                /// </summary>
                public const string BoolValue = "True";
            }

            public static class Media
            {
                public static readonly Guid PlayGuid = Guid.Empty;
                public static readonly Guid StopGuid = Guid.Empty;
                public static readonly Guid PauseGuid = Guid.Empty;
                public static readonly Guid ResumeGuid = Guid.Empty;
            }

            public static class SlideLayer
            {
                public static readonly Guid ShowSubSlideGuid = Guid.Empty;
                public static readonly Guid HideSubSlideGuid = Guid.Empty;
            }

            /// <summary>
            /// Every shape target Guid starts empty. State handling defaults to Assignment,
            /// include-all and "is/are".
            /// </summary>
            public static class Shape
            {
                public const Enums.StateOperators SetStateOperator = Enums.StateOperators.Assignment;
                public const TriggerWizardInclude StateInclude = TriggerWizardInclude.includeAll;
                public const TriggerWizardAreNot StatesAreNot = TriggerWizardAreNot.IsAre;
                public static readonly Guid ShowShapeGuid = Guid.Empty;
                public static readonly Guid HideShapeGuid = Guid.Empty;
                public static readonly Guid EnableShapeGuid = Guid.Empty;
                public static readonly Guid DisableShapeGuid = Guid.Empty;
                public static readonly Guid BringToFrontShapeGuid = Guid.Empty;
                public static readonly Guid SendToBackShapeGuid = Guid.Empty;
                public static readonly Guid SetShapeStateGuid = Guid.Empty;
                public static readonly string SetShapeStateName = string.Empty;
                public static readonly string StateName = string.Empty;
            }

            public static class Scene
            {
                public static readonly Guid JumpToSceneGuid = Guid.Empty;
            }

            public static class Slide
            {
                public const bool LightBoxShowNavigation = false;
                public static readonly Guid JumpToSlideGuid = Guid.Empty;
                public static readonly Guid LightBoxSlideGuid = Guid.Empty;
                public static readonly Guid PrintSlideGuid = Guid.Empty;
            }

            public static class KeyPress
            {
                /// <summary>
                /// A Windows Forms Keys value; None means no key is bound.
                /// </summary>
                public const System.Windows.Forms.Keys OnKeyPressData = System.Windows.Forms.Keys.None;
                public const bool CaseSensitive = false;
            }
        }

        public TriggerDataModel()
        {
        }

        public TriggerDataModel(System.Xml.Linq.XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggerDataModel>(deep);

        /// <summary>
        /// A disabled trigger is recorded by AddManifestFeatureNames as the "DisabledTriggers"
        /// feature.
        /// </summary>
        [Schema("enabled")]
        public BooleanValue Enabled { get; set; } = Defaults.Enabled;

        [Schema("event")]
        public StringValue OnStringEvent { get; set; } = Defaults.OnStringEvent;

        /// <summary>
        /// Compared by exact string against several action names in AddManifestFeatureNames.
        /// </summary>
        [Schema("action")]
        public StringValue ActionName { get; set; } = Defaults.ActionName;

        [Schema("actSubType")]
        public EnumValue<ActionSubType> ActionSubType { get; set; } = Defaults.ActionSubType;

        [Schema("NavigationIntent")]
        public EnumValue<NavigationDirection> NavigationIntent { get; set; } = Defaults.NavigationIntent;

        [Schema("NavigationState")]
        public EnumValue<NavigationState> NavigationState { get; set; } = Defaults.NavigationState;

        public KeyPressModel KeyPressData
        {
            get => GetElement<KeyPressModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Marked NotRequired and read through FindElement, unlike most payloads, which use
        /// GetElement. AddManifestFeatureNames treats a null result as "no else trigger".
        /// </summary>
        [NotRequired]
        public ElseTriggerModel ElseTrigger
        {
            get => FindElement<ElseTriggerModel>();
            // Passes the type argument explicitly, while the other setters let it be inferred from
            // value.
            set => SetElement<ElseTriggerModel>(value);
        }

        public SlideModel SlideData
        {
            get => GetElement<SlideModel>();
            set => SetElement(value);
        }

        public SceneModel SceneData
        {
            get => GetElement<SceneModel>();
            set => SetElement(value);
        }

        public ShapeModel ShapeData
        {
            get => GetElement<ShapeModel>();
            set => SetElement(value);
        }

        public ClickOutsideObjectGuidsModel ClickOutsideObjectGuids
        {
            get => GetElement<ClickOutsideObjectGuidsModel>();
            set => SetElement(value);
        }

        public SlideLayerModel SlideLayerData
        {
            get => GetElement<SlideLayerModel>();
            set => SetElement(value);
        }

        public VideoModel VideoData
        {
            get => GetElement<VideoModel>();
            set => SetElement(value);
        }

        public AudioModel AudioData
        {
            get => GetElement<AudioModel>();
            set => SetElement(value);
        }

        public OtherModel OtherData
        {
            get => GetElement<OtherModel>();
            set => SetElement(value);
        }

        public InteractionModel InteractionData
        {
            get => GetElement<InteractionModel>();
            set => SetElement(value);
        }

        public CustomActionDataModel CustomActionData
        {
            get => GetElement<CustomActionDataModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Optional, like ElseTrigger and EmphasisAnimationData: it is read through FindElement and
        /// marked NotRequired.
        /// </summary>
        [NotRequired]
        public XApiStatementDataModel XApiStatementData
        {
            get => FindElement<XApiStatementDataModel>();
            set => SetElement(value);
        }

        [NotRequired]
        public EmphasisAnimationDataModel EmphasisAnimationData
        {
            get => FindElement<EmphasisAnimationDataModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Exposes the TargetTimeDataModel child, whose Schema name "SeekTimeline" equals the
        /// action name tested in AddManifestFeatureNames.
        /// </summary>
        public TargetTimeDataModel SeekTimelineData
        {
            get => GetElement<TargetTimeDataModel>();
            set => SetElement(value);
        }

        public FrameModel FrameData
        {
            get => GetElement<FrameModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Extends the base feature list with features implied by this trigger's state. Each if is
        /// independent, so several features can be added. Example: with Enabled false and
        /// ActionName "SeekTimeline", both "DisabledTriggers" and "TriggersSeekTimeline" are added.
        /// With the defaults (enabled, "jumpToSlide", no else trigger), nothing extra is added.
        /// </summary>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            // The base contribution is added first, and this trigger's features follow.
            base.AddManifestFeatureNames(modelWriterParticipant);

            if (!Enabled)
                modelWriterParticipant.AddManifestFeature("DisabledTriggers");

            if (ActionName == "CompleteCourse")
                modelWriterParticipant.AddManifestFeature("CompleteCourseTrigger");

            if (ActionName == "SeekTimeline")
                modelWriterParticipant.AddManifestFeature("TriggersSeekTimeline");

            if (ActionName == "SendXApiStatement")
                modelWriterParticipant.AddManifestFeature("XApiSupport");

            if (ActionName == "PrintSlide")
                modelWriterParticipant.AddManifestFeature("PrintSlideTrigger");

            // Because of &&, ShapeData is read only when the action is "changeShapeState". It then
            // requires the NOTAssignment operator before adding the toggle feature.
            if (ActionName == "changeShapeState" && ShapeData.SetStateOperator == StateOperators.NOTAssignment)
                modelWriterParticipant.AddManifestFeature("ToggleStateTrigger");

            // Using FindElement for ElseTrigger lets this test report presence without requiring
            // the child.
            if (ElseTrigger != null)
                modelWriterParticipant.AddManifestFeature("ElseTrigger");
        }
    }

    /// <summary>
    /// A trigger entry in a trigger list. It holds name, type, group and edit settings, a
    /// TriggerDataModel and a TriggerConditionsModel. It is not sealed; TextEntryBaseTriggerModel
    /// derives from it.
    /// </summary>
    [Schema("trig")]
    [ChildElementInfo(typeof(TriggerDataModel))]
    [ChildElementInfo(typeof(TriggerConditionsModel))]
    public class TriggerModel : CollectionItemModel
    {
        public static class Defaults
        {
            public static readonly Guid CopiedTriggerGuid = System.Guid.Empty;

            public const TriggerType TriggerType = Enums.TriggerType.User;
            public const TriggerGroup TriggerGroup = Enums.TriggerGroup.None;
            public const TriggerAllowEditOfData AllowEditOfData = Enums.TriggerAllowEditOfData.all;
            public static readonly string Name = string.Empty;
        }

        /// <summary>
        /// Local names for trigger variants; Trigger and TextEntryBaseTrigger equal the Schema
        /// names on TriggerModel and TextEntryBaseTriggerModel.
        /// </summary>
        public static class LocalNames
        {
            public const string Trigger = "trig";
            public const string GotoFirstSlideInQuizTrigger = "gotoFirstInQuizTrig";
            public const string HyperLinkTrigger = "hlinkTrig";
            public const string PrintQuizResultsTrigger = "printResultsTrig";
            public const string ReviewQuizTrigger = "reviewQuizTrig";
            public const string ResetQuizTrigger = "resetQuizTrig";
            public const string SubmitQuizTrigger = "submitQuizTrig";
            public const string TextEntryBaseTrigger = "textEntryTrig";
        }

        public TriggerModel()
        {
        }

        public TriggerModel(System.Xml.Linq.XElement element) : base(element)
        {
        }


        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggerModel>(deep);

        [Schema("name")]
        public StringValue Name { get; set; } = Defaults.Name;

        [Schema("type")]
        public EnumValue<TriggerType> TriggerType { get; set; } = Defaults.TriggerType;

        [Schema("group")]
        public EnumValue<TriggerGroup> TriggerGroup { get; set; } = Defaults.TriggerGroup;

        /// <summary>
        /// Optional on read. CreateXElement overwrites it before writing whenever the grandparent
        /// is a CollectionItemModel.
        /// </summary>
        [NotRequired]
        [Schema("copiedG")]
        public GuidValue CopiedGuid { get; set; } = Defaults.CopiedTriggerGuid;

        [Schema("edit")]
        public EnumValue<TriggerAllowEditOfData> AllowEditOfData { get; set; } = Defaults.AllowEditOfData;

        public TriggerDataModel Data
        {
            get => GetElement<TriggerDataModel>();
            set => SetElement(value);
        }

        public TriggerConditionsModel Conditions
        {
            get => GetElement<TriggerConditionsModel>();
            set => SetElement(value);
        }

        #region Overrides of ModelElement

        /// <summary>Converts this object to an XML element.</summary>
        /// <returns>created element</returns>
        public override System.Xml.Linq.XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // The grandparent, not the parent, is looked up, and the null-conditional stops at a
            // missing parent. If the grandparent is absent or of another type, CopiedGuid keeps
            // its current value.
            var collectionItemModel = Parent?.Parent as CollectionItemModel;

            // The owner's Guid is written into this trigger's model, so serializing has a lasting
            // side effect on the object.
            if (collectionItemModel != null)
                CopiedGuid = collectionItemModel.Guid.Value;

            // The assignment above must come before the base call so that the written element
            // contains the new CopiedGuid.
            return base.CreateXElement(writer);
        }

        #endregion
    }

    /// <summary>
    /// List of triggers that accepts the plain TriggerModel and the variant trigger types listed in
    /// ChildElementInfo.
    /// </summary>
    [Schema("trigLst")]
    [ChildElementInfo(typeof(TriggerModel))]
    [ChildElementInfo(typeof(HyperLinkTriggerModel))]
    [ChildElementInfo(typeof(PrintQuizResultsTriggerModel))]
    [ChildElementInfo(typeof(ReviewQuizTriggerModel))]
    [ChildElementInfo(typeof(ResetQuizTriggerModel))]
    [ChildElementInfo(typeof(GotoFirstSlideInQuizTriggerModel))]
    [ChildElementInfo(typeof(TextEntryBaseTriggerModel))]
    [ChildElementInfo(typeof(SubmitQuizTriggerModel))]
    public sealed class TriggersModel : ModelListElement
    {
        /// <summary>
        /// Walks the children and skips any that are not TriggerModel; subclasses such as
        /// TextEntryBaseTriggerModel are included. An empty list changes nothing.
        /// </summary>
        internal void SetCopiedGuid(Guid guid)
        {
            // Sets Value on each trigger's existing GuidValue instead of replacing the property,
            // as CreateXElement does.
            foreach (var trigger in ChildElements.OfType<TriggerModel>())
                trigger.CopiedGuid.Value = guid;
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<TriggersModel>(deep);
    }

    /// <summary>
    /// Declares the video payload as a media model; it is exposed by TriggerDataModel.VideoData.
    /// </summary>
    [Schema("video")]
    public sealed class VideoModel : MediaModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<VideoModel>(deep);
    }

    /// <summary>
    /// Leaf holding the xAPI statement payload. Its initial values come from
    /// TriggerDataModel.Defaults.XApiStatementData, and it is exposed as the optional
    /// TriggerDataModel.XApiStatementData.
    /// </summary>
    [Schema("XApiStatement")]
    public sealed class XApiStatementDataModel : ModelLeafElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<XApiStatementDataModel>(deep);


        [Schema("StatementType")]
        public EnumValue<XApiStatementType> StatementType { get; set; } = TriggerDataModel.Defaults.XApiStatementData.StatementType;

        [Schema("TargetType")]
        public EnumValue<XApiTargetType> TargetType { get; set; } = TriggerDataModel.Defaults.XApiStatementData.TargetType;

        [Schema("TargetGuid")]
        public GuidValue TargetGuid { get; set; } = TriggerDataModel.Defaults.XApiStatementData.TargetGuid;

        [Schema("Verb")]
        public EnumValue<XApiVerb> Verb { get; set; } = TriggerDataModel.Defaults.XApiStatementData.Verb;

        [Schema("CustomTarget")]
        public StringValue CustomTarget { get; set; } = TriggerDataModel.Defaults.XApiStatementData.CustomTarget;

        /// <summary>
        /// AdvancedJson, AdvancedDisplayName and CustomTarget all start as empty strings.
        /// </summary>
        [Schema("AdvancedJson")]
        public StringValue AdvancedJson { get; set; } = TriggerDataModel.Defaults.XApiStatementData.AdvancedJson;

        [Schema("AdvancedDisplayName")]
        public StringValue AdvancedDisplayName { get; set; } = TriggerDataModel.Defaults.XApiStatementData.AdvancedDisplayName;
    }
}
