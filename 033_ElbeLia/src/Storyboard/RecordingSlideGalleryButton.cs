/*
 * Shows a screen recording in a given playback mode as a thumbnail tile with an empty label. It
 * returns neither a slide nor a scene. Its image wraps the recording's thumbnail; the wrapper is
 * built on first use and released on disposal.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Storyboard;

public sealed class RecordingSlideGalleryButton : SlideListGalleryBaseButton
{
    private ImageWrapper imageWrapper;

    private IRecording Recording { get; set; }
    private RecordingMode RecordingMode { get; set; }

    public RecordingSlideGalleryButton(IRecording recording, RecordingMode recordingMode, SlideListPopup popup, string text) : base(popup,text)
    {
        Recording = recording;
        RecordingMode = recordingMode;
    }

    public override ISlide CreateSlide()
    {
        return null;
    }

    public override IScene CreateScene()
    {
        return null;
    }

    public override Image Image
    {
        //icon/thumbnail
        get {
            // The wrapper is created on the first read and reused afterwards. Images assigned
            // through the empty setter are ignored.
            if(imageWrapper == null)
            {
                this.imageWrapper = new BitmapWrapper(Recording.Thumbnail);
            }
            return imageWrapper;
        }
        set { }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // High-quality bicubic sampling applies only while this tile draws, so a thumbnail scaled
        // to the tile is smoothed. The previous mode is put back so other drawing on the same
        // Graphics is unaffected.
        InterpolationMode old = context.Graphics.InterpolationMode;
        context.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

        base.DrawContent(context, state);

        context.Graphics.InterpolationMode = old; // 'cause we messed with it
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && imageWrapper != null)
        {
            imageWrapper.Dispose();
            imageWrapper = null;
        }
        base.Dispose(disposing);
    }

    public override string Text
    {
        get
        {
            // The label is always empty; the text given to the constructor goes only to the base
            // constructor.
            return string.Empty;
        }
    }
}
