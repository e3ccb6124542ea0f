/*
 * Internal selection model for characters. Illustrated selections change character, expression,
 * pose and perspective, photographic ones change pose by id, and both expose the current
 * configuration. The factory makes an illustrated selection with no arguments, or a photographic
 * one for a character id with an optional pose id that defaults to null.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters;

using ThreeSixty.Model;

internal interface ICharacterSelection
{
	ICharacterConfiguration Configuration { get; }
}

internal interface IIllustratedCharacterSelection : ICharacterSelection
{
	void SetCharacter(string newCharacterId);
	void SetExpression(IllustratedCharacterExpression newExpression);
	void SetPose(IllustratedCharacterPose newPose);
	void SetPerspective(IllustratedCharacterPerspective newPerspective);
}

internal interface IPhotographicCharacterSelection : ICharacterSelection
{
	void SetPose(string newPoseId);
}

internal interface ISelectionFactory
{
	IIllustratedCharacterSelection Create();
	IPhotographicCharacterSelection Create(string photographicCharacterId, string? poseId = null);
}
