/*
 * Creates character configurations: illustrated ones from an id plus expression, pose and
 * perspective, and photographic ones from an id and a pose id.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterConfigurationFactory
    {
        IIllustratedCharacterConfiguration CreateIllustrated(string characterId, IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective);

        IPhotographicCharacterConfiguration CreatePhotographic(string characterId, string poseId);
    }
}
