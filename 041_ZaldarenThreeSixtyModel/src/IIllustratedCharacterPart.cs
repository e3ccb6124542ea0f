/*
 * One image part of an illustrated character, with id, path, perspective and flip state; Flip
 * returns an IIllustratedCharacterPart.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterPart : IEquatable<IIllustratedCharacterPart>
    {
        string Id { get; }
        string Path { get; }
        bool Flipped { get; }
        IllustratedCharacterPerspective Perspective { get; }

        IIllustratedCharacterPart Flip();
    }
}
