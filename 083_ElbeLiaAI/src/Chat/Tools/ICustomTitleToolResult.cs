/*
 * Lets a tool result supply its own title through a single read-only property.
 */
namespace ElbeLia.AI.Chat.Tools
{
    internal interface ICustomTitleToolResult
    {
        string CustomTitle { get; }
    }
}
