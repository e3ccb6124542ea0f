/*
 * Adds a crop type, which must be present in the JSON, to an API asset.
 */
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class CharacterThumbnail : ApiAsset
    {
        [JsonProperty(Required = Required.Always)]
        public CropType Type { get; set; }
    }
}
