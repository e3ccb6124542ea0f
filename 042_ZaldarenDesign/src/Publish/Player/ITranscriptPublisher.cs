/*
 * Contract for writing a transcript. Write takes the player transcript, a player service, content
 * and transcript data, plus a language that defaults to null, and returns a string. Text, Html,
 * FlashHtml and PathRef are exposed as read-only properties.
 */
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Player;
using Zaldaren.Timeline;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Bridgewater.Player.Vector;
using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player
{
    public interface ITranscriptPublisher
    {
        string Text { get; }
        string Html { get; }
        string FlashHtml { get; }

        bwPathRef PathRef { get; }

        string Write( IPlayerTranscript playerTranscript, IPlayerService service, bwContent content, bwTranscriptData transcript, ILanguage language = null );

    }
}
