/*
 * Carries no data: ToString gives "D", and JSON always writes data-slidefill as true.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class StartSlideBgFill : VectorCommand, IJsonStartFillCommand
    {
        private const string CommandId = "D";

        /// <summary>
        /// A constant, kept out of XML.
        /// </summary>
        [XmlIgnore]
        [JsonProperty("data-slidefill")]
        public bool SlideFill => true;

        public override string ToString()
        {
            return CommandId;
        }
    }
}
