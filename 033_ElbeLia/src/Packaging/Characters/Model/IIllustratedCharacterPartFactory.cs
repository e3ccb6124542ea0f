/*
 * Builds illustrated character parts through two Create overloads. The first argument's enum type
 * picks a head (from an expression) or a body (from a pose), each with a perspective.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IIllustratedCharacterPartFactory
{
    IIllustratedCharacterHead Create(
        IllustratedCharacterExpression expression,
        IllustratedCharacterPerspective perspective);

    IIllustratedCharacterBody Create(
        IllustratedCharacterPose pose,
        IllustratedCharacterPerspective perspective);
}
