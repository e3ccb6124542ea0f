/*
 * Lightens a color toward white by blending each scRGB channel as tint times value plus one minus
 * tint. A Percentage outside 0 to 1 leaves the color unchanged, and alpha is not touched.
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
    /// Specifies a tint.
    /// </summary>
    [Serializable]
    internal sealed class Tint : PercentageType<TintModel>, ITint
    {
        public Tint()
        {
        }
        
        public Tint(TintModel model) : base(model)
        {
        }
        
        public Tint(XmlReader reader) : base(reader)
        {
        }
        
        private Tint(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            float ApplyTint(float value, float tint)
            {
                // An out-of-range tint returns the channel untouched rather than clamping the
                // tint.
                if (tint < 0 || tint > 1)
                {
                    return value;
                }
                // For example, a value of 0.2 with a tint of 0.75 gives 0.15 + 0.25 = 0.4; a tint
                // of 1 keeps the color, and a tint of 0 gives white.
                return MathEx.Constrain(tint * value + (1 - tint), 0, 1);
            }

            color.ScR = ApplyTint(color.ScR, Percentage);
            color.ScG = ApplyTint(color.ScG, Percentage);
            color.ScB = ApplyTint(color.ScB, Percentage);
        }

        protected override IThemeColorElement CloneElement()
        {
            return this.CloneElement<Tint>();
        }
    }
}
