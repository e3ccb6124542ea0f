using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptionsEditor;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Tests.ClosedCaptions
{
    public sealed class CaptionFormatsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cc-formats-" + Guid.NewGuid().ToString("N"));

        public CaptionFormatsTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private sealed class Product : IProductInformationBase
        {
            public Version AssemblyVersion => new Version(3, 1, 4, 1);
            public int BuildConfigurationMajorVersion => 3;
            public string ChannelVersionedPathSegment => "3";
            public string InformationalVersion => "3.1.4.1";
            public string ProductEnumAsString => "Editor";
            public string ProductName => "Editor";
            public string VersionedPathSegment => "3";
        }

        private sealed class NoAnalytics : ILegacyAnalytics
        {
            public void Track(string eventName, IDictionary<string, object> eventData = null) { }
            public object BeginTrack(string eventName, IDictionary<string, object> eventData = null) => null;
            public void EndTrack(object state, IDictionary<string, object> eventData = null) { }
        }

        // The editor saves through CaptionFileCreator with the format its Module registers.
        private string Save(IClosedCaptionsFormat format, IList<ICaptionCue> cues, Dictionary<string, string> checkSums = null)
        {
            var path = Path.Combine(folder, "captions" + format.DefaultFileExtension);
            new CaptionFileCreator(format, new StreamWriterFactory(), new Product(), new NoAnalytics())
                .SaveCaptionsToFile(MediaType.Video, TimeSpan.FromMinutes(2), cues, checkSums, path);
            return path;
        }

        [Fact]
        public void WebVttCaptionsWrittenAndReadAgainAreEqual()
        {
            var cues = new List<ICaptionCue>
            {
                new CaptionCue(TimeSpan.FromMilliseconds(1500), TimeSpan.FromSeconds(4), "Hello <b>there</b>"),
                new CaptionCue(new TimeSpan(0, 1, 1, 2, 50), new TimeSpan(0, 1, 1, 5, 0), "Two" + Environment.NewLine + "lines"),
            };
            var path = Save(ClosedCaptionsFormats.WebVtt, cues, new Dictionary<string, string> { ["media.mp4"] = "abc" });

            var result = ClosedCaptionsFileParseResult.CreateFromFilePath(path);

            Assert.Equal(cues.Select(c => (c.StartTime, c.EndTime, c.Text)), result.ParsedCaptions.Select(p => (p.Caption.StartTime, p.Caption.EndTime, p.Caption.Text)));
            Assert.Equal(ClosedCaptionsAuthoringTool.ClosedCaptionsEditor, result.FileSource.AuthoringTool);
            Assert.Equal(new Version(3, 1, 4, 1), result.FileSource.AuthoringToolVersion);
            Assert.Equal(ClosedCaptionsLanguageSupport.Single, result.FileSource.LanguageSupport);
            Assert.Equal("abc", result.FileSource.SourceCheckSums["media.mp4"]);
        }

        [Fact]
        public void MalformedCueIsReportedWithItsLine()
        {
            var path = Path.Combine(folder, "bad.vtt");
            File.WriteAllText(path, "WEBVTT\n\n1\n00:00:01.000 --> 00:00:02.000\nfine\n\n2\n00:00:03.000 -> 00:00:04.000\nbroken\n");
            var parser = new ClosedCaptionsFileParser(new StreamReaderFactory(), ClosedCaptionsFormats.WebVtt.CreateTimeCodesParser(), System.Text.Encoding.UTF8);

            var error = Assert.Throws<ClosedCaptionsParseException>(() => parser.ParseClosedCaptionsFile(path));

            Assert.Equal(8, error.LineNumber);
        }

        [Fact]
        public void MultiLanguageCaptionsWrittenAndReadKeepEachLanguage()
        {
            var cue = new CaptionCue(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2), "Hello",
                new Dictionary<string, string> { ["en-US"] = "Hello", ["fr-FR"] = "Bonjour" });
            var path = Save(ClosedCaptionsFormats.MultiLanguage, new List<ICaptionCue> { cue });

            var result = ClosedCaptionsFileParseResult.CreateFromFilePath(path);

            Assert.Equal(ClosedCaptionsLanguageSupport.Multiple, result.FileSource.LanguageSupport);
            var read = Assert.Single(result.ParsedCaptions).Caption;
            Assert.Equal(TimeSpan.FromSeconds(1), read.StartTime);
            Assert.Equal("Hello", read.LocalizedText["en-US"]);
            Assert.Equal("Bonjour", read.LocalizedText["fr-FR"]);
        }
    }
}
