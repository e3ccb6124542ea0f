/*
 * Parses a part's file name into its part type, or into an enum tuple: pose and perspective for a
 * body, or expression, perspective and stance for a head.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterFileNameParser
    {
        IllustratedCharacterPartType ParseType(string fileName);

        Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective> ParseBody(string fileName);

        Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance> ParseHead(
            string fileName);
    }
}
