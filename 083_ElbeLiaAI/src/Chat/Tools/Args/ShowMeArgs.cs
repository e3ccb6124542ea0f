/*
 * Argument for a highlight call: one required Name, whose allowed values the description ties to
 * GetHighlightablesTool.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args
{
    internal class ShowMeArgs
    {
        [JsonRequired]
        [Description("The name of the UI to highlight in Storyline. Possible values come from the GetHighlightablesTool.")]
        public string Name { get; set; }
    }
}
