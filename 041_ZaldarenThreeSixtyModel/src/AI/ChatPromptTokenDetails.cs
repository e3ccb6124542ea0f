/*
 * Holds the count of cached prompt tokens, a detail nested inside ChatTokenUsage and serialized
 * under the key CachedTokens.
 */
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePack.MessagePackObject]
public class ChatPromptTokenDetails
{
    [DataMember(Name = "cached_tokens")]
    [IgnoreDataMember()]
    [Newtonsoft.Json.JsonProperty(nameof(CachedTokens))]
    [MessagePack.Key(nameof(CachedTokens))]
    public virtual int CachedTokens
    {
        get;
        set;
    }
}
