/*
 * Maps each VideoFormat to its localized display name from the resources; any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Video.Encoding
  {
  public static class VideoFormatDescription
    {
    public static string GetDescription(VideoFormat videoFormat)
      {
      switch (videoFormat)
        {
        case VideoFormat.None:
          return Properties.Resources.None;
        case VideoFormat.Flv:
          return Properties.Resources.Flv;
        case VideoFormat.Swf:
          return Properties.Resources.Swf;
        case VideoFormat.MP4:
          return Properties.Resources.Mp4;
          default:
            throw new ArgumentOutOfRangeException("videoFormat");
        }
      }
    }
  }
