using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// One character of the character manifest: its type and its thumbnails per crop.
    /// </summary>
    internal sealed class CharacterMeta : ContentLibraryPackageMeta, ICharacterMeta
    {
        [JsonProperty(Required = Required.Always)]
        public CharacterType CharacterType { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Dictionary<CropType, ApiAsset> Thumbnails { get; set; }

        IDictionary<CropType, IApiAsset> ICharacterMeta.Thumbnails => Thumbnails.ToDictionary(thumbnail => thumbnail.Key, thumbnail => (IApiAsset)thumbnail.Value);

        public bool Equals(ICharacterMeta other) => base.Equals(other);
    }
}
