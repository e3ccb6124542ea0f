/*
 * Rewrites an HLS master playlist in place so each variant's BANDWIDTH and AVERAGE-BANDWIDTH also
 * include the bit rate measured from that variant's segment files. Lines are grouped by
 * GetStreamMetadataMappings into a URI plus its preceding tags. AdjustStreamMetadata reads the
 * playlist each URI names, sums EXTINF durations and segment file sizes, and passes the rates to
 * ConvertBandwidthForVariantStreamSpecifier. The groups are then flattened back to text. Every
 * path, segment URIs included, is resolved against the HLS root folder.
 */
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Video.Publish.Hls;

internal sealed class HlsStreamAdjuster
{
    /// <summary>
    /// Tags in this list are held back and attached to the next URI line; every other tag, comment
    /// or blank line passes through as its own group.
    /// </summary>
    private static readonly string[] StreamMetadataSymbols =
    [
        VariantStreamSpecifierTag,
        MediaSegmentDurationSpecifierTag
    ];

    private const string VariantStreamSpecifierTag = "EXT-X-STREAM-INF";
    private const string MediaSegmentDurationSpecifierTag = "EXTINF";
    private const string PeakBandwidthAttribute = "BANDWIDTH";
    private const string AverageBandwidthAttribute = "AVERAGE-BANDWIDTH";

    public void AdjustStream(string hlsRootFolder, string mainPlaylistFilename)
    {
        string mainPlaylistPath = Path.Combine(hlsRootFolder, mainPlaylistFilename);

        IEnumerable<M3U8LineData> mainPlaylistLines =
            File.ReadAllLines(mainPlaylistPath).Select(l => new M3U8LineData(l));

        IEnumerable<StreamMetadataMapping> mainPlaylistStreamMetadataMappings =
            GetStreamMetadataMappings(mainPlaylistLines);

        IEnumerable<StreamMetadataMapping> adjustedMainPlaylistStreamMetadataMappings = mainPlaylistStreamMetadataMappings
            .Select(smm => AdjustStreamMetadata(hlsRootFolder, smm));

        // Flattens each group back to lines, metadata first and URI last, and a group with neither
        // produces nothing. The master lines are already in an array, and the whole lazy pipeline,
        // variant measurement included, runs while WriteAllLines enumerates it.
        IEnumerable<string> adjustedMainPlaylist = adjustedMainPlaylistStreamMetadataMappings
            .SelectMany(m =>
            {
                if (m.Metadata is null && m.UriLine is null)
                {
                    return Enumerable.Empty<M3U8LineData>();
                }

                if (m.Metadata is null)
                {
                    return [m.UriLine!];
                }

                return m.UriLine is not null ? m.Metadata.Append(m.UriLine) : m.Metadata;
            })
            .Select(ld => ld.Line);

        File.WriteAllLines(mainPlaylistPath, adjustedMainPlaylist, System.Text.Encoding.UTF8);
    }

