using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptions.Writers;
using Zaldaren.Configuration;
using Zaldaren.IO;

namespace Zaldaren.ClosedCaptions.Formats
{
    /// <summary>
    /// The formats the editor reads and writes: WebVTT with one text a cue, and the multi-language
    /// WebVTT file whose cues hold one &lt;lang&gt; span a language.
    /// </summary>
    public static class ClosedCaptionsFormats
    {
        public static IClosedCaptionsFormat WebVtt { get; } = new WebVttClosedCaptionsFormat();

        public static IClosedCaptionsFormat MultiLanguage { get; } = new MultiLanguageClosedCaptionsFormat();
    }

    public class WebVttClosedCaptionsFormat : IClosedCaptionsFormat
    {
        public string[] FileExtensions => new[] { "vtt" };

        /// <summary>
        /// Written with its dot, as callers append it to a file name or hand it to Path.ChangeExtension.
        /// </summary>
        public string DefaultFileExtension => ".vtt";

        public virtual IClosedCaptionsFormatParser CreateTimeCodesParser() => new WebVttClosedCaptionsFormatParser();

        public virtual IClosedCaptionsFileWriter CreateFileWriter(IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation)
            => new WebVttClosedCaptionsFileWriter(streamWriterFactory, productInformation);
    }

    public sealed class MultiLanguageClosedCaptionsFormat : WebVttClosedCaptionsFormat
    {
        public override IClosedCaptionsFormatParser CreateTimeCodesParser() => new WebVttClosedCaptionsFormatParser();

        public override IClosedCaptionsFileWriter CreateFileWriter(IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation)
            => new MultiLanguageClosedCaptionsFileWriter(streamWriterFactory, productInformation);
    }
}

namespace Zaldaren.ClosedCaptions.Parsers
{
    using Zaldaren.ClosedCaptions.Formats;

    /// <summary>
    /// A cue that can't be read; the line is the file line (from 1) where the cue goes wrong.
    /// </summary>
    public sealed class ClosedCaptionsParseException : FormatException
    {
        public ClosedCaptionsParseException(int lineNumber, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "Line {0}: {1}", lineNumber, message))
        {
            LineNumber = lineNumber;
        }

