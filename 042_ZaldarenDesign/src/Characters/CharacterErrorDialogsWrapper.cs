/*
 * Declares an internal sealed ICharacterErrorDialogs implementation with no members of its own.
 */
using Zaldaren.Design.Events;
using Zaldaren.Design.Presenter;

namespace Zaldaren.Design.Characters;

internal sealed class CharacterErrorDialogsWrapper : ICharacterErrorDialogs
{
}