    private StreamMetadataMapping AdjustStreamMetadata(string hlsRoot, StreamMetadataMapping streamMetadataMapping)
    {
        // Only groups ending in a URI have a playlist to measure; standalone comment, blank and
        // tag groups come back unchanged.
        string streamPlaylistPath = streamMetadataMapping?.UriLine?.Uri;

        if (streamPlaylistPath is null)
        {
            return streamMetadataMapping;
        }

        IEnumerable<M3U8LineData> streamPlaylistLines =
            File.ReadAllLines(Path.Combine(hlsRoot, streamPlaylistPath)).Select(l => new M3U8LineData(l));

        IEnumerable<StreamMetadataMapping> mediaByteSizeMetadataMappings =
            GetStreamMetadataMappings(streamPlaylistLines)
                .Where(smm => smm.UriLine != null);

        float totalDuration = 0;
        long totalBytes = 0;
        float maxBytesPerSecond = 0;

        foreach (var streamMetadataMapping1 in mediaByteSizeMetadataMappings)
        {
            // First throws if a segment has no EXTINF line. The value keeps any title after the
            // comma, e.g. "#EXTINF:9.5,intro" gives "9.5,intro", which is trimmed to "9.5" below.
            var durationString = streamMetadataMapping1.Metadata
                .First(sm => sm.TagKey == MediaSegmentDurationSpecifierTag).TagValue.AsSpan();

            var indexOfComma = durationString.IndexOf(',');
            if (indexOfComma >= 0)
            {
                durationString = durationString[..indexOfComma];
            }

            float duration = float.Parse(durationString.ToString(), CultureInfo.InvariantCulture);

            FileInfo file = new(Path.Combine(hlsRoot, streamMetadataMapping1.UriLine.Uri));
            long bytes = file.Length;

            float bytesPerSecond = bytes / duration;
            totalDuration += duration;
            totalBytes += bytes;
            maxBytesPerSecond = Math.Max(maxBytesPerSecond, bytesPerSecond);
        }

        // Example: a 10-second segment of 1,250,000 bytes runs at 125,000 bytes per second, so a
        // 1,000,000 bit/s peak. The average divides all bits by the summed duration rather than
        // averaging per-segment rates.
        float maxBandwidth = maxBytesPerSecond * 8;
        float averageBandwidth = (totalBytes * 8) / totalDuration;

        IEnumerable<M3U8LineData> mappedMetadata = streamMetadataMapping.Metadata
            .Select(m => ConvertBandwidthForVariantStreamSpecifier(m, (int)maxBandwidth, (int)averageBandwidth));

        StreamMetadataMapping StreamMetadataMapping = new()
        {
            UriLine = streamMetadataMapping.UriLine,
            Metadata = mappedMetadata
        };

        return StreamMetadataMapping;
    }

    /// <summary>
    /// Only EXT-X-STREAM-INF lines change. Both results are based on the existing BANDWIDTH, and
    /// any earlier AVERAGE-BANDWIDTH is replaced: BANDWIDTH=200000 with a peak of 1,000,000 and an
    /// average of 800,000 becomes BANDWIDTH=1200000 and AVERAGE-BANDWIDTH=1000000. The lookup
    /// throws when BANDWIDTH is absent.
    /// </summary>
    private M3U8LineData ConvertBandwidthForVariantStreamSpecifier(M3U8LineData lineData, int maxBandwidth,
        int averageBandwidth)
    {
        if (lineData.TagKey != VariantStreamSpecifierTag)
        {
            return lineData;
        }

        var lineComponents = ParseAttributeList(lineData.TagValue);

        int bandWidth = int.Parse(lineComponents[PeakBandwidthAttribute], CultureInfo.InvariantCulture);
        lineComponents[PeakBandwidthAttribute] = (bandWidth + maxBandwidth).ToString();
        lineComponents[AverageBandwidthAttribute] = (bandWidth + averageBandwidth).ToString();

        string leftHandSide = string.Join(
            ",",
            lineComponents.Select(kvp => kvp.Key + "=" + kvp.Value));

        return new M3U8LineData($"#EXT-X-STREAM-INF:{leftHandSide}");
    }

    /// <summary>
    /// Splits on commas outside quotes, then splits each pair at '=' into a name and a value; a
    /// repeated attribute name makes ToDictionary throw.
    /// </summary>
    private IDictionary<string, string> ParseAttributeList(string attributeListString)
    {
        var pairs = SplitOnUnquotedStrings(attributeListString, ',');
        return pairs.Select(kvp => kvp.Split('=')).ToDictionary(p => p[0], p => p[1]);
    }

    /// <summary>
    /// Splits on every separator, then rejoins chunks that lie inside quotes:
    /// CODECS="avc1.4d401f,mp4a.40.2" splits into CODECS="avc1.4d401f and mp4a.40.2". These are
    /// buffered and yielded joined once a chunk ends with a quote. A chunk that both contains a
    /// quote and ends with one is yielded alone.
    /// </summary>
    private IEnumerable<string> SplitOnUnquotedStrings(string str, char splitChar)
    {
        var splitOnChar = str.Split(splitChar);

        bool inQuote = false;
        List<string> quoteChunks = [];
        foreach (var chunk in splitOnChar)
        {
            if (!inQuote)
            {
                if (!chunk.Contains('"'))
                {
                    yield return chunk;
                }
                else if (chunk[^1] == '"')
                {
                    yield return chunk;
                }
                else
                {
                    inQuote = true;
                    quoteChunks.Add(chunk);
                }
            }
            else
            {
                quoteChunks.Add(chunk);

                if (chunk[^1] == '"')
                {
                    inQuote = false;
                    yield return string.Join(splitChar, quoteChunks);
                    quoteChunks = [];
                }
            }
        }
    }

