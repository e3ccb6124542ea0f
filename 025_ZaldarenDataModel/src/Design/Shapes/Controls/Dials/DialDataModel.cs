/*
 * Holds the settings of a dial control, stored as "dialData". These are its type, a variable GUID
 * and a default variable GUID, an update action that starts at Drag, an increment of 1, a rotation
 * of 180, an indicator offset in degrees, and an indicator paint mode that starts at Always.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Controls.Dials
{
    using System;
    using System.Xml.Linq;

    using Enums;
    using SimpleTypes;

    [ChildElementInfo(typeof (DialDataValuesModel))]
    [ChildElementInfo(typeof (DialDataRotationPointModel))]
    [Schema("dialData")]
    public sealed class DialDataModel : ModelCompositeElement
    {
        [Schema("dialType")]
        public EnumValue<DialType> Type { get; set; } = DialType.None;

        [Schema("varG")]
        public GuidValue VariableGuid { get; set; } = Guid.Empty;

        [Schema("defVarG")]
        public GuidValue DefaultVariableGuid { get; set; } = Guid.Empty;

        [Schema("updateAction")]
        public EnumValue<DraggableControlUpdateAction> UpdateAction { get; set; } = DraggableControlUpdateAction.Drag;

        /// <summary>
        /// Values and RotationPoint are child elements declared by the ChildElementInfo attributes,
        /// not schema attributes. Their own models start at a 0 to 12 range and an offset of (0,
        /// 12).
        /// </summary>
        public DialDataValuesModel Values
        {
            get { return GetElement<DialDataValuesModel>(); }
            set { SetElement(value); }
        }

        [Schema("increment")]
        public SingleValue Increment { get; set; } = 1f;

        [Schema("rotation")]
        public SingleValue Rotation { get; set; } = 180f;

        public DialDataRotationPointModel RotationPoint
        {
            get { return GetElement<DialDataRotationPointModel>(); }
            set { SetElement(value); }
        }

        [Schema("rotationIndicatorOffsetDegrees")]
        public Int32Value RotationIndicatorOffsetDegrees { get; set; } = 0;

        [Schema("indicatorPaintMode")]
        public EnumValue<DialRotationIndicatorPaintMode> IndicatorPaintMode { get; set; } = DialRotationIndicatorPaintMode.Always;

        public DialDataModel()
        {

        }

        public DialDataModel(XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DialDataModel>(deep);
        }
    }
}
