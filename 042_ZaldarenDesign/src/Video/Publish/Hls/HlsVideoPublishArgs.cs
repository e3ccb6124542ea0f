/*
 * Configuration for HLS publishing: the segment length and a set of video maps, each carrying a
 * constant rate factor.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Video.Publish.Hls;

public class HlsVideoPublishArgs
{
    public const int HighQualityCrfValue = 17;
    public const int MediumQualityCrfValue = 23;

    public const int LowQualityCrfValue = 29;

    /// <summary>
    /// The defaults are two-second segments and three maps with CRF 17, 23 and 29, ordered from
    /// highest to lowest quality.
    /// </summary>
    public static HlsVideoPublishArgs GetDefaultHlsVideoPublishArgs()
    {
        var configuration = new HlsVideoPublishArgs();

        configuration.SegmentDurationSeconds = 2f;

        // Select is lazy, so each enumeration of VideoMaps creates new VideoMap objects, and a
        // change made to one enumerated map is not seen on the next pass.
        configuration.VideoMaps = new[]
                                  {
                                      HighQualityCrfValue, MediumQualityCrfValue,
                                      LowQualityCrfValue
                                  }
                                  .Select(crf => new VideoMap { ConstantRateFactor = crf });


        return configuration;
    }

    public float SegmentDurationSeconds { get; set; }
    public IEnumerable<VideoMap> VideoMaps { get; set; }
}

public sealed class VideoMap
{
    internal int ConstantRateFactor { get; set; }
}
