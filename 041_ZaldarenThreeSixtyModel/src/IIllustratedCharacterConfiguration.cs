/*
 * Character configuration for illustrated characters that adds an expression, a pose and a
 * perspective.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterConfiguration : ICharacterConfiguration
    {
        IllustratedCharacterExpression Expression { get; }
        IllustratedCharacterPose Pose { get; }
        IllustratedCharacterPerspective Perspective { get; }
    }
}
