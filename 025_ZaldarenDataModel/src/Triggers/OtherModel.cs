/*
 * Catch-all trigger data: open, email and JavaScript strings, variable guids, operator and values,
 * timeline, motion path, animation and focus guids, and a random range, many seeded from
 * TriggerDataModel.Defaults.Other. Browser options are a child element reached through
 * OpenOptions, not a stored value. AddManifestFeatureNames adds one extra feature name when
 * UseRandom is set.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Triggers
{
    /// <summary>
    /// BrowserOptionsModel is the only child type this composite lists.
    /// </summary>
    [Schema("other")]
    [ChildElementInfo(typeof(BrowserOptionsModel))]
    public sealed class OtherModel : ModelCompositeElement
    {
        /// <summary>
        /// The XElement constructor hands the element to ModelCompositeElement; this class reads
        /// nothing from it itself.
        /// </summary>
        public OtherModel() { }
        public OtherModel(XElement element) : base(element) { }

        [Schema("open")]
        public StringValue Open { get; set; } = TriggerDataModel.Defaults.Other.Open;

        /// <summary>
        /// No backing value: get looks up the BrowserOptionsModel child with FindElement and set
        /// replaces it through SetElement. Unlike the value properties, it has no Schema name.
        /// </summary>
        [NotRequired, ExplicitCopy]
        public BrowserOptionsModel OpenOptions { get { return base.FindElement<BrowserOptionsModel>(); } set { base.SetElement<BrowserOptionsModel>(value); } }

        [Schema("email")]
        public StringValue Email { get; set; } = TriggerDataModel.Defaults.Other.Email;

        [Schema("js")]
        public StringValue JavaScript { get; set; } = TriggerDataModel.Defaults.Other.JavaScript;

        [Schema("varG"), NotRequired]
        public GuidValue VariableGuid { get; set; } = TriggerDataModel.Defaults.Other.VariableGuid;

        [Schema("varChangeG"), NotRequired]
        public GuidValue VariableChangeGuid { get; set; } = TriggerDataModel.Defaults.Other.VariableChangeGuid;

        [Schema("var1G"), NotRequired]
        public GuidValue Variable1Guid { get;  set; } = TriggerDataModel.Defaults.Other.Variable1Guid;

        [Schema("op")]
        public EnumValue<Operators> VariableOperator { get;  set; } = Operators.Assignment;

        [Schema("varVal1")]
        public StringValue VariableValue1 { get; set; } = TriggerDataModel.Defaults.Other.VariableValue1;

        [Schema("useVar")]
        public BooleanValue UseVariable1 { get; set; } = false;

        [Schema("dblVal")]
        public DoubleValue DoubleValue { get; set; } = 0d;

        /// <summary>
        /// Kept as text, not as a BooleanValue like its neighbours, and starts as the string
        /// "True".
        /// </summary>
        [Schema("boolVal")]
        public StringValue BoolValue { get; set; } = "True";

        [Schema("positiveCompletion")]
        public BooleanValue PositiveCompletionStatus { get; set; } = true;

        [Schema("moveG"), NotRequired]
        public GuidValue MoveShapeGuid { get; set; } = TriggerDataModel.Defaults.Other.MoveShapeGuid;

        /// <summary>
        /// The name given to the trigger in the triggers panel.
        /// </summary>
        [Schema("triggerName"), NotRequired]
        public StringValue TriggerName { get; set; } = string.Empty;

        /// <summary>
        /// The shape that the SetFocus action moves the focus to.
        /// </summary>
        [Schema("setFocusG"), NotRequired]
        public GuidValue SetFocusShapeGuid { get; set; } = System.Guid.Empty;

        [Schema("motionPathG"), NotRequired]
        public GuidValue MotionPathGuid { get; set; } = TriggerDataModel.Defaults.Other.MotionPathGuid;

        [Schema("animationG"), NotRequired]
        public GuidValue AnimationGuid { get; set; } = TriggerDataModel.Defaults.Other.AnimationGuid;

        [Schema("time")]
        public TimeSpanValue Time { get; set; } = TriggerDataModel.Defaults.Other.Time;

        [Schema("cuePoint")]
        public Int32Value CuePoint { get; set; } = 0;

        /// <summary>
        /// Shares the "resumeG" and "pauseG" schema names with MediaModel's guids, but is seeded
        /// from TriggerDataModel.Defaults.Other.
        /// </summary>
        [Schema("resumeG"), NotRequired]
        public GuidValue ResumeTimelineGuid { get; set; } = TriggerDataModel.Defaults.Other.ResumeTimelineGuid;

        [Schema("pauseG"), NotRequired]
        public GuidValue PauseTimelineGuid { get; set; } = TriggerDataModel.Defaults.Other.PauseTimelineGuid;

        [Schema("useRandom")]
        public BooleanValue UseRandom { get; set; } = false;

        /// <summary>
        /// Both ends start at 0, so the range is 0 to 0 until set.
        /// </summary>
        [Schema("randomMin")]
        public Int32Value RandomMin { get; set; } = 0;

        [Schema("randomMax")]
        public Int32Value RandomMax { get; set; } = 0;

        /// <summary>
        /// The base call runs first so inherited features are still reported; "RandomVariables" is
        /// then added only when UseRandom is true, so with UseRandom false nothing beyond the base
        /// is added.
        /// </summary>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            if (this.UseRandom == true)
                modelWriterParticipant.AddManifestFeature("RandomVariables");
        }


        /// <summary>
        /// Clone built by the base helper with OtherModel as the type argument.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<OtherModel>(deep);
        }
    }
}
