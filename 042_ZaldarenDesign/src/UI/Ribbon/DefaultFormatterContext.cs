/*
 * Formatter context that forwards every effect property and SupportsEffect to FormatterContext,
 * while GetAppearance returns the shape's own Appearance. The effect properties are virtual so
 * that a subclass can override them.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon
{
    internal class DefaultFormatterContext : IFormatterContext, ILivePreviewAppearanceProvider
    {

        public virtual ShadowPreset ShadowPreset
        {
            get => FormatterContext.ShadowPreset;
            set => FormatterContext.ShadowPreset = value;
        }

        public BoolState SupportsEffect(VisualEffect effect)
        {
            return FormatterContext.SupportsEffect(effect);
        }

        public virtual ReflectionType ReflectionType
        {
            get => FormatterContext.ReflectionType;
            set => FormatterContext.ReflectionType = value;
        }

        public virtual GlowType GlowType
        {
            get => FormatterContext.GlowType;
            set => FormatterContext.GlowType = value;
        }

        public virtual SoftEdgeType SoftEdgeType
        {
            get => FormatterContext.SoftEdgeType;

            set => FormatterContext.SoftEdgeType = value;
        }

        public IAppearance GetAppearance(IShape shape)
        {
            // Returns the plain Appearance property rather than an appearance requested for
            // formatting.
            return shape.Appearance;
        }
    }
}
