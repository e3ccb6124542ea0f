using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Takes a still frame of a video as a thumbnail, through an ffmpeg process (so it works for
/// formats the frame decoder does not read, such as FLV).
/// </summary>
public static class ThumbnailGenerator
{
    /// <summary>
    /// The frame at <paramref name="timeMilliseconds" />, scaled to <paramref name="size" /> (the
    /// video's own size when empty); null when ffmpeg gives no frame (a time past the end, a file
    /// it cannot read).
    /// </summary>
    public static Image GetVideoThumbnail(string videoPath, Size size, int timeMilliseconds = 0)
    {
        if (!File.Exists(videoPath))
            throw new FileNotFoundException("The video to take a thumbnail of does not exist.", videoPath);

        var framePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        try
        {
            var scale = size.Width > 0 && size.Height > 0
                ? string.Format(CultureInfo.InvariantCulture, " -vf scale={0}:{1}", size.Width, size.Height)
                : string.Empty;
            var arguments = string.Format(CultureInfo.InvariantCulture, "-ss {0:0.000} -i \"{1}\" -frames:v 1{2} -y \"{3}\"",
                Math.Max(0, timeMilliseconds) / 1000.0, videoPath, scale, framePath);

            using (var ffmpeg = new FFMpegProcess())
                ffmpeg.Run(arguments, (_, _) => { }, (_, _) => { });

            if (!File.Exists(framePath))
                return null;

            // The bitmap is copied so the temporary file can be deleted.
            using var frame = Image.FromFile(framePath);
            return new Bitmap(frame);
        }
        finally
        {
            try
            {
                File.Delete(framePath);
            }
            catch (IOException)
            {
            }
        }
    }
}
