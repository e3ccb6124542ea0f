using System;
using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow data context.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowDataContext
    {
        [JsonProperty("conversationKey"), Key("ConversationKey")]
        public Guid ConversationKey { get; set; }

        [JsonProperty("workflowKey"), Key("WorkflowKey")]
        public string WorkflowKey { get; set; }

        [JsonProperty("content"), Key("Content")]
        public string[] Content { get; set; }

        [JsonProperty("workflowOutline"), Key("WorkflowOutline")]
        public AiConnectBlockGenerationWorkflowOutlineItem[] WorkflowOutline { get; set; }
    }
}
