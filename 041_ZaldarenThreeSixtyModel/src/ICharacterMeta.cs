/*
 * Content-library package meta for a character that adds its type and one thumbnail asset per crop
 * type.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterMeta : IContentLibraryPackageMeta, IEquatable<ICharacterMeta>
    {
        CharacterType CharacterType { get; }
        IDictionary<CropType, IApiAsset> Thumbnails { get; }
    }
}
