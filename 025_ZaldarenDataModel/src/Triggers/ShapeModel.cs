/*
 * Shape trigger data with two kinds of members. Optional guids for show, hide, enable, disable,
 * front, back and set state sit beside a state name, an operator and wizard filter values. Five
 * guid lists (states, drop, intersect, stop intersect, hover) are held as child elements and read
 * and replaced through GetElement and SetElement.
 */
using System.Windows.Forms;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Triggers
{
    /// <summary>
    /// Each ChildElementInfo entry names one of the five guid list types that can be a child of
    /// this composite.
    /// </summary>
    [Schema("shape")]
    [ChildElementInfo(typeof(StatesObjectGuidsModel))]
    [ChildElementInfo(typeof(DropObjectGuidsModel))]
    [ChildElementInfo(typeof(IntersectObjectGuidsModel))]
    [ChildElementInfo(typeof(StopIntersectObjectGuidsModel))]
    [ChildElementInfo(typeof(HoverObjectGuidsModel))]
    public sealed class ShapeModel : ModelCompositeElement
    {
        [Schema("showG"), NotRequired]
        public GuidValue ShowShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.ShowShapeGuid;

        [Schema("hideG"), NotRequired]
        public GuidValue HideShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.HideShapeGuid;

        [Schema("enableG"), NotRequired]
        public GuidValue EnableShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.EnableShapeGuid;

        [Schema("disableG"), NotRequired]
        public GuidValue DisableShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.DisableShapeGuid;

        [Schema("bringToFrontG"), NotRequired]
        public GuidValue BringToFrontShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.BringToFrontShapeGuid;

        [Schema("sendToBackG"), NotRequired]
        public GuidValue SendToBackShapeGuid { get; set; } = TriggerDataModel.Defaults.Shape.SendToBackShapeGuid;

        [Schema("setStateG"), NotRequired]
        public GuidValue SetShapeStateGuid { get; set; } = TriggerDataModel.Defaults.Shape.SetShapeStateGuid;

        /// <summary>
        /// Has no NotRequired mark, unlike the seven guid properties above it.
        /// </summary>
        [Schema("setStateName")]
        public StringValue SetShapeStateName { get; set; } = TriggerDataModel.Defaults.Shape.SetShapeStateName;

        /// <summary>
        /// These three enum values start at Assignment, includeAll and IsAre rather than at
        /// TriggerDataModel defaults.
        /// </summary>
        [Schema("setstateop")]
        public EnumValue<StateOperators> SetStateOperator { get; set; } = StateOperators.Assignment;

        [Schema("stateInclude")]
        public EnumValue<TriggerWizardInclude> StateInclude { get; set; } = TriggerWizardInclude.includeAll;

        [Schema("statesNot")]
        public EnumValue<TriggerWizardAreNot> StatesAreNot { get; set; } = TriggerWizardAreNot.IsAre;

        [Schema("stateName")]
        public StringValue StateName { get; set; } = TriggerDataModel.Defaults.Shape.StateName;

        /// <summary>
        /// The list properties keep no field: get asks the base for the child of that type and set
        /// hands the value to SetElement. Because each list type converts implicitly from
        /// List&lt;Guid&gt;, a plain list can be assigned directly.
        /// </summary>
        public StatesObjectGuidsModel StatesObjectGuids { get { return base.GetElement<StatesObjectGuidsModel>(); } set { base.SetElement(value); } }
        public DropObjectGuidsModel DropObjectGuids { get { return base.GetElement<DropObjectGuidsModel>(); } set { base.SetElement(value); } }
        public IntersectObjectGuidsModel IntersectObjectGuids { get { return base.GetElement<IntersectObjectGuidsModel>(); } set { base.SetElement(value); } }
        public StopIntersectObjectGuidsModel StopIntersectObjectGuids { get { return base.GetElement<StopIntersectObjectGuidsModel>(); } set { base.SetElement(value); } }
        public HoverObjectGuidsModel HoverObjectGuids { get { return base.GetElement<HoverObjectGuidsModel>(); } set { base.SetElement(value); } }

        /// <summary>
        /// Clone built by the base helper with ShapeModel as the type argument.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ShapeModel>(deep);
        }
    }
}
