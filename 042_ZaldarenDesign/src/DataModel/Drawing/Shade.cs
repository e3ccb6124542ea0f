/*
 * Darkens a color by scaling each scRGB channel by Percentage and clamping the result to 0 to 1;
 * alpha is not touched.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml;
using Zaldaren.Design.Drawing;
using Zaldaren.DataModel.Drawing;

namespace Zaldaren.Design.DataModel.Drawing
{
    /// <summary>
    /// Specifies a darker version of the color.
    /// </summary>
    [Serializable]
    internal sealed class Shade : PercentageType<ShadeModel>
    {
        public Shade()
        {
        }

        public Shade(ShadeModel model) : base(model)
        {
        }

        public Shade(XmlReader reader) : base(reader)
        {
        }

        private Shade(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            float ApplyShade(float value, float shade)
            {
                // For example, 0.8 times 0.5 gives 0.4; a Percentage above 1 brightens instead,
                // capped at 1.
                return MathEx.Constrain(value * shade, 0, 1);
            }

            color.ScR = ApplyShade(color.ScR, Percentage);
            color.ScG = ApplyShade(color.ScG, Percentage);
            color.ScB = ApplyShade(color.ScB, Percentage);
        }

        protected override IThemeColorElement CloneElement()
        {
            // Creates a new Shade and copies a deep clone of this model into it.
            return this.CloneElement<Shade>();
        }
    }
}
