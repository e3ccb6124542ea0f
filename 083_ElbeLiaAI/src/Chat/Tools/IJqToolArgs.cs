/*
 * Tool arguments that carry a jq query string, shared by the slide variant.
 */
namespace ElbeLia.AI.Chat.Tools;

internal interface IJqToolArgs
{
    string JqQuery { get; }
}
