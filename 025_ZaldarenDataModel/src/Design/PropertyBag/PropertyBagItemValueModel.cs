/*
 * Stores one value in one of seven slots: four nullable attributes (int, float, bool, Guid) or
 * three optional child elements (string, size, point). The Value setter empties every slot and
 * fills only the one that matches the runtime type. The getter returns the first filled slot in a
 * fixed order. Setting the typed slots directly can fill several at once.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.PropertyBag
{
    [ChildElementInfo(typeof(PropertyBagStringValueModel))]
    [ChildElementInfo(typeof(PropertyBagSizeValueModel))]
    [ChildElementInfo(typeof(PropertyBagPointValueModel))]
    [Schema("val")]
    public sealed class PropertyBagItemValueModel : ModelCompositeElement
    {
        /// <summary>
        /// Each attribute slot starts as a null value, so HasValue stays false until something is
        /// stored.
        /// </summary>
        [NotRequired]
        [Schema("int")]
        public Int32Value Int32Value { get; set; } = (int?)null;

        [NotRequired]
        [Schema("float")]
        public SingleValue SingleValue { get; set; } = (float?)null;

        [NotRequired]
        [Schema("bool")]
        public BooleanValue BoolValue { get; set; } = (bool?)null;

        [NotRequired]
        [Schema("g")]
        public GuidValue GuidValue { get; set; } = (Guid?)null;

        /// <summary>
        /// The getter below treats FindElement as returning null when the child is absent. The
        /// Value setter passes null here to remove the child.
        /// </summary>
        [NotRequired]
        public PropertyBagStringValueModel StringValue
        {
            get { return FindElement<PropertyBagStringValueModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public PropertyBagSizeValueModel SizeValue
        {
            get { return FindElement<PropertyBagSizeValueModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public PropertyBagPointValueModel PointValue
        {
            get { return FindElement<PropertyBagPointValueModel>(); }
            set { SetElement(value); }
        }

        public object Value
        {
            get
            {
                // Precedence is string, int, float, bool, size, point, then Guid. For example,
                // with both a "str" child and Int32Value 5 present, the string text is returned.
                var stringElement = FindElement<PropertyBagStringValueModel>();
                if (stringElement != null) return stringElement.Text;

                if (Int32Value.HasValue) return Int32Value.Value;
                if (SingleValue.HasValue) return SingleValue.Value;
                if (BoolValue.HasValue) return BoolValue.Value;

                var sizeElement = FindElement<PropertyBagSizeValueModel>();
                if (sizeElement != null) return sizeElement.Value;

                var pointElement = FindElement<PropertyBagPointValueModel>();
                if (pointElement != null) return pointElement.Value;

                if (GuidValue.HasValue) return GuidValue.Value;

                return null;
            }
            set
            {
                // Clearing comes first. Otherwise, moving from "abc" to 5 would leave the string
                // child, which the getter checks first, so 5 would never be seen.
                Int32Value = (int?)null;
                SingleValue = (float?)null;
                BoolValue = (bool?)null;
                GuidValue = (Guid?)null;

                StringValue = null;
                SizeValue = null;
                PointValue = null;

                // The tests match exact boxed types. A long or double fits no branch and, like
                // null, leaves every slot empty after the clear above.
                if (value is int) { Int32Value = new Int32Value((int)value); return; }
                if (value is float) { SingleValue = new SingleValue((float)value); return; }
                if (value is bool) { BoolValue = new BooleanValue((bool)value); return; }
                if (value is Guid) { GuidValue = new GuidValue((Guid)value); return; }

                var s = value as string;
                if (s != null) { StringValue = new PropertyBagStringValueModel { Text = s }; return; }

                // These are the System.Drawing Size and Point types, so SizeF or PointF values
                // also fall through and store nothing.
                if (value is Size) { SizeValue = new PropertyBagSizeValueModel { Value = (Size)value }; return; }
                if (value is Point) { PointValue = new PropertyBagPointValueModel { Value = (Point)value }; }
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PropertyBagItemValueModel>(deep);
        }
    }
}
