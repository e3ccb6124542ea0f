/*
 * Two color transforms that change only saturation. Each converts the color to HSL, alters s,
 * converts back and copies R, G and B, leaving alpha as it was. SaturationModulation multiplies s
 * by Percentage and SaturationOffset adds Percentage. Both wrap a model through PercentageType.
 * Cloning creates a new instance and copies a deep clone of the model into it.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Design.Drawing;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Design.DataModel.Drawing
{
    /// <summary>
    /// Specifies modulation of saturation.
    /// </summary>
    /// <remarks>Requires h to be between 0-100% or 0-1.0.</remarks>
    [Serializable]
    internal sealed class SaturationModulation : PercentageType<SaturationModulationModel>, ISaturationModulation
    {
        public SaturationModulation()
        {
        }

        public SaturationModulation(SaturationModulationModel model) : base(model)
        {
        }

        public SaturationModulation(XmlReader reader) : base(reader)
        {
        }

        private SaturationModulation(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out double h, out double s, out double l);
            // For example, s of 0.8 with a Percentage of 0.5 gives 0.4; the product is not clamped
            // before HSL2RGB.
            s = s * Percentage;
            System.Drawing.Color rgb = Zaldaren.Drawing.ColorConverter.HSL2RGB(h, s, l);
            color.R = rgb.R;
            color.G = rgb.G;
            color.B = rgb.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            // The base helper creates a parameterless instance and copies a deep clone of this
            // model into it.
            return this.CloneElement<SaturationModulation>();
        }
    }

    /// <summary>
    /// Specifies an offset to the saturation.
    /// </summary>
    /// <remarks>Requires h to be between 0-100% or -1.0 to 1.0.</remarks>
    [Serializable]
    internal sealed class SaturationOffset : PercentageType<SaturationOffsetModel>
    {
        public SaturationOffset()
        {
        }

        public SaturationOffset(SaturationOffsetModel model) : base(model)
        {
        }

        public SaturationOffset(XmlReader reader) : base(reader)
        {
        }

        private SaturationOffset(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void Apply(ref Color color)
        {
            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out double h, out double s, out double l);
            // For example, s of 0.3 plus 0.25 gives 0.55; a sum outside 0 to 1 is passed to
            // HSL2RGB as is.
            s = s + Percentage;
            System.Drawing.Color rgb = Zaldaren.Drawing.ColorConverter.HSL2RGB(h, s, l);
            color.R = rgb.R;
            color.G = rgb.G;
            color.B = rgb.B;
        }

        protected override IThemeColorElement CloneElement()
        {
            // Copies the model deeply into a new SaturationOffset, as for the modulation above.
            return this.CloneElement<SaturationOffset>();
        }
    }
}
