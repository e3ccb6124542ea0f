/*
 * Describes one transcript entry: link type, id, title, and plain and formatted transcript text,
 * each with a per-language variant. It also carries a slide bank flag, SWF and PNG notes file
 * paths, a drawing theme, an optional HTML5 transcript color and notes text styles. A flag says
 * whether the notes publish as PNG.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Translation;
using System.Drawing;
using System.Xml.Serialization;

namespace Zaldaren.Player;

public interface IPlayerTranscript
{
    PlayerLinkType PlayerLinkType { get; }

    string Id { get; }

    string Title { get; }

    string Transcript { get; }

    string FormattedTranscript { get; }

    bool SlideBank { get; }

    string NotesSwfFilePath { get; }

    string NotesPngFilePath { get; }

    DrawingTheme DrawingTheme { get; }

    Color? Html5TranscriptColor { get; }

    bool ShouldPublishNotesAsPng { get; }

    ITextStyles NotesTextStyles { get; }

    string TitleForLanguage(ILanguage language);

    string TranscriptForLanguage(ILanguage language);

    string FormattedTranscriptForLanguage(ILanguage language);
}
