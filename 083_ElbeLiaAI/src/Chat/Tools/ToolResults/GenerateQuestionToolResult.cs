using ElbeLia.AI.Chat.Tools.Args;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Args.ContentGenerators;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

// Note: JSON schema may be emitted for this type; avoid dynamic/ExpandoObject and recursive types. Keep enums emitted as string names.
internal sealed class GenerateQuestionToolResult : ArgumentToolResult<GenerateQuestionArgs>
{
}
