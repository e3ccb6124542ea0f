using ElbeLia.Ai.Audio.ViewModel;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// The audio behind an audio link in the chat: a file on this machine, or a URL that is downloaded when the
/// link is first played.
/// </summary>
internal sealed class ChatLinkPlayableAudio : DownloadableAudio
{
    private ChatLinkPlayableAudio()
    {
    }

    public static ChatLinkPlayableAudio FromUrl(string url) => new() { Url = url };

    public static ChatLinkPlayableAudio FromLocalFile(string filePath) => new() { Url = filePath, File = filePath };
}