    /// <summary>
    /// Groups lines in order: stream-info and EXTINF tags accumulate until the next URI line, which
    /// is yielded together with them; null lines are skipped.
    /// </summary>
    private IEnumerable<StreamMetadataMapping> GetStreamMetadataMappings(
        IEnumerable<M3U8LineData> lines)
    {
        List<M3U8LineData> streamMetadata = [];

        foreach (var line in lines)
        {
            if (line is null)
            {
                continue;
            }

            if (line.IsBlank || line.IsComment)
            {
                yield return new StreamMetadataMapping { Metadata = [line] };
                continue;
            }

            if (line.IsUri)
            {
                List<M3U8LineData> metadataLines = streamMetadata;
                streamMetadata = [];
                yield return new StreamMetadataMapping { UriLine = line, Metadata = metadataLines };
                continue;
            }

            if (!line.IsTag)
            {
                throw new Exception("Invalid M3u8 line: " + line.Line);
            }

            string tagKey = line.TagKey;

            if (StreamMetadataSymbols.Contains(tagKey))
            {
                streamMetadata.Add(line);
            }
            else
            {
                // These tags are yielded at once, so they come out ahead of any stream-info or
                // EXTINF lines still waiting for their URI.
                yield return new StreamMetadataMapping { Metadata = [line] };
            }
        }
    }

    /// <summary>
    /// A URI line together with the tags that describe it; UriLine is null for a group holding a
    /// single pass-through line.
    /// </summary>
    private sealed class StreamMetadataMapping
    {
        public M3U8LineData UriLine { get; set; }
        public IEnumerable<M3U8LineData> Metadata { get; set; }
    }

    private sealed class M3U8LineData(string line)
    {
        private const string CommentOrTagPrefix = "#";
        private const string TagPrefix = "#EXT";
        /// <summary>
        /// This runs only through TagKey and TagValue, which first require the "#EXT" prefix, so
        /// dropping the first character leaves the tag name first.
        /// </summary>
        private readonly Lazy<(string, string)> tagChunksLazy = new(() =>
        {
            // e.g.:
            // #abc:def:ghi = (abc, def) 
            // #abc:def = (abc, def)
            // #abc = (abc, "")

            var noHashTagSpan = line.AsSpan(1);
            int firstColonPos = noHashTagSpan.IndexOf(':');

            if (firstColonPos < 0)
            {
                return (noHashTagSpan.ToString(), string.Empty);
            }

            string key = noHashTagSpan[..firstColonPos].ToString();
            var keyRemainder = noHashTagSpan[(firstColonPos + 1)..];
            int secondColonPos = keyRemainder.IndexOf(':');

            return (key,
                (secondColonPos < 0 ? keyRemainder : keyRemainder[..secondColonPos]).ToString());
        });

        public string Line => line;

        /// <summary>
        /// A line that starts with "#" is a comment unless it starts with "#EXT", so "#EXTM3U"
        /// counts as a tag. Any other non-blank line is treated as a URI.
        /// </summary>
        public bool IsComment =>
            line.StartsWith(CommentOrTagPrefix, StringComparison.Ordinal) && !line.StartsWith(TagPrefix, StringComparison.Ordinal);

        public bool IsTag => line.StartsWith(TagPrefix, StringComparison.Ordinal);

        public string TagKey => IsTag ? tagChunksLazy.Value.Item1 : string.Empty;

        public string TagValue => IsTag ? tagChunksLazy.Value.Item2 : string.Empty;

        public bool IsBlank => string.IsNullOrWhiteSpace(line);

        public bool IsUri => !IsBlank && !IsComment && !IsTag;

        public string Uri => IsUri ? line : string.Empty;
    }
}
