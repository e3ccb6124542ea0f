/*
 * Holds image generation request identifiers, serialized with MessagePack under property names.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model
{
    [MessagePackObject(true)]
    public sealed class AiConnectImagesOutputDetails
    {
        public string[] ImageGenRequestIds { get; set; }
    }

}
