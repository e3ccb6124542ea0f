/*
 * Provides illustrated-character data: a validity flag, a file-name parser, the available
 * expressions, the poses for a given perspective, and display names.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterFactory
    {
        bool IsValid { get; }
        IIllustratedCharacterFileNameParser FileNameParser { get; }

        IEnumerable<IllustratedCharacterExpression> GetExpressions();
        IEnumerable<IllustratedCharacterPose> GetPoses(IllustratedCharacterPerspective perspective);

        /// <summary>
        /// The GetName overloads turn a character id, a configuration with a crop type, or a single
        /// expression, pose, perspective or crop type into a string.
        /// </summary>
        string GetName(string characterId);
        string GetName(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType);
        string GetName(IllustratedCharacterExpression expression);
        string GetName(IllustratedCharacterPose pose, CropType cropType);
        string GetName(IllustratedCharacterPerspective perspective);
        string GetName(CropType cropType);
    }
}
