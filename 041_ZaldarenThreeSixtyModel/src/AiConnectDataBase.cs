using System.Linq;
using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// What the AI connect requests that generate from the project's text have in common: the
    /// exported inputs.
    /// </summary>
    public abstract class AiConnectDataBase
    {
        [JsonProperty("inputs"), Key("Inputs")]
        public AiConnectInput[] Inputs { get; set; }

        /// <summary>
        /// True when at least one input carries text to generate from.
        /// </summary>
        public bool HasInputs()
        {
            return Inputs != null && Inputs.Any(input => !string.IsNullOrWhiteSpace(input?.Content));
        }
    }
}
