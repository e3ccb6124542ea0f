/*
 * Extends the appearance provider with a BoolState check of whether a visual effect is supported,
 * plus settable shadow, reflection, glow and soft-edge choices.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon
{
    public interface IFormatterContext : ILivePreviewAppearanceProvider
    {
        BoolState SupportsEffect(VisualEffect effect);
        ShadowPreset ShadowPreset { get; set; }
        ReflectionType ReflectionType { get; set; }
        GlowType GlowType { get; set; }
        SoftEdgeType SoftEdgeType { get; set; }
    }
}
