/*
 * Maps each VideoEncodingType value to its localized display text from the assembly's resources,
 * for showing encoding choices to users.
 */
using System;
namespace Zaldaren.Video.Encoding;

public static class VideoEncodingTypeDescription
{
    public static string GetDescription(VideoEncodingType videoEncodingType)
    {
        switch (videoEncodingType)
        {
            case VideoEncodingType.None:
                return Video.Properties.Resources.None;
            case VideoEncodingType.Cbr:
                return Video.Properties.Resources.VideoBitRateTypeCbr;
            case VideoEncodingType.Vbr1:
                return Video.Properties.Resources.VideoBitRateTypeVbr1;
            case VideoEncodingType.Vbr2:
                return Video.Properties.Resources.VideoBitRateTypeVbr2;
            case VideoEncodingType.Kq:
                return Video.Properties.Resources.VideoEncodingTypeKq;
            case VideoEncodingType.Lossless:
                return Video.Properties.Resources.Lossless;
            // Any value outside the six named members, such as an integer cast to the enum, throws
            // ArgumentOutOfRangeException naming the parameter.
            default:
                throw new ArgumentOutOfRangeException("videoEncodingType");
        }
    }
}
