/*
 * Custom action payload under "customData": an enum name, string data, a guid and a flag, each
 * starting from the TriggerDataModel defaults or false. While all four still equal those starting
 * values, writing with a writer yields no element.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;
using System.Windows.Forms;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("customData")]
    public sealed class CustomActionDataModel : ModelLeafElement
    {
        [Schema("enumName")]
        public StringValue EnumName { get; set; }
            = TriggerDataModel.Defaults.CustomActionData.EnumName;

        [Schema("data")]
        public StringValue StringData { get; set; }
            = TriggerDataModel.Defaults.CustomActionData.StringData;

        [Schema("g")]
        public GuidValue Guid { get; set; }
            = TriggerDataModel.Defaults.CustomActionData.Guid;

        [Schema("bool")]
        public BooleanValue BoolData { get; set; } = false;

        /// <summary>
        /// True only when all four values equal their starting values; setting BoolData to true
        /// alone makes it false.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return EnumName == TriggerDataModel.Defaults.CustomActionData.EnumName
                    && StringData == TriggerDataModel.Defaults.CustomActionData.StringData
                    && Guid == TriggerDataModel.Defaults.CustomActionData.Guid
                    && BoolData == false;
            }
        }

        /// <summary>
        /// A default instance written with a writer gives null, but the same instance with no
        /// writer still goes through the base and gets an element.
        /// </summary>
        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            return this.IsEmpty && writer != null ?
                (XElement)null : base.CreateXElement(writer);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<CustomActionDataModel>(deep);
        }
    }
}
