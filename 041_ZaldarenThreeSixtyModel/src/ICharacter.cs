/*
 * A typed, named character with a package validity flag, whose OpenRead hands back an IDisposable
 * for the caller to dispose.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacter : IEquatable<ICharacter>
    {
        CharacterType CharacterType { get; }
        string Id { get; }
        string Name { get; }
        bool IsPackageValid { get; }
        IDisposable OpenRead();
    }
}
