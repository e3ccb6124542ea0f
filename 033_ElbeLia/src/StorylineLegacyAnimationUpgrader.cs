using Zaldaren.Design;
using Zaldaren.Design.Animations;
using ElbeLia.Shapes;

namespace ElbeLia;

/// <summary>
/// Zaldaren Storyline animation default code corrections.
/// </summary>
public class StorylineLegacyAnimationUpgrader : ILegacyAnimationUpgrader
{
    /// <summary>
    /// Get the fixed default anim code for the shape. This will correct legacy default code
    /// that was generated from code v2. i.e. When a shape has no anims in player v2 the code
    /// will not have adde the default entrance anim. We add a default fixed entrance annim.
    /// </summary>
    /// <param name="shape">The shape to use.</param>
    /// <returns>The animation timeline code id or zero.</returns>
    public int GetFixedDefaultLegacyEntranceAnimationCodeForShape(IShape shape)
    {
        // Mouse cursor shapes get entrance code 4; every other shape gets zero, which means no
        // correction is applied.
        if (shape is IMouseCursorShape) return 4;
        return 0;
    }    
}
