/*
 * Tool argument naming which kind of content to generate; the JSON must include the content type.
 */
using System.ComponentModel;

using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class ContentTypeArgs
{
    [JsonRequired]
    [Description("The type of content being generated.")]
    public ContentGenerationType ContentType { get; set; }
}

internal enum ContentGenerationType
{
    Summary,

    Question,

    Quiz
}
