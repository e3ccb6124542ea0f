using Zaldaren.Wpf.Controls.MarkdownViewer;
using System.Windows.Documents;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Renders <c>[[audio ref="clipId"]]label[[/audio]]</c> markdown tokens as inline
/// audio link elements.
/// </summary>
internal sealed class ChatAudioInlineElementHandler : IMarkdownInlineElementHandler
{
    /// <inheritdoc />
    public string TagName => "audio";

    /// <inheritdoc />
    public Inline CreateInline(MarkdownInlineElementMatch match)
    {
        // A missing ref attribute gives an empty reference instead of failing the render.
        string reference = match.Attributes.TryGetValue("ref", out string? refValue) ? refValue : string.Empty;
        return new ChatAudioLink(reference, match.Content);
    }
}
