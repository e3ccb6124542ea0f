/*
 * Base for adjustments whose stored value is a percentage in thousandths of a percent; it exposes
 * the value as a plain fraction.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;

    [Serializable]
    internal abstract class PercentageType<TModel> : ValueType<TModel> where TModel : ValueTypeModel, new()
    {
        internal float Percentage
        {
            get
            {
                // 100000 means 1.0, so 50000 gives 0.5 and -25000 gives -0.25.
                return this.Value / 100000f;
            }
        }

        protected PercentageType()
        {
        }

        protected PercentageType(TModel model) : base(model)
        {
        }

        protected PercentageType(System.Xml.XmlReader reader) : base(reader)
        {
        }

        protected PercentageType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override int Validate(int value)
        {
            // There is no range check: negative values, which LuminanceEffect and Graduation use
            // for darkening, pass through unchanged, as do values above 100000.
            return value;
        }
    }
}
