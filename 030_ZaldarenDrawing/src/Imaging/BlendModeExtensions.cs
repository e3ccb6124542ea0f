using Zaldaren.Drawing.Imaging.Blends;
using Zaldaren.Enums;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// The blend that paints a blend mode over a picture; null for the modes that leave the
    /// picture as it is (Default, Normal) and for those no blend implements.
    /// </summary>
    public static class BlendModeExtensions
    {
        public static Normal Create(this BlendMode blendMode) => blendMode switch
        {
            BlendMode.Overlay => new Overlay(),
            BlendMode.Multiply => new Multiply(),
            BlendMode.Darken => new Darken(),
            BlendMode.ColorBurn => new ColorBurn(),
            BlendMode.LinearBurn => new LinearBurn(),
            BlendMode.Lighten => new Lighten(),
            BlendMode.Screen => new Screen(),
            BlendMode.ColorDodge => new ColorDodge(),
            BlendMode.LinearDodge => new LinearDodge(),
            BlendMode.SoftLight => new SoftLight(),
            BlendMode.HardLight => new HardLight(),
            BlendMode.VividLight => new VividLight(),
            BlendMode.LinearLight => new LinearLight(),
            BlendMode.PinLight => new PinLight(),
            BlendMode.Difference => new Difference(),
            BlendMode.Exclusion => new Exclusion(),
            BlendMode.Subtract => new Subtract(),
            BlendMode.DarkerColor => new DarkerColor(),
            BlendMode.Add => new Add(),
            BlendMode.LighterColor => new LighterColor(),
            _ => null,
        };
    }
}
