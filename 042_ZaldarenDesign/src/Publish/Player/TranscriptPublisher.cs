using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Vector;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// Writes a slide's notes into the player's transcript data: the transcript's text as HTML5
    /// and as Flash HTML, with the slide it belongs to and the notes files the slide publishes.
    /// The last transcript written stays readable as Text, Html and FlashHtml.
    /// </summary>
    public class TranscriptPublisher : ITranscriptPublisher
    {
        /// <summary>
        /// The width the converters lay tab stops over; the player's notes panel wraps the text
        /// itself.
        /// </summary>
        private const int TabStopWidth = 200;

        private readonly IPlayerService service;

        /// <summary>A publisher for the service's output of the player's transcripts.</summary>
        public TranscriptPublisher(IPlayerService service, PlayerData playerData)
        {
            this.service = service;
        }

        /// <summary>The plain text of the last transcript written; empty before the first.</summary>
        public string Text { get; private set; } = string.Empty;

        public string Html { get; private set; } = string.Empty;

        public string FlashHtml { get; private set; } = string.Empty;

        /// <summary>The notes' vector path; none is drawn here, so it stays null.</summary>
        public bwPathRef PathRef { get; private set; }

        /// <summary>
        /// Converts the transcript (in the language, or the project's own when none is given),
        /// adds it to the transcript data and returns its plain text, the characters the player
        /// has to embed.
        /// </summary>
        public string Write(IPlayerTranscript playerTranscript, IPlayerService service, bwContent content, bwTranscriptData transcript, ILanguage language = null)
        {
            using (var textEditor = GetTextEditor(playerTranscript, service ?? this.service, language, false))
            {
                Text = textEditor.Control.Document.Text ?? string.Empty;
                Html = textEditor.Control.ToFormattedText(TabStopWidth, TextConvertType.Html5);
                FlashHtml = textEditor.Control.ToFormattedText(TabStopWidth, TextConvertType.Flash);
            }

            transcript.AddTranscript(
                playerTranscript.Id,
                playerTranscript.NotesSwfFilePath,
                playerTranscript.NotesPngFilePath,
                FlashHtml,
                Html,
                playerTranscript.SlideBank,
                PlayerLinkTypeAttribute.GetLinkType(playerTranscript.PlayerLinkType),
                PathRef);

            return Text;
        }

        /// <summary>
        /// An editor holding the transcript's text in the language (the project's own when none
        /// is given); formatted takes the transcript as formatted for the player. The caller
        /// disposes it.
        /// </summary>
        public TextEditor GetTextEditor(IPlayerTranscript playerTranscript, IPlayerService service, ILanguage language, bool formatted)
        {
            string state = formatted
                ? (language != null ? playerTranscript.FormattedTranscriptForLanguage(language) : playerTranscript.FormattedTranscript)
                : (language != null ? playerTranscript.TranscriptForLanguage(language) : playerTranscript.Transcript);

            var textEditor = new TextEditor();
            textEditor.LoadRtfOrState(state ?? string.Empty);
            return textEditor;
        }
    }
}
