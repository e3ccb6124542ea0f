/*
 * Converts parsed closed captions into transcript tracks. Captions with null or empty text are
 * dropped, and each remaining one becomes a cue whose start is its start time in whole
 * milliseconds. The single-track path returns one track named "captions". The multi-track path
 * either builds one track for the current per-language publish or one track per configured publish
 * language, each holding that language's caption text.
 */
using System.Linq;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Transcripts.Model;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Transcripts.Extraction
{
    internal sealed class CaptionDataTranscriptExtractor : ITranscriptExtractor
    {
        private const string CaptionsTrackName = "captions";

        private readonly ClosedCaptionsAssetParser captionsAssetParser;

        public CaptionDataTranscriptExtractor(ClosedCaptionsAssetParser captionsAssetParser)
        {
            this.captionsAssetParser = captionsAssetParser;
        }

        public Transcript GetTranscriptData(VideoPublishArgs publishArgs)
        {
            var captionsTrack = GetClosedCaptionsTrack(CaptionsTrackName);

            return new Transcript(
                new[] { captionsTrack });
        }

        public Transcript GetMultipleTranscriptData(VideoPublishArgs publishArgs)
        {
            var captionsTrack = GetClosedCaptionsTracks(publishArgs);

            return new Transcript(
                 captionsTrack);
        }

        private TranscriptTrack GetClosedCaptionsTrack(string trackName)
        {
            // The list is built once so each cue projection below enumerates the same filtered
            // captions.
            var cues = captionsAssetParser.ParseCaptions()
                                          .Select(pc => pc.Caption)
                                          .Where(c => !string.IsNullOrEmpty(c.Text))
                                          .ToList();

            return new TranscriptTrack(
                trackName,
                cues
                    .Select(cue => new TranscriptCue((int)cue.StartTime.TotalMilliseconds, cue.Text)));
        }

        private MultipleTranscriptTrack[] GetClosedCaptionsTracks(VideoPublishArgs publishArgs)
        {
            var captions = captionsAssetParser.ParseCaptions()
                                          .Select(pc => pc.Caption)
                                          .Where(c => !string.IsNullOrEmpty(c.Text))
                                          .ToList();

            IPlayerService service = publishArgs.Service;
            // The single-language track is used only when the publish is per-language, a language
            // is set and the service writes each language to its own folder. Otherwise control
            // falls through to the all-languages branch.
            if (publishArgs is { IsPerLanguageArg: true })
            {
                ILanguage language = publishArgs.CombinedLocalizedPublishLanguage;
                if (language is not null && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                {
                    return [
                     new MultipleTranscriptTrack(language.Name, language.Name, 
                          captions
                                .Select(cue => new TranscriptCue((int)cue.StartTime.TotalMilliseconds, cue.GetTextForLanguage(language)))
                        )];
                }
            }

            // Each language in PublishSettings.Languages yields one track, and an empty list
            // yields an empty array. Cue text is fetched per language only when the cues are
            // enumerated.
            return service.PublishSettings.Languages.Select(lang => new MultipleTranscriptTrack(
                        lang.Name,
                        lang.Name,
                        captions
                            .Select(cue => new TranscriptCue((int)cue.StartTime.TotalMilliseconds, cue.GetTextForLanguage(lang)))
                        )).ToArray();
        }
    }
}
