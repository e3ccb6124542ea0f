/*
 * Base for adjustments whose stored value is an angle; it exposes the value as a fraction of a
 * full turn and rejects values outside one turn.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using Zaldaren.DataModel.Drawing;

    [Serializable]
    internal abstract class AngleType<TModel> : ValueType<TModel> where TModel : ValueTypeModel, new()
    {
        internal float Angle
        {
            get
            {
                // Divides the stored value by 21600000, so 10800000 gives 0.5 and the accepted
                // range maps onto 0 through 1.
                return this.Value / 21600000f;
            }
        }

        protected AngleType()
        {
        }

        protected AngleType(TModel model) : base(model)
        {
        }

        protected AngleType(System.Xml.XmlReader reader) : base(reader)
        {
        }

        protected AngleType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override int Validate(int value)
        {
            // Both ends are inclusive: 0 and 21600000 pass, while -1 or 21600001 throw.
            if (value < 0 || value > 21600000)
            {
                throw new System.ArgumentOutOfRangeException("value", Properties.Resources.AngleRangeError);
            }
            return value;
        }
    }
}
