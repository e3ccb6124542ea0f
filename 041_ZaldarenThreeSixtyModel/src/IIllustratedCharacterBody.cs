/*
 * An illustrated character part that carries a pose.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterBody : IIllustratedCharacterPart
    {
        IllustratedCharacterPose Pose { get; }
    }
}
