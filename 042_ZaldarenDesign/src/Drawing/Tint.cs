/*
 * Lightens a color toward white; this is the "tint" element, also exposed through ITint. ApplyTint
 * mixes each linear scRGB channel (red, green and blue) with 1.0, and alpha is left alone.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Zaldaren.Design.Drawing
{
    [Serializable]
    internal sealed class Tint : PercentageType, ITint
    {
        public override string LocalName => "tint";

        public override void Apply(ref System.Windows.Media.Color color)
        {
            color.ScR = ApplyTint(color.ScR, Percentage);
            color.ScG = ApplyTint(color.ScG, Percentage);
            color.ScB = ApplyTint(color.ScB, Percentage);
        }

        private static float ApplyTint(float value, float tint)
        {
            // A tint outside 0 to 1, meaning a Value below 0 or above 100000, leaves the channel
            // as it was.
            if (tint < 0.0f || tint > 1.0f)
            {
                return value;
            }
            // Mixes the channel toward 1. For example, value 0.2 with tint 0.6 gives 0.12 + 0.4 =
            // 0.52; tint 1 keeps the value and tint 0 gives white. The result is passed through
            // MathEx.Constrain with bounds 0 and 1.
            return MathEx.Constrain(tint * value + (1.0f - tint), 0.0f, 1.0f);
        }

        public Tint()
        {
        }

        public Tint(Tint other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public Tint(XElement xelement)
            : base(xelement)
        {
        }

        public Tint(XmlReader reader)
            : base(reader)
        {
        }

        private Tint(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