        public int LineNumber { get; }
    }

    /// <summary>
    /// Reads a captions file from a path through a format's parser.
    /// </summary>
    public sealed class ClosedCaptionsFileParser : IClosedCaptionsFileParser
    {
        private readonly IStreamReaderFactory streamReaderFactory;
        private readonly IClosedCaptionsFormatParser formatParser;
        private readonly Encoding encoding;

        public ClosedCaptionsFileParser(IStreamReaderFactory streamReaderFactory, IClosedCaptionsFormatParser formatParser, Encoding encoding)
        {
            this.streamReaderFactory = streamReaderFactory;
            this.formatParser = formatParser;
            this.encoding = encoding;
        }

        public ClosedCaptionsFileParseResult ParseClosedCaptionsFile(string closedCaptionsFilePath)
            => formatParser.ParseStream(streamReaderFactory, closedCaptionsFilePath, encoding);
    }

    public sealed partial class ClosedCaptionsFileParseResult
    {
        /// <summary>
        /// Reads a WebVTT file, single- or multi-language (its header tells), as UTF-8.
        /// </summary>
        public static ClosedCaptionsFileParseResult CreateFromFilePath(string closedCaptionsFilePath)
            => new ClosedCaptionsFileParser(new StreamReaderFactory(), ClosedCaptionsFormats.WebVtt.CreateTimeCodesParser(), Encoding.UTF8)
                .ParseClosedCaptionsFile(closedCaptionsFilePath);
    }

    /// <summary>
    /// WebVTT: a "WEBVTT" line, header lines up to the first blank line, then blocks parted by blank
    /// lines. A cue is an optional identifier line, a timing line "start --> end" and its text lines;
    /// NOTE, STYLE and REGION blocks are skipped. A multi-language file says so in its header, and
    /// its cue text is one &lt;lang name&gt;…&lt;/lang&gt; span a language, the first being the cue's text.
    /// </summary>
    public sealed class WebVttClosedCaptionsFormatParser : IClosedCaptionsFormatParser
    {
        internal const string AuthoringToolHeader = "X-AUTHORING-TOOL:";
        internal const string AuthoringToolVersionHeader = "X-AUTHORING-TOOL-VERSION:";
        internal const string LanguageSupportHeader = "X-LANGUAGE-SUPPORT:";
        internal const string SourceCheckSumHeader = "X-SOURCE-CHECKSUM:";
        internal const string Arrow = "-->";

        private static readonly Regex TimeCode = new Regex(@"^(?:(\d+):)?([0-5]\d):([0-5]\d)[\.,](\d{3})$");
        private static readonly Regex LanguageSpan = new Regex(@"<lang\s+([^>\s]+)\s*>(.*?)</lang>", RegexOptions.Singleline);

        public Tuple<TimeSpan, TimeSpan> TryParseTimeCodes(string potentialTimeCodes)
        {
            var arrow = potentialTimeCodes?.IndexOf(Arrow, StringComparison.Ordinal) ?? -1;
            if (arrow < 0)
            {
                return null;
            }

            var start = ParseTimeCode(potentialTimeCodes.Substring(0, arrow).Trim());
            // Cue settings (position, align…) may follow the end time.
            var rest = potentialTimeCodes.Substring(arrow + Arrow.Length).Trim();
            var end = ParseTimeCode(rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault());
            return start.HasValue && end.HasValue ? Tuple.Create(start.Value, end.Value) : null;
        }

        public ClosedCaptionsFileSource ParseFileSourceFromHeader(string[] headerLines)
        {
            var tool = ClosedCaptionsAuthoringTool.Unknown;
            Version version = null;
            var languageSupport = ClosedCaptionsLanguageSupport.Single;
            Dictionary<string, string> checkSums = null;
            foreach (var line in headerLines ?? Array.Empty<string>())
            {
                if (TryValue(line, AuthoringToolHeader, out var value))
                {
                    tool = value == "editor" ? ClosedCaptionsAuthoringTool.ClosedCaptionsEditor : ClosedCaptionsAuthoringTool.Unknown;
                }
                else if (TryValue(line, AuthoringToolVersionHeader, out value))
                {
                    Version.TryParse(value, out version);
                }
                else if (TryValue(line, LanguageSupportHeader, out value))
                {
                    Enum.TryParse(value, true, out languageSupport);
                }
                else if (TryValue(line, SourceCheckSumHeader, out value))
                {
                    var equals = value.IndexOf('=');
                    if (equals > 0)
                    {
                        checkSums ??= new Dictionary<string, string>();
                        checkSums[value.Substring(0, equals)] = value.Substring(equals + 1);
                    }
                }
            }

            return new ClosedCaptionsFileSource(tool, languageSupport, version, checkSums);
        }

        public ClosedCaptionsFileParseResult ParseStream(IStreamReaderFactory streamReaderFactory, string closedCaptionsFilePath, Encoding detectedFileEncoding)
        {
            var lines = new List<string>();
            using (var reader = streamReaderFactory.CreateStreamReader(closedCaptionsFilePath, detectedFileEncoding))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            return Parse(lines);
        }

        internal ClosedCaptionsFileParseResult Parse(IList<string> lines)
        {
            if (lines.Count == 0 || !lines[0].TrimStart('\uFEFF').StartsWith("WEBVTT", StringComparison.Ordinal))
            {
                throw new ClosedCaptionsParseException(1, "The file does not start with WEBVTT.");
            }

            var index = 1;
            var header = new List<string>();
            while (index < lines.Count && lines[index].Trim().Length > 0)
            {
                header.Add(lines[index++]);
            }

            var fileSource = ParseFileSourceFromHeader(header.ToArray());
            var captions = new List<ParsedCaption>();
            while (index < lines.Count)
            {
                if (lines[index].Trim().Length == 0)
                {
                    index++;
                    continue;
                }

                var blockStart = index;
                var block = new List<string>();
                while (index < lines.Count && lines[index].Trim().Length > 0)
                {
                    block.Add(lines[index++]);
                }

                var first = block[0].Trim();
                if (first.StartsWith("NOTE", StringComparison.Ordinal) || first == "STYLE" || first == "REGION")
                {
                    continue;
                }

                // The identifier line is optional; the timing line comes first or second.
                var timingLine = block[0].Contains(Arrow) || block.Count == 1 ? 0 : 1;
                var times = TryParseTimeCodes(block[timingLine]);
                if (times == null)
                {
                    throw new ClosedCaptionsParseException(blockStart + timingLine + 1, "Invalid cue timing: " + block[timingLine]);
                }

                var text = string.Join(Environment.NewLine, block.Skip(timingLine + 1));
                captions.Add(new ParsedCaption(CreateCue(times.Item1, times.Item2, text, fileSource), blockStart + 1));
            }

            return new ClosedCaptionsFileParseResult(fileSource, captions);
        }

        private static CaptionCue CreateCue(TimeSpan start, TimeSpan end, string text, ClosedCaptionsFileSource fileSource)
        {
            if (fileSource.LanguageSupport != ClosedCaptionsLanguageSupport.Multiple)
            {
                return new CaptionCue(start, end, text);
            }

            var localized = new Dictionary<string, string>();
            string first = null;
            foreach (Match span in LanguageSpan.Matches(text))
            {
                var spanText = span.Groups[2].Value.Trim('\r', '\n');
                first ??= spanText;
                localized[span.Groups[1].Value] = spanText;
            }

            return new CaptionCue(start, end, first ?? text, localized);
        }

        private static TimeSpan? ParseTimeCode(string text)
        {
            var match = text == null ? null : TimeCode.Match(text);
            if (match == null || !match.Success)
            {
                return null;
            }

            var hours = match.Groups[1].Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
            return new TimeSpan(0, hours, int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture), int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture));
        }

        private static bool TryValue(string line, string name, out string value)
        {
            value = null;
            if (!line.StartsWith(name, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            value = line.Substring(name.Length).Trim();
            return true;
        }
    }
}

