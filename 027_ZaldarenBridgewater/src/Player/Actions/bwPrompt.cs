/*
 * Action record for showing a prompt, identified by a type name and an id. A closed-event name,
 * and for print prompts a player variable name and path, are derived from these on each read. The
 * derived members are JsonIgnore, so only type and id reach JSON.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions
{
    public sealed class bwPrompt : bwAction
    {
        public const string XML_NODE_NAME = ("show_prompt");
        public const string PrintPromptUserNameParam = "_ActPrintPromptUsername";

        [JsonProperty(PropertyName = "promptType")]
        public string PromptType { get; set; }
        [JsonProperty(PropertyName = "promptId")]
        public string PromptId { get; set; }

        public bwPrompt() { } // for serializer

        public bwPrompt(bwPromptType bwPromptType, string promptId = null)
        {
            this.PromptType = bwPromptType.ToString();
            // Prefixes the type name to the given id, or to a fresh unique key. For example,
            // PrintPrompt with "A" gives "PrintPrompt_A", whose ClosedEventName is
            // "PrintPrompt_A_closed".
            PromptId = $"{bwPromptType}_{promptId ?? CommonUtils.GetUniqueKey(Guid.NewGuid())}";
        }

        [JsonIgnore]
        public string ClosedEventName => PromptId + "_closed";

        [JsonIgnore]
        public string PrintPromptUserNamePath
        {
            get
            {
                // Throws unless PromptType equals the PrintPrompt name, including when PromptType
                // is still null after the parameterless constructor.
                if (PromptType != bwPromptType.PrintPrompt.ToString())
                {
                    throw new Exception("PrintPromptUserNamePath is only available for PrintPrompt");
                }

                // Prefixes "_player." to the variable name, e.g.
                // "_player.PrintPromptUsername_PrintPrompt_A".
                return $"_player.{PrintPromptUserNameVariable}";
            }
        }

        [JsonIgnore]
        public string PrintPromptUserNameVariable
        {
            get
            {
                if (PromptType != bwPromptType.PrintPrompt.ToString())
                {
                    throw new Exception("PrintPromptUserNamePath is only available for PrintPrompt");
                }

                // With PromptId "PrintPrompt_A" this yields "PrintPromptUsername_PrintPrompt_A",
                // so each prompt gets its own variable.
                return $"PrintPromptUsername_{PromptId}";
            }
        }
    }
}
