/*
 * Declares a lookup that returns an integer entrance animation code for a shape.
 */
namespace Zaldaren.Design.Animations
{
    public interface ILegacyAnimationUpgrader
    {
        int GetFixedDefaultLegacyEntranceAnimationCodeForShape(IShape shape);
    }
}
