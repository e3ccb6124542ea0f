/*
 * Records the prompt, completion and total token counts for a chat completion, plus optional
 * prompt-token details. All values are set once through a constructor and exposed as read-only
 * properties. The shorter constructor delegates to the full one and passes no details.
 * Newtonsoft.Json and MessagePack both key each value by its PascalCase property name.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

using System.Runtime.Serialization;

[MessagePack.MessagePackObject]
public class ChatTokenUsage
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public ChatTokenUsage(int promptTokens, int completionTokens, int reasoningTokens, int totalTokens) : this(promptTokens, completionTokens, 0, totalTokens, null)
    { }

    /// <summary>
    /// Copies each count and the details reference as given, with no check that the total matches
    /// the other counts: prompt 10, completion 20 and total 5 are kept unchanged.
    /// </summary>
    public ChatTokenUsage(int promptTokens, int completionTokens, int reasoningTokens, int totalTokens, ChatPromptTokenDetails? promptTokenDetails)
    {
        this.PromptTokens = promptTokens;
        this.CompletionTokens = completionTokens;
        this.TotalTokens = totalTokens;
        this.PromptTokenDetails = promptTokenDetails;
    }

    [DataMember(Name = "prompt_tokens")]
    [IgnoreDataMember()]
    [Newtonsoft.Json.JsonProperty(nameof(PromptTokens))]
    [MessagePack.Key("PromptTokens")]
    public int PromptTokens { get; }

    [DataMember(Name = "completion_tokens")]
    [IgnoreDataMember()]
    [Newtonsoft.Json.JsonProperty(nameof(CompletionTokens))]
    [MessagePack.Key(nameof(CompletionTokens))]
    public int CompletionTokens { get; }

    [DataMember(Name = "total_tokens")]
    [IgnoreDataMember()]
    [Newtonsoft.Json.JsonProperty(nameof(TotalTokens))]
    [MessagePack.Key(nameof(TotalTokens))]
    public int TotalTokens { get; }

    [DataMember(Name = "prompt_tokens_details")]
    [IgnoreDataMember()]
    [Newtonsoft.Json.JsonProperty(nameof(PromptTokenDetails))]
    [MessagePack.Key(nameof(PromptTokenDetails))]
    public ChatPromptTokenDetails? PromptTokenDetails { get; }
}
