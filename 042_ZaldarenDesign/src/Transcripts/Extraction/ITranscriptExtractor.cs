using Zaldaren.Design.Transcripts.Model;
using Zaldaren.Design.Video.Publish;

namespace Zaldaren.Design.Transcripts.Extraction;

/// <summary>
/// Defines a contract for extracting transcript data from video publishing arguments.
/// </summary>
public interface ITranscriptExtractor
{
    /// <summary>
    /// get the transcript data
    /// </summary>
    public Transcript GetTranscriptData(VideoPublishArgs publishArgs);

    /// <summary>
    /// get multiple transcript data
    /// </summary>
    public Transcript GetMultipleTranscriptData(VideoPublishArgs publishArgs);
}
