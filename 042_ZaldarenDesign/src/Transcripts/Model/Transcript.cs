/*
 * Immutable record that wraps the sequence of transcript tracks for one transcript.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Transcripts.Model;

public sealed record Transcript(IEnumerable<TranscriptTrack> Transcripts);
