/*
 * Character selection: adds the current character meta and its configuration, setters for
 * character, expression, pose and perspective, and a PerspectiveChanged event. SetPose takes
 * either an illustrated pose or a photographic pose id.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System;
using ThreeSixty.Model;

public interface ISelection : ContentLibrary.ViewModel.ISelection<ICharacterMeta>
{
    event EventHandler PerspectiveChanged;

    ICharacterMeta Current { get; }

    ICharacterConfiguration CharacterConfiguration { get; }

    void SetCharacter(string characterId);
    void SetExpression(IllustratedCharacterExpression expression);
    void SetPose(IllustratedCharacterPose pose);
    void SetPerspective(IllustratedCharacterPerspective perspective);
    void SetPose(string poseId);
}
