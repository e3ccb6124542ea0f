/*
 * Captures a video object's playback, display, source and browser settings. It also holds three
 * asset wrappers (the main video asset, a flash asset and a source asset) and a thumbnail image.
 * The constructor reads each setting by name from the source video, converts the thumbnail into
 * bytes, and wraps each asset with the temporary folder it needs.
 */
using System;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public sealed class VideoProperties : ImportBase
{
    /// <summary>
    /// The thumbnail is held only as bytes. Thumbnail converts them back on every read instead of
    /// caching an image.
    /// </summary>
    private readonly byte[] thumbbytes;

    public VideoProperties(object video, string tempFolder)
    {
        Codec = GetProperty<int>(video, "Codec");
        Play = GetProperty<int>(video, "Play");
        Volume = GetProperty<int>(video, "Volume");
        Mute = GetProperty<bool>(video, "Mute");
        ShowControls = GetProperty<bool>(video, "ShowControls");
        FullScreen = GetProperty<bool>(video, "FullScreen");
        Loop = GetProperty<bool>(video, "Loop");
        Rewind = GetProperty<bool>(video, "Rewind");
        // The VideoAsset wrapper is always created. When the source value is null, its own check
        // leaves size, date, compression flag and package at defaults.
        VideoAsset = new(GetProperty<object>(video, "VideoAsset"), tempFolder);
        VideoSourceType = GetProperty<int>(video, "VideoSourceType");
        FramesPerSecond = GetProperty<int>(video, "FramesPerSecond");
        MovieDuration = GetProperty<int>(video, "MovieDuration");
        EmbedCode = GetProperty<string>(video, "EmbedCode");
        Url = GetProperty<string>(video, "Url");
        MovieSize = GetProperty<Size>(video, "MovieSize");
        ThumbnailType = GetProperty<int>(video, "ThumbnailType");

        Mode = GetProperty<int>(video, "Mode");
        VideoDisplayMode = GetProperty<int>(video, "VideoDisplayMode");
        BrowserControls = GetProperty<int>(video, "BrowserControls");

        Bitmap thumbImg = GetProperty<Bitmap>(video, "Thumbnail");
        // The Bitmap itself is not kept, and only the converted bytes are stored in the field.
        thumbbytes = QuizmakerImportHelper.ImageToByteArray(thumbImg);
        // FlvAsset and SourceAsset are plain Asset wrappers, always created even when the source
        // values are missing.
        FlvAsset = new(GetProperty<object>(video, "FlvAsset"), tempFolder);
        SourceAsset = new(GetProperty<object>(video, "SourceAsset"), tempFolder);
        CompressOnPublish = GetProperty<bool>(video, "CompressOnPublish");
    }

    public int BrowserControls { get; private set; }
    public int Codec { get; private set; }
    public int FramesPerSecond { get; private set; }
    public bool FullScreen { get; private set; }
    public bool Loop { get; private set; }
    public int MovieDuration { get; private set; }
    public string EmbedCode { get; private set; }
    public string Url { get; private set; }
    public Size MovieSize { get; private set; }
    public int ThumbnailType { get; private set; }
    public bool Mute { get; private set; }
    public int Play { get; private set; }
    public bool Rewind { get; private set; }
    public VideoAsset VideoAsset { get; private set; }
    public int VideoSourceType { get; private set; }
    public bool ShowControls { get; private set; }
    public int Mode { get; private set; }
    public int VideoDisplayMode { get; private set; }
    public int Volume { get; private set; }

    /// <summary>
    /// Each access calls ByteArrayToImage again on the stored bytes, so repeated reads do not share
    /// one cached object.
    /// </summary>
    public Bitmap Thumbnail => QuizmakerImportHelper.ByteArrayToImage(thumbbytes);
    public Asset FlvAsset { get; private set; }
    public Asset SourceAsset { get; private set; }
    public bool CompressOnPublish { get; private set; }
}
