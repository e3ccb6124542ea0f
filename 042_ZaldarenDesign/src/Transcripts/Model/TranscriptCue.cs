/*
 * Holds one transcript cue, a start time in milliseconds as the extractors fill it, and its text.
 */
namespace Zaldaren.Design.Transcripts.Model
{
    public sealed record TranscriptCue(int Start, string Text);
}
