/*
 * Describes a marker's media for publishing. FromAsset rounds the marker's media bounds, copies
 * its media size and classifies the asset. The remaining properties keep the initial values set
 * below unless that classification changes them.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Player;

namespace Zaldaren.Design.Shapes;

public sealed class MarkerConfigMedia
{
    /// <summary>
    /// A null marker throws before anything else. An asset that is neither an image nor a movie
    /// keeps the defaults: media type image and AutoPlay true.
    /// </summary>
    public static MarkerConfigMedia FromAsset(IAsset asset, IMarkerShape marker, IPlayerService service)
    {
        if (marker == null)
        {
            throw new ArgumentNullException(nameof(marker));
        }

        var data = new MarkerConfigMedia
        {
            DisplayBounds = Rectangle.Round(marker.MediaBounds),
            MediaWidth = marker.MediaSize.Width,
            MediaHeight = marker.MediaSize.Height
        };

        if (asset == null)
        {
            // A null asset is treated as a youtube video, and its AutoPlay keeps the default true
            // rather than following the marker's play setting.
            data.MediaType = "video";
            data.VideoType = "youtube";
        }
        else if (AssetTypeCalculator.IsImage(asset.AssetType))
        {
            data.MediaType = "image";
        }
        else if (AssetTypeCalculator.IsMovie(asset.AssetType))
        {
            // Movie assets become flv video, and AutoPlay is true only when the marker's video is
            // set to play automatically.
            data.MediaType = "video";
            data.VideoType = "flv";
            data.AutoPlay = marker.Video.Play == PlayMovie.Automatically;
        }

        return data;
    }

    public string Type { get; set; } = "object";

    public string MediaType { get; set; } = "image";

    public string VideoType { get; set; } = "flv";

    public string Url { get; set; } = string.Empty;

    public Rectangle DisplayBounds { get; set; } = Rectangle.Empty;

    public bool AutoPlay { get; set; } = true;

    public bool VideoControlsEnabled { get; set; } = true;

    public int MediaWidth { get; set; }

    public int MediaHeight { get; set; }

    public int Duration { get; set; }

    public int FrameRate { get; set; }

    public bool ZoomEnabled { get; set; }
}
