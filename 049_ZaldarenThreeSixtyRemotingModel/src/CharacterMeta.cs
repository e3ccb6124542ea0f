using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// A serializable copy of a character's metadata, its thumbnails rewrapped so the whole graph
    /// can cross the process boundary.
    /// </summary>
    [Serializable]
    public class CharacterMeta : ContentLibraryPackageMeta, ICharacterMeta
    {
        public CharacterType CharacterType { get; private set; }

        public IDictionary<CropType, IApiAsset> Thumbnails { get; private set; }

        public CharacterMeta(ICharacterMeta characterMeta) : base(characterMeta)
        {
            CharacterType = characterMeta.CharacterType;
            Thumbnails = characterMeta.Thumbnails.ToDictionary(thumbnail => thumbnail.Key, thumbnail => (IApiAsset)new ApiAsset(thumbnail.Value));
        }

        protected CharacterMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }

        public bool Equals(ICharacterMeta other)
        {
            return base.Equals(other);
        }
    }
}
