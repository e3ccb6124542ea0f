/*
 * Declares a read-only contract for a character's identity, its appearance choices such as pose,
 * expression and crop, its image file and whether it is flipped.
 */
namespace Zaldaren.QuizmakerImport.Model
{
    public interface ICharacterProperties
    {
        int CharacterType { get; }
        string CharacterId { get; }
        string Emotion { get; }
        string Expression { get; }
        string Pose { get; }
        string Perspective { get; }
        string Crop { get; }
        bool UseDefaultPose { get; }
        string ImageFile { get; }
        bool Flip { get; }
    }
}
