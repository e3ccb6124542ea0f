/*
 * Base for shadow settings imported from DrawingML effect lists. FromEffectList picks the concrete
 * kind from the first inner or outer shadow element. The protected constructors fill the blur,
 * colour, angle and distance shared by every kind, while subclasses supply Type, Preset and
 * IsNone.
 */
using System;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal abstract class ShadowImport
    {
        protected abstract ShadowType Type { get; }
        public abstract ShadowPreset Preset { get; }
        public abstract bool IsNone { get; }

        public static ShadowImport None() => new NoShadowImport();
        /// <summary>
        /// Children are scanned in document order and the first inner or outer shadow wins. Other
        /// effects are ignored, and a list with neither yields a no-shadow object.
        /// </summary>
        public static ShadowImport FromEffectList(EffectList effectList)
        {
            if (effectList is null)
            {
                throw new ArgumentNullException(nameof(effectList));
            }

            foreach (OpenXmlElement element in effectList.Elements())
            {
                switch (element)
                {
                    case InnerShadow innerShadow:
                        return new InnerShadowImport(innerShadow);
                    case OuterShadow outerShadow:
                        return new OuterShadowImport(outerShadow);
                }
            }

            return new NoShadowImport();
        }

        public float BlurRadius { get; }
        public ColorImport ColorImport { get; }
        public float Angle { get; }
        public float Distance { get; }

        /// <summary>
        /// NoShadowImport reaches this through its implicit constructor, getting zero blur, angle
        /// and distance with a fallback colour.
        /// </summary>
        protected ShadowImport()
        {
            this.ColorImport = new FallbackColorImport();
            this.BlurRadius = 0;
            this.Angle = 0;
            this.Distance = 0;
        }

        protected ShadowImport(InnerShadow innerShadow)
        {
            // The colour comes from the shadow's first child, with the fallback colour used when
            // that yields null. Blur and distance become logical pixels and direction becomes
            // degrees, each 0 when its attribute is missing.
            this.ColorImport = ColorImport.FromColorChoiceElement(innerShadow.FirstChild) ?? new FallbackColorImport();
            this.BlurRadius = innerShadow.BlurRadius.LogicalPixelsFromPositiveCoordinateX().GetValueOrDefault();
            this.Angle = innerShadow.Direction.DegreesFromAngle().GetValueOrDefault();
            this.Distance = innerShadow.Distance.LogicalPixelsFromPositiveCoordinateX().GetValueOrDefault();
        }

        protected ShadowImport(OuterShadow outerShadow)
        {
            // Uses the same conversions and defaults as the inner-shadow constructor.
            this.ColorImport = ColorImport.FromColorChoiceElement(outerShadow.FirstChild) ?? new FallbackColorImport();
            this.BlurRadius = outerShadow.BlurRadius.LogicalPixelsFromPositiveCoordinateX().GetValueOrDefault();
            this.Angle = outerShadow.Direction.DegreesFromAngle().GetValueOrDefault();
            this.Distance = outerShadow.Distance.LogicalPixelsFromPositiveCoordinateX().GetValueOrDefault();
        }

        /// <summary>
        /// OuterShadowImport reports Outer or Perspective, and NoShadowImport reports None.
        /// </summary>
        protected enum ShadowType
        {
            None,
            Inner,
            Outer,
            Perspective
        }
    }
}
