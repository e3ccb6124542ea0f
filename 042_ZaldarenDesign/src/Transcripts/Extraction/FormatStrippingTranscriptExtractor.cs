/*
 * Wraps another extractor and passes its tracks through with each cue's text rewritten to plain
 * text. Markup is first parsed as HTML and reduced to its inner text, then any HTML entities are
 * decoded. Names, language codes and start times are kept as they are. Decoding after stripping
 * means an encoded "&lt;b&gt;" survives as the literal text "<b>" instead of being parsed as a
 * tag.
 */
using System.Linq;
using Zaldaren.Design.Transcripts.Model;
using Zaldaren.Design.Video.Publish;
using HtmlAgilityPack;
using System.Web;

namespace Zaldaren.Design.Transcripts.Extraction
{
    internal sealed class FormatStrippingTranscriptExtractor : ITranscriptExtractor
    {
        private readonly ITranscriptExtractor subExtractor;

        public FormatStrippingTranscriptExtractor(ITranscriptExtractor subExtractor)
        {
            this.subExtractor = subExtractor;
        }

        public Transcript GetTranscriptData(VideoPublishArgs publishArgs)
        {
            return new Transcript(
                subExtractor.GetTranscriptData(publishArgs).Transcripts.Select(tt => new TranscriptTrack(
                    tt.Name,
                    tt.Cues.Select(tc => new TranscriptCue(tc.Start, HtmlDecode(StripHtmlFormatting(tc.Text)))))));
        }

        public Transcript GetMultipleTranscriptData(VideoPublishArgs publishArgs)
        {
            return new Transcript(
                subExtractor.GetMultipleTranscriptData(publishArgs).Transcripts.OfType<MultipleTranscriptTrack>().Select(tt => new MultipleTranscriptTrack(
                    tt.LangCode,
                    tt.Name,
                    tt.Cues.Select(tc => new TranscriptCue(tc.Start, HtmlDecode(StripHtmlFormatting(tc.Text)))))));
        }


        private static string StripHtmlFormatting(string transcriptText)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(transcriptText);
            return htmlDoc.DocumentNode.InnerText;
        }

        private static string HtmlDecode(string transcriptText)
        {

            return HttpUtility.HtmlDecode(transcriptText);
        }
    }
}
