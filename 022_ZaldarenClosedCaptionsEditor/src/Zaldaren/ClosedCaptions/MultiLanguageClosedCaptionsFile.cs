using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.ClosedCaptions.Writers;
using Zaldaren.IO;
using Zaldaren.Translation;

namespace Zaldaren.ClosedCaptions.Parsers
{
    /// <summary>
    /// A captions file read as multi-language: each cue holds its text a language. The cues of a
    /// single-language file belong to the primary language.
    /// </summary>
    public sealed class MultiLanguageClosedCaptionsFile
    {
        private readonly ILanguage primaryLanguage;

        public MultiLanguageClosedCaptionsFile(string closedCaptionsFilePath, ILanguage primaryLanguage)
        {
            this.primaryLanguage = primaryLanguage;
            var parseResult = ClosedCaptionsFileParseResult.CreateFromFilePath(closedCaptionsFilePath);
            FileSource = parseResult.FileSource;
            CaptionCues = parseResult.ParsedCaptions.Select(parsed => AsMultiLanguage(parsed.Caption)).ToList();
        }

        public ClosedCaptionsFileSource FileSource { get; }

        public ClosedCaptionsAuthoringTool AuthoringTool => FileSource.AuthoringTool;

        public Version AuthoringToolVersion => FileSource.AuthoringToolVersion;

        public IReadOnlyList<ICaptionCue> CaptionCues { get; }

        /// <summary>
        /// The cues that have text in the language, each with that text as its own.
        /// </summary>
        public IEnumerable<ICaptionCue> CaptionCuesForLanguage(ILanguage language) =>
            CaptionCues.Where(cue => cue.LocalizedText.ContainsKey(language.Name))
                .Select(cue => new CaptionCue(cue.StartTime, cue.EndTime, cue.LocalizedText[language.Name]));

        /// <summary>
        /// The language's captions as a WebVTT file of their own; null where no cue has text in it.
        /// </summary>
        public string ReadFileForLanguage(ILanguage language)
        {
            var cues = CaptionCuesForLanguage(language).ToList();
            if (cues.Count == 0)
            {
                return null;
            }

            var streamWriterFactory = new StreamWriterFactory();
            using var stream = new MemoryStream();
            using (var output = streamWriterFactory.CreateStreamWriter(stream))
            {
                output.WriteLine("WEBVTT");
                new WebVttClosedCaptionsFileWriter(streamWriterFactory, null).SaveToStream(cues, output, false);
                output.Flush();
            }
            return Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
        }

        private ICaptionCue AsMultiLanguage(ICaptionCue cue) =>
            cue.LocalizedText.Count > 0
                ? cue
                : new CaptionCue(cue.StartTime, cue.EndTime, cue.Text, new Dictionary<string, string> { [primaryLanguage.Name] = cue.Text ?? string.Empty });
    }
}
