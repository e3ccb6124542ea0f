using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

// Note: JSON schema may be emitted for this type; avoid dynamic/ExpandoObject and recursive types. Keep enums emitted as string names.
internal sealed class ChooseContentToolResult : ToolResult
{
}
