/*
 * Darkens a color toward black; this is the "shade" element. ApplyShade multiplies each linear
 * scRGB channel (red, green and blue) by Percentage, and alpha is not changed.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class Shade : PercentageType
    {
        public override string LocalName => "shade";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScR = ApplyShade(color.ScR, Percentage);
            color.ScG = ApplyShade(color.ScG, Percentage);
            color.ScB = ApplyShade(color.ScB, Percentage);
        }


        /// <summary>
        /// Returns value times shade. For example, ScR 0.8 with Value 50000 gives 0.4; Value 100000
        /// leaves the channel unchanged, and 0 gives black.
        /// </summary>
        private static float ApplyShade(float value, float shade)
        {
            float result = value * shade;
            MathEx.Constrain(result, 0.0f, 1.0f);
            return result;
        }



        public Shade()
        {
        }

        public Shade(Shade other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Shade(XElement xelement)
            : base(xelement)
        {
        }

        public Shade(XmlReader reader)
            : base(reader)
        {
        }

        private Shade(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
