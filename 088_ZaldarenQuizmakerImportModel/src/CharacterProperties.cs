/*
 * Copies a character's settings from a source object, and which settings are read depends on
 * CharacterType. ImageFile and Flip are not taken from the source; they have public setters so
 * they can be assigned afterwards.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class CharacterProperties : ImportBase, ICharacterProperties
{
    public CharacterProperties(object character)
    {
        this.CharacterType = GetProperty<int>(character, "CharacterType");
        this.CharacterId = GetProperty<string>(character, "CharacterId");
        // Type 0 reads emotion, expression, pose, perspective and the default-pose flag, and
        // leaves Crop null. Every other type reads only Crop and leaves those five at null or
        // false.
        if (this.CharacterType == 0)
        {
            this.Emotion = GetProperty<string>(character, "Emotion");
            this.Expression = GetProperty<string>(character, "Expression");
            this.Pose = GetProperty<string>(character, "Pose");
            this.Perspective = GetProperty<string>(character, "Perspective");
            this.UseDefaultPose = GetProperty<bool>(character, "UseDefaultPose");
        }
        else
        {
            this.Crop = GetProperty<string>(character, "Crop");
        }
    }

    public int CharacterType { get; private set; }

    public string CharacterId { get; private set; }

    public string Emotion { get; private set; }

    public string Expression { get; private set; }

    public string Pose { get; private set; }

    public string Perspective { get; private set; }

    public string Crop { get; private set; }

    public bool UseDefaultPose { get; private set; }

    public string ImageFile { get; set; }

    public bool Flip { get; set; }
}