namespace Zaldaren.ClosedCaptions.Writers
{
    using Zaldaren.ClosedCaptions.Parsers;

    /// <summary>
    /// Writes WebVTT: the header (with the authoring tool, its version and the source checksums),
    /// then one cue a caption, "hh:mm:ss.fff --> hh:mm:ss.fff" and its text.
    /// </summary>
    public class WebVttClosedCaptionsFileWriter : IFlatClosedCaptionsFileWriter
    {
        private readonly IStreamWriterFactory streamWriterFactory;
        private readonly IProductInformationBase productInformation;

        public WebVttClosedCaptionsFileWriter(IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation)
        {
            this.streamWriterFactory = streamWriterFactory;
            this.productInformation = productInformation;
        }

        protected virtual ClosedCaptionsLanguageSupport LanguageSupport => ClosedCaptionsLanguageSupport.Single;

        public void SaveToFile(IEnumerable<ICaptionCue> captions, string outputPath, Dictionary<string, string> sourceCheckSums = default)
        {
            using var output = streamWriterFactory.CreateStreamWriter(outputPath);
            WriteHeader(output, sourceCheckSums);
            WriteCues(captions, output);
            output.Flush();
        }

        public void SaveToStream(IEnumerable<ICaptionCue> captions, IStreamWriter output, bool writeHeader)
        {
            if (writeHeader)
            {
                WriteHeader(output, null);
            }

            WriteCues(captions, output);
        }

        protected virtual string CueText(ICaptionCue caption) => caption.Text ?? string.Empty;

        private void WriteHeader(IStreamWriter output, Dictionary<string, string> sourceCheckSums)
        {
            output.WriteLine("WEBVTT");
            output.WriteLine(WebVttClosedCaptionsFormatParser.AuthoringToolHeader + " editor");
            output.WriteLine(WebVttClosedCaptionsFormatParser.AuthoringToolVersionHeader + " " + productInformation.AssemblyVersion);

            // Named plainly, as the enum holds other names for the same values.
            output.WriteLine(WebVttClosedCaptionsFormatParser.LanguageSupportHeader + " " + (LanguageSupport == ClosedCaptionsLanguageSupport.Multiple ? "Multiple" : "Single"));
            foreach (var checkSum in sourceCheckSums ?? new Dictionary<string, string>())
            {
                output.WriteLine(WebVttClosedCaptionsFormatParser.SourceCheckSumHeader + " " + checkSum.Key + "=" + checkSum.Value);
            }
        }

        private void WriteCues(IEnumerable<ICaptionCue> captions, IStreamWriter output)
        {
            foreach (var caption in captions)
            {
                output.WriteLine();
                output.WriteLine(TimeCode(caption.StartTime) + " " + WebVttClosedCaptionsFormatParser.Arrow + " " + TimeCode(caption.EndTime));
                output.WriteLine(CueText(caption));
            }
        }

        private static string TimeCode(TimeSpan time)
            => string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}.{3:000}", (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds);
    }

    /// <summary>
    /// The multi-language file: WebVTT whose cue text holds one &lt;lang name&gt; span a language.
    /// </summary>
    public sealed class MultiLanguageClosedCaptionsFileWriter : WebVttClosedCaptionsFileWriter
    {
        public MultiLanguageClosedCaptionsFileWriter(IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation)
            : base(streamWriterFactory, productInformation)
        {
        }

        protected override ClosedCaptionsLanguageSupport LanguageSupport => ClosedCaptionsLanguageSupport.Multiple;

        protected override string CueText(ICaptionCue caption)
            => string.Join(Environment.NewLine, caption.LocalizedText.OrderBy(entry => entry.Key, StringComparer.Ordinal)
                .Select(entry => "<lang " + entry.Key + ">" + entry.Value + "</lang>"));
    }
}
