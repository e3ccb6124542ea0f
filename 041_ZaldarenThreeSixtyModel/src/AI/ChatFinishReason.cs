/*
 * Lists the reasons a chat completion can end. EnumMember gives each reason its wire string, and
 * None has no mapped string.
 */
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model.AI;

public enum ChatFinishReason
{
    None,

    [EnumMember(Value = "stop")]
    Stop,

    [EnumMember(Value = "tool_calls")]
    ToolCalls,

    [EnumMember(Value = "content_filter")]
    ContentFilter,

    [EnumMember(Value = "length")]
    Length
}
