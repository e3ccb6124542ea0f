/*
 * A legacy upgrader that ignores the shape and always returns entrance code 0.
 */
namespace Zaldaren.Design.Animations
{
    public class DefaultLegacyAnimationUpgrader : ILegacyAnimationUpgrader
    {
        public int GetFixedDefaultLegacyEntranceAnimationCodeForShape(IShape shape)
        {
            return 0;
        }
    }
}
