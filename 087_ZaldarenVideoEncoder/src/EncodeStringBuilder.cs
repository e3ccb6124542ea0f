/*
 * Builds the argument string for one ffmpeg command line from optional settings: a property left
 * null, empty or false adds nothing, and ToString writes the set ones in a fixed order with the
 * output path last. CreateForVideo fills these settings from an EncodeVideoOptions, choosing
 * container defaults, frame rate and keyframe spacing, audio bitrate, channels and sampling rate,
 * and a constant rate factor. It then calls OverrideColorVideoUsabilityInfoIfNecessary to fill
 * unknown colour tags from known ones. CreateForConcatenation sets up joining several inputs into
 * one output with the audio copied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using Zaldaren.Video.Encoder.Internal;

namespace Zaldaren.Video.Encoder;

public sealed class EncodeStringBuilder
{
    public const int FFmpegDefaultVolumeLevel = 256;

    public const string PresetNameMedium = "medium";
    public const string PresetNameVeryFast = "veryfast";
    public const string AlphaVp9Encoder = "libvpx-vp9";

    /// <summary>
    /// Lower CRF means higher quality in both x264 and libvpx; the Maximum values are the base that
    /// custom quality is subtracted from in CreateForVideo.
    /// </summary>
    public const byte HighQualityH264ConstantRateFactor = 18;
    public const byte MaximumH264ConstantRateFactor = 27;
    public const byte HighQualityVp9ConstantRateFactor = 23;
    public const byte MaximumVp9ConstantRateFactor = 33;

    /// <summary>
    /// Not written to the command when Concatenate is set; FileList is used instead.
    /// </summary>
    public string InputFile { get; set; }
    public string OutputFile { get; set; }
    public string? Preset { get; set; }
    public string? PixelFormat { get; set; }
    public Size? EncodeSize { get; set; }
    public ushort? AudioSamplingRateInHz { get; set; }
    public ushort? AudioBitrate { get; set; }
    public byte? NumberOfAudioChannels { get; set; }
    public string? AudioCodec { get; set; }
    public TimeSpan? StartTime { get; set; }
    public byte? ConstantRateFactor { get; set; }
    public int? GopSize { get; set; }
    public byte? FrameRate { get; set; }
    public string? Verbosity { get; set; }
    public string? ForceOutputFormat { get; set; }
    public TimeSpan? Duration { get; set; }
    public int? ConstantVideoBitRate { get; set; }
    public string? SourceVideoCodec { get; set; }
    public string? VideoCodec { get; set; }
    /// <summary>
    /// Only takes effect when ConstantRateFactor is null.
    /// </summary>
    public bool? SameQuantizers { get; set; }
    public int? Frames { get; set; }
    public bool MovFastStart { get; set; }
    public string? OverrideColorPrimaries { get; set; }
    public string? OverrideColorSpace { get; set; }
    public string? OverrideColorTransfer { get; set; }

    public bool RowMultithreaded { get; set; }
    public double? Volume { get; set; }

    public OverlayFilterChainItem? OverlayFilter { get; set; }
    public EqualizerFilterChainItem? EqualizerFilter { get; set; }
    public CropFilterChainItem? CropFilter { get; set; }
    public bool Concatenate { get; set; }
    public List<string>? FileList { get; set; }

    public override string ToString()
    {
        var sb = new StringBuilder();

        // Written before -i, so ffmpeg applies it to decoding the input rather than to the output
        // encoder.
        if (!string.IsNullOrEmpty(SourceVideoCodec))
        {
            sb.AppendFormat("-codec:v {0} ", SourceVideoCodec);
        }

        // -y lets ffmpeg overwrite an existing output without prompting.
        if (!Concatenate)
        {
            sb.AppendFormat("-y -i \"{0}\"", InputFile);
        }
        else if (FileList is not null && FileList.Count > 1)
        {
            // Uses ffmpeg's concat protocol with paths joined by a bar, e.g. a.mp3 and b.mp3 give
            // -i "concat:a.mp3|b.mp3"; fewer than two files falls through to the exception.
            sb.Append("-y -i \"concat:" + string.Join("|", FileList.ToArray()) + "\"");
        }
        else
        {
            throw new ArgumentNullException(
                "When Concatenate is specified, FileList must be populated with more than one filepath.");
        }

        if (!string.IsNullOrEmpty(PixelFormat))
        {
            sb.AppendFormat(" -pix_fmt {0}", PixelFormat);
        }

        var videoFilters = new List<string>();

        if (EncodeSize is not null)
        {
            // Each side is rounded up to an even number, so 641x361 becomes scale=642x362, and
            // setdar sets the display aspect to the same ratio.
            var roundedSize = EncodeHelper.RoundDimensionsForEncoding(EncodeSize.Value);
            videoFilters.Add($"scale={roundedSize.Width}x{roundedSize.Height}");
            videoFilters.Add($"setdar={roundedSize.Width}/{roundedSize.Height}");
        }

        // Only the set tags go into setparams, joined by colons, e.g. space and transfer alone
        // give setparams=colorspace=bt709:color_trc=bt709.
        if (OverrideColorSpace is not null || OverrideColorPrimaries is not null || OverrideColorTransfer is not null)
        {
            var colorSettings = new List<string>();
            if (OverrideColorSpace is not null)
            {
                colorSettings.Add("colorspace=" + OverrideColorSpace);
            }

            if (OverrideColorPrimaries is not null)
            {
                colorSettings.Add("color_primaries=" + OverrideColorPrimaries);
            }

            if (OverrideColorTransfer is not null)
            {
                colorSettings.Add("color_trc=" + OverrideColorTransfer);
            }

            videoFilters.Add("setparams=" + string.Join(":", colorSettings));
        }

        // Scaling and colour filters share one -vf option, joined by commas with scaling first.
        if (videoFilters.Any())
        {
            sb.Append($" -vf {string.Join(",", videoFilters)}");
        }

        // Only the Hours, Minutes, Seconds and Milliseconds parts are written, e.g. 1:02:03.4
        // gives 01:02:03.400; a Days part is not included.
        if (StartTime is not null)
        {
            var timeSpan = (TimeSpan)StartTime;
            sb.Append(" -ss ");
            sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}.{3:D3}"
                , timeSpan.Hours
                , timeSpan.Minutes
                , timeSpan.Seconds
                , timeSpan.Milliseconds);
        }

        // Same time format as StartTime, passed as the length to encode.
        if (Duration is not null)
        {
            var timeSpan = (TimeSpan)Duration;
            sb.Append(" -t ");
            sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}.{3:D3}"
                , timeSpan.Hours
                , timeSpan.Minutes
                , timeSpan.Seconds
                , timeSpan.Milliseconds);
        }

        if (Frames is not null)
        {
            sb.AppendFormat(" -vframes {0}", Frames);
        }

        // A 32-bit OS gets the -vol option with the raw value; a 64-bit OS gets the volume audio
        // filter, where 0.5 halves the level. Invariant culture keeps the decimal point a dot.
        if (Volume is not null)
        {
            if (!Environment.Is64BitOperatingSystem)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " -vol {0}", Volume);
            }
            else
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " -af \"volume={0}\"", Volume);
            }
        }


        // Overlay, equalizer and crop items go into one chain in that order, each possibly null,
        // and the builder's text is appended as it stands.
        var filterChain = new FilterChainBuilder();
        filterChain.Append(OverlayFilter);
        filterChain.Append(EqualizerFilter);
        filterChain.Append(CropFilter);
        sb.Append(filterChain);

        if (AudioSamplingRateInHz is not null)
        {
            sb.AppendFormat(" -ar {0}", AudioSamplingRateInHz);
        }

        if (AudioBitrate is not null)
        {
            // Bitrate is in kilobits, so 128 gives -ab 128k.
            sb.AppendFormat(" -ab {0}k", AudioBitrate);
        }

        if (NumberOfAudioChannels is not null)
        {
            sb.AppendFormat(" -ac {0}", NumberOfAudioChannels);
        }

        if (!string.IsNullOrEmpty(AudioCodec))
        {
            sb.AppendFormat(" -codec:a {0}", AudioCodec);
        }

        // -sameq is only considered when no CRF is set.
        if (ConstantRateFactor is not null)
        {
            sb.AppendFormat(" -crf {0}", ConstantRateFactor);
        }
        else
        {
            if (SameQuantizers is not null && SameQuantizers == true)
            {
                sb.Append(" -sameq");
            }
        }

        if (ConstantVideoBitRate is not null)
        {
            // CreateForVideo sets this to 0 alongside a CRF for VP9, which is libvpx's
            // constant-quality mode.
            sb.AppendFormat(" -b:v {0}k", ConstantVideoBitRate);
        }

        if (!string.IsNullOrEmpty(VideoCodec))
        {
            // Written after -i, so this is the output encoder, unlike SourceVideoCodec.
            sb.AppendFormat(" -codec:v {0}", VideoCodec);
        }

        if (GopSize is not null)
        {
            sb.AppendFormat(" -g {0}", (int)GopSize);
        }

        if (FrameRate is not null)
        {
            sb.AppendFormat(" -r {0}", FrameRate);
        }

        if (MovFastStart)
        {
            sb.Append(" -movflags +faststart");
        }

        if (!string.IsNullOrEmpty(Preset))
        {
            sb.AppendFormat(" -preset {0}", Preset);
        }

        if (RowMultithreaded)
        {
            sb.Append(" -row-mt 1");
        }

        if (!string.IsNullOrEmpty(Verbosity))
        {
            sb.AppendFormat(" -v {0}", Verbosity);
        }

        if (!string.IsNullOrEmpty(ForceOutputFormat))
        {
            sb.AppendFormat(" -f {0}", ForceOutputFormat);
        }

        // Concatenated output keeps the joined audio stream as it is.
        if (Concatenate)
        {
            sb.AppendFormat(" -acodec copy");
        }

        // The output path always comes last and is quoted.
        if (!string.IsNullOrEmpty(OutputFile))
        {
            sb.AppendFormat(" \"{0}\"", OutputFile);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Both paths are required even for concatenation, where the first list entry becomes InputFile
    /// but is never written out.
    /// </summary>
    public EncodeStringBuilder(string inputFile, string outputFile)
    {
        if (string.IsNullOrEmpty(inputFile))
        {
            throw new ArgumentNullException(nameof(inputFile));
        }

        if (string.IsNullOrEmpty(outputFile))
        {
            throw new ArgumentNullException(nameof(outputFile));
        }

        InputFile = inputFile;
        OutputFile = outputFile;
    }

    public static EncodeStringBuilder CreateForConcatenation(List<string> inputFiles, string outputFile)
    {
        // Fewer than two inputs is rejected here, before ToString would reject the same case.
        if (inputFiles is null || inputFiles.Count < 2)
        {
            throw new ArgumentException(nameof(inputFiles));
        }

        return new EncodeStringBuilder(inputFiles[0], outputFile)
        {
            Concatenate = true,
            FileList = inputFiles
        };
    }

    public static EncodeStringBuilder CreateForVideo(string inputFile, string outputFile,
        EncodeVideoOptions options)
    {
        var encodeStringBuilder = new EncodeStringBuilder(inputFile, outputFile);

        // Only MP4 and WebM are supported; MP4 gets fast start, yuv420p and the medium preset,
        // WebM gets row multithreading and the VP9 encoder.
        switch (options.TargetFormat)
        {
            case ExportVideoFormat.H264MP4:
                encodeStringBuilder.MovFastStart = true;
                encodeStringBuilder.PixelFormat = "yuv420p";
                encodeStringBuilder.Preset = PresetNameMedium;
                break;
            case ExportVideoFormat.VP9WEBM:
                encodeStringBuilder.RowMultithreaded = true;
                encodeStringBuilder.VideoCodec = AlphaVp9Encoder;
                break;
            default:
                throw new NotSupportedException();
        }

        // A VP9 source is decoded with the same libvpx codec, placed before -i by ToString.
        if (options.SourceVideoEncoder?.Vp9 == true)
        {
            encodeStringBuilder.SourceVideoCodec = AlphaVp9Encoder;
        }

        // MaxFrameRate replaces the source rate when it is lower or the source rate is 0; e.g.
        // source 59.94 with max 30 gives -r 30, and a 2 s KeyFrameInterval then gives GopSize 60.
        // Without a cap, 2 s at 29.97 rounds 59.94 to 60. Nothing here runs when SourceFrameRate
        // is null.
        if (options.SourceFrameRate is not null)
        {
            float sourceFrameRate = options.SourceFrameRate.Value;

            if (options.MaxFrameRate is not null && (sourceFrameRate == 0 || options.MaxFrameRate < sourceFrameRate))
            {
                sourceFrameRate = options.MaxFrameRate.Value;
                encodeStringBuilder.FrameRate = options.MaxFrameRate.Value;
            }

            if (options.KeyFrameInterval is not null)
            {
                encodeStringBuilder.GopSize = (int)Math.Round(options.KeyFrameInterval.Value.TotalSeconds * sourceFrameRate);
            }
        }

        // Standard fixes audio at 128 kbps; Custom takes AudioBitRate, which may be null;
        // Unspecified leaves the bitrate unset.
        switch (options.AudioQualityType)
        {
            case EncodeQualityType.Standard:
                encodeStringBuilder.AudioBitrate = 128;
                break;
            case EncodeQualityType.Custom:
                encodeStringBuilder.AudioBitrate = options.AudioBitRate;
                break;
        }

        // Any specified audio quality forces mono; MP4 gets 44100 Hz for Standard or a 160 kbps
        // custom bitrate and 22050 Hz otherwise, while WebM gets no sampling rate.
        if (options.AudioQualityType != EncodeQualityType.Unspecified)
        {
            encodeStringBuilder.NumberOfAudioChannels = 1;
            if (options.TargetFormat == ExportVideoFormat.H264MP4)
            {
                encodeStringBuilder.AudioSamplingRateInHz
                    = options.AudioQualityType == EncodeQualityType.Standard ||
                      encodeStringBuilder.AudioBitrate == 160
                        ? (ushort)44100
                        : (ushort)22050;
            }
        }

        // Standard uses the high-quality CRF constants; Custom subtracts from the maximum, e.g.
        // H.264 quality 9 gives 27-9=18 and VP9 quality 5 gives 33-10=23. Unspecified sets no CRF.
        switch (options.VideoQualityType)
        {

            case EncodeQualityType.Standard:
                switch (options.TargetFormat)
                {
                    case ExportVideoFormat.H264MP4:
                        encodeStringBuilder.ConstantRateFactor = HighQualityH264ConstantRateFactor;
                        break;
                    case ExportVideoFormat.VP9WEBM:
                        encodeStringBuilder.ConstantRateFactor = HighQualityVp9ConstantRateFactor;
                        encodeStringBuilder.ConstantVideoBitRate = 0;
                        break;
                }

                break;
            case EncodeQualityType.Custom:
                switch (options.TargetFormat)
                {
                    case ExportVideoFormat.H264MP4:
                        encodeStringBuilder.ConstantRateFactor =
                            (byte)(MaximumH264ConstantRateFactor - options.VideoQuality);
                        break;
                    case ExportVideoFormat.VP9WEBM:
                        encodeStringBuilder.ConstantRateFactor =
                            (byte)(MaximumVp9ConstantRateFactor - options.VideoQuality * 2);
                        encodeStringBuilder.ConstantVideoBitRate = 0;
                        break;
                }

                break;
        }

        // Colour overrides run last and only touch the three Override properties.
        OverrideColorVideoUsabilityInfoIfNecessary(options, encodeStringBuilder);
        return encodeStringBuilder;
    }

    /// <summary>
    /// Outside the reserved case, which resets all three tags to unknown, it fills only the tags
    /// that are unknown and never replaces a known one. A null source tag counts as unknown.
    /// </summary>
    public static void OverrideColorVideoUsabilityInfoIfNecessary(EncodeVideoOptions options,
        EncodeStringBuilder encodeStringBuilder)
    {
        string sourceVideoColorSpace = options.SourceColorSpace ?? "unknown";
        string sourceVideoColorPrimaries = options.SourceColorPrimaries ?? "unknown";
        string sourceVideoColorTransfer = options.SourceColorTransfer ?? "unknown";

        // A reserved colour space, or reserved primaries together with reserved transfer, makes
        // all three tags unknown; e.g. space bt709 with primaries and transfer both reserved gives
        // all unknown.
        if (sourceVideoColorSpace.Equals("reserved", StringComparison.OrdinalIgnoreCase) ||
            (sourceVideoColorPrimaries.Equals("reserved", StringComparison.OrdinalIgnoreCase) &&
             sourceVideoColorTransfer.Equals("reserved", StringComparison.OrdinalIgnoreCase)))
        {
            encodeStringBuilder.OverrideColorSpace = "unknown";
            encodeStringBuilder.OverrideColorPrimaries = "unknown";
            encodeStringBuilder.OverrideColorTransfer = "unknown";
            return;
        }

        bool isColorSpaceUnknown = sourceVideoColorSpace.Equals("unknown", StringComparison.OrdinalIgnoreCase);
        bool isColorPrimariesUnknown =
            sourceVideoColorPrimaries.Equals("unknown", StringComparison.OrdinalIgnoreCase);
        bool isColorTransferUnknown = sourceVideoColorTransfer.Equals("unknown", StringComparison.OrdinalIgnoreCase);
        if (isColorSpaceUnknown == isColorPrimariesUnknown && isColorSpaceUnknown == isColorTransferUnknown)
        {
            // Either nothing's unknown so there's no problem to fix,
            // or else everything is unknown, so there's nothing known to correct from
            return;
        }

        string? knownColorValueToCopy = null;
        // Space, then primaries, then transfer is checked, and the first known value valid for all
        // three tags is copied into every unknown one; e.g. space unknown, primaries bt709 and
        // transfer unknown give colorspace=bt709 and color_trc=bt709.
        if (!isColorSpaceUnknown && IsColorValueForSpaceOrPrimariesOrTransfer(sourceVideoColorSpace))
        {
            knownColorValueToCopy = sourceVideoColorSpace;
        }
        else if (!isColorPrimariesUnknown &&
                 IsColorValueForSpaceOrPrimariesOrTransfer(sourceVideoColorPrimaries))
        {
            knownColorValueToCopy = sourceVideoColorPrimaries;
        }
        else if (!isColorTransferUnknown &&
                 IsColorValueForSpaceOrPrimariesOrTransfer(sourceVideoColorTransfer))
        {
            knownColorValueToCopy = sourceVideoColorTransfer;
        }

        if (knownColorValueToCopy is not null)
        {
            if (isColorSpaceUnknown)
            {
                encodeStringBuilder.OverrideColorSpace = knownColorValueToCopy;
            }

            if (isColorPrimariesUnknown)
            {
                encodeStringBuilder.OverrideColorPrimaries = knownColorValueToCopy;
            }

            if (isColorTransferUnknown)
            {
                encodeStringBuilder.OverrideColorTransfer = knownColorValueToCopy;
            }

            return;
        }

        // bt470m is listed only as a primaries or transfer value, so an unknown colour space is
        // left as it is once no shared value was found.
        if (isColorSpaceUnknown)
        {
            return;
        }

        // Unknown primaries take the transfer value only when it is bt470m; the next check does
        // the reverse for an unknown transfer.
        if (isColorPrimariesUnknown && IsColorValueForPrimariesOrTransfer(sourceVideoColorTransfer))
        {
            encodeStringBuilder.OverrideColorPrimaries = sourceVideoColorTransfer;
            return;
        }

        if (isColorTransferUnknown && IsColorValueForPrimariesOrTransfer(sourceVideoColorPrimaries))
        {
            encodeStringBuilder.OverrideColorTransfer = sourceVideoColorPrimaries;
        }
    }

    /// <summary>
    /// Both lookups ignore case, so BT709 matches bt709.
    /// </summary>
    public static bool IsColorValueForSpaceOrPrimariesOrTransfer(string value)
        => SpaceOrPrimariesOrTransferValues.Any(testValue => value.Equals(testValue, StringComparison.OrdinalIgnoreCase));

    public static bool IsColorValueForPrimariesOrTransfer(string value)
        => PrimariesOrTransferValues.Any(testValue => value.Equals(testValue, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Values that may be copied into any of the three colour tags.
    /// </summary>
    private static readonly string[] SpaceOrPrimariesOrTransferValues =
    [
        "bt709",
        "bt470bg",
        "smpte170m",
        "smpte240m",
    ];

    /// <summary>
    /// Values copied only between primaries and transfer.
    /// </summary>
    private static readonly string[] PrimariesOrTransferValues =
    [
        "bt470m",
    ];
}
