/*
 * A tool result that also carries a typed argument object in Args.
 */
namespace ElbeLia.AI.Chat.Tools.ToolResults;

internal class ArgumentToolResult<T> : ToolResult
{
    public T Args { get; set; }
}
