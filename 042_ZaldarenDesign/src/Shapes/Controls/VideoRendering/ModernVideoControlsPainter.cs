/*
 * Paints a bottom-aligned video control bar onto a GDI+ surface and describes the same control set
 * to a browser-hosted player. PaintControls builds a layout from the enabled control names, the
 * draw bounds and a measured elapsed-time string. It then paints the background, the seek bar and
 * the play icon on the left, the fullscreen icon on the right, further buttons stepping leftward
 * from it, and the time text after the play button. Icons are SVG templates with the colour
 * formatted in, each rendered to a bitmap by ISvgRenderer. IsOnPlayButton repeats the same layout
 * arithmetic, so its hit area matches the painted play button.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Zaldaren.Design.StockMedia;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Text;
using Zaldaren.Video.Design.UserControls;
using HtmlAgilityPack;
using IVideoPlayerColorGenerator = Zaldaren.Design.Video.ControlStyling.IVideoPlayerColorGenerator;

#pragma warning restore format

namespace Zaldaren.Design.Shapes.Controls.VideoRendering;

/// <summary>
/// Both external bar sizes are zero and AdjustRenderRectangle returns its input unchanged, so the
/// bar is drawn over the bottom strip of the video's own rectangle.
/// </summary>
internal sealed class ModernVideoControlsPainter : IVideoControlsPainter
{
    /// <summary>
    /// Sent to the browser player as ExternalControlSetName by GetBrowserControlData.
    /// </summary>
    private const string ModernControlSetName = "modern";

    /// <summary>
    /// Each template's {0} placeholders are replaced with an HTML colour by string.Format in
    /// PaintSvgImage, so a literal brace added to any template would have to be doubled or Format
    /// throws FormatException.
    /// </summary>
    private const string RawPlaySvg = "\r\n<svg fill=\"{0}\" class=\"video-play-icon\" width=\"14\" height=\"16\" viewBox=\"0 0 14 16\" focusable=\"false\">\r\n    <path d=\"M1.4 15.4C0.8 15.8 0 15.3 0 14.5L0 1.4C0 0.6 0.8 0.1 1.4 0.5L12.9 7.1C13.5 7.5 13.5 8.4 12.9 8.8L8.0 11.6L1.4 15.4Z\" stroke=\"none\" />\r\n</svg>";
    private const string RawPipSvg = "\r\n<svg fill=\"{0}\" width=\"18\" height=\"15\" viewBox=\"0 0 18 15\" focusable=\"false\">\r\n    <path d=\"M14.4,6.4 L8,6.4 L8,11.2 L14.4,11.2 L14.4,6.4 L14.4,6.4 Z M17.6,12.8 L17.6,1.6 C17.6,0.7,16.9,0,16,0 L1.6,0 C0.7,0,0,0.7,0,1.6 L0,12.8 C0,13.7,0.7,14.4,1.6,14.4 L16,14.4 C16.9,14.4,17.6,13.7,17.6,12.8 L17.6,12.8 Z M16,12.8 L1.6,12.8 L1.6,1.6 L16,1.6 L16,12.8 L16,12.8 Z\" stroke=\"none\" />\r\n</svg>";
    private const string RawFullscreenSvg = "\r\n<svg fill=\"{0}\" width=\"14\" height=\"14\" viewBox=\"0 0 14 14\" focusable=\"false\">\r\n    <path d=\"M1.99055 2.3H5.1V0.4H0.1V5.2H1.9L1.9 2.3Z\" stroke=\"none\" />\r\n    <path d=\"M5.1 11.8H1.9V8.9H0.1V13.6H5.1L5.1 11.8Z\" stroke=\"none\" />\r\n    <path d=\"M11.5 11.8H8.4V13.6H13.3V8.9H11.5L11.5 11.8Z\" stroke=\"none\" />\r\n    <path d=\"M8.4 2.3H11.5V5.2H13.3V0.4H8.4L8.4 2.3Z\" stroke=\"none\" />\r\n</svg>";
    private const string RawPlaybackSpeedSvg = "\r\n<svg fill=\"{0}\" width=\"15\" height=\"15\" viewBox=\"0 0 15 15\" focusable=\"false\">\r\n    <path d=\"M5.9 4.0L10.4 7.4L5.9 10.8V4.0ZM1.5 8.2H0.0C0.1 9.6 0.6 10.9 1.5 12.0L2.6 11.0C2.0 10.1 1.6 9.2 1.5 8.2H1.5ZM15 7.4H14.9C14.9 5.6 14.3 3.8 13.0 2.4C11.8 1.0 10.0 0.1 8.2 0.0V1.5C10.1 1.7 11.8 2.9 12.8 4.7C13.7 6.4 13.7 8.5 12.8 10.2C11.8 12.0 10.1 13.1 8.2 13.4V14.9C10.0 14.7 11.8 13.8 13.0 12.5C14.3 11.1 14.9 9.3 14.9 7.4L15 7.4ZM3.6 12.1L2.5 13.1C3.7 14.1 5.1 14.8 6.7 14.9V13.4V13.4C5.5 13.3 4.5 12.8 3.6 12.1V12.1ZM2.6 3.9L1.5 2.8C0.6 3.9 0.1 5.3 0 6.7H1.5H1.5C1.6 5.7 2.0 4.7 2.6 3.9H2.6ZM6.7 1.5V0.0C5.1 0.1 3.7 0.7 2.5 1.7L3.6 2.8C4.5 2.1 5.5 1.6 6.7 1.5V1.5Z\" stroke=\"none\" />\r\n</svg>";
    private const string RawCaptionsSvg = "\r\n<svg fill=\"{0}\" stroke=\"{0}\" width=\"18\" height=\"15\" viewBox=\"0 0 18 15\" focusable=\"false\" transform=\"translate(0, 1)\">\r\n    <path d=\"M15.2 0.4C15.6 0.4 15.9 0.6 16.2 0.8C16.4 1.1 16.6 1.4 16.6 1.8V10.6C16.6 10.9 16.4 11.3 16.2 11.5C15.9 11.7 15.6 11.9 15.2 11.9H10.2L8.6 13.4L7.1 11.9H2.1C1.7 11.9 1.4 11.7 1.1 11.5C0.9 11.3 0.7 10.9 0.7 10.6V1.8C0.7 1.4 0.9 1.1 1.1 0.8C1.4 0.6 1.7 0.4 2.1 0.4H15.2Z\" stroke-width=\"0.8\" fill=\"none\"/>\r\n    <path d=\"M8.0 4.4C7.9 4.5 7.9 4.5 7.8 4.6C7.8 4.6 7.7 4.6 7.7 4.6C7.6 4.6 7.5 4.6 7.4 4.6C7.4 4.5 7.3 4.5 7.2 4.4C7.1 4.3 7.0 4.3 6.8 4.3C6.7 4.2 6.5 4.2 6.3 4.2C6.1 4.2 5.9 4.2 5.7 4.3C5.5 4.4 5.3 4.5 5.2 4.7C5.1 4.9 5.0 5.1 4.9 5.3C4.9 5.6 4.8 5.8 4.8 6.2C4.8 6.5 4.9 6.8 4.9 7.0C5.0 7.3 5.1 7.5 5.2 7.6C5.4 7.8 5.5 7.9 5.7 8.0C5.9 8.1 6.1 8.1 6.3 8.1C6.5 8.1 6.7 8.1 6.9 8.1C7.0 8.0 7.1 7.9 7.2 7.9C7.3 7.8 7.4 7.7 7.5 7.7C7.5 7.6 7.6 7.6 7.7 7.6C7.8 7.6 7.9 7.7 8.0 7.7L8.4 8.3C8.2 8.5 8.1 8.6 7.9 8.7C7.7 8.9 7.5 9.0 7.3 9.0C7.1 9.1 6.9 9.2 6.7 9.2C6.5 9.2 6.3 9.2 6.0 9.2C5.7 9.2 5.3 9.2 5.0 9.0C4.7 8.9 4.4 8.7 4.2 8.4C3.9 8.2 3.7 7.8 3.6 7.5C3.4 7.1 3.4 6.6 3.4 6.2C3.4 5.7 3.4 5.3 3.6 4.9C3.7 4.6 3.9 4.2 4.1 4.0C4.4 3.7 4.7 3.5 5.0 3.3C5.4 3.2 5.8 3.1 6.3 3.1C6.7 3.1 7.1 3.2 7.4 3.3C7.8 3.4 8.1 3.7 8.3 3.9L8.0 4.4Z\" stroke=\"none\"/>\r\n    <path d=\"M13.5 4.4C13.4 4.5 13.4 4.5 13.4 4.6C13.3 4.6 13.3 4.6 13.2 4.6C13.1 4.6 13.0 4.6 13.0 4.6C12.9 4.5 12.8 4.5 12.7 4.4C12.6 4.3 12.5 4.3 12.4 4.3C12.2 4.2 12.1 4.2 11.9 4.2C11.6 4.2 11.4 4.2 11.2 4.3C11.0 4.4 10.9 4.5 10.7 4.7C10.6 4.9 10.5 5.1 10.5 5.3C10.4 5.6 10.4 5.8 10.4 6.2C10.4 6.5 10.4 6.8 10.5 7.0C10.5 7.3 10.6 7.5 10.8 7.6C10.9 7.8 11.0 7.9 11.2 8.0C11.4 8.1 11.6 8.1 11.8 8.1C12.1 8.1 12.3 8.1 12.4 8.1C12.5 8.0 12.7 7.9 12.8 7.9C12.9 7.8 12.9 7.7 13.0 7.7C13.1 7.6 13.2 7.6 13.3 7.6C13.4 7.6 13.5 7.7 13.5 7.7L13.9 8.3C13.8 8.5 13.6 8.6 13.4 8.7C13.2 8.9 13.0 9.0 12.8 9.0C12.6 9.1 12.4 9.2 12.2 9.2C12.0 9.2 11.8 9.2 11.6 9.2C11.2 9.2 10.9 9.2 10.5 9.0C10.2 8.9 9.9 8.7 9.7 8.4C9.4 8.2 9.3 7.8 9.1 7.5C9.0 7.1 8.9 6.6 8.9 6.2C8.9 5.7 9.0 5.3 9.1 4.9C9.2 4.6 9.4 4.2 9.6 4.0C9.9 3.7 10.2 3.5 10.6 3.3C10.9 3.2 11.3 3.1 11.8 3.1C12.2 3.1 12.6 3.2 13.0 3.3C13.3 3.4 13.6 3.7 13.9 3.9L13.5 4.4Z\" stroke=\"none\"/>\r\n</svg>";
    private const string RawTranscriptsSvg = "\r\n<svg fill=\"{0}\" width=\"16\" height=\"15\" viewBox=\"0 0 16 15\" focusable=\"false\">\r\n    <path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M14,7.5 C14,11,11.2,13.9,7.6,13.9 C4.1,13.9,1.2,11,1.2,7.5 C1.2,4,4.1,1.1,7.6,1.1 C11.2,1.1,14,4,14,7.5 Z M15.1,7.5 C15.1,11.6,11.8,15,7.6,15 C3.5,15,0.1,11.6,0.1,7.5 C0.1,3.4,3.5,0,7.6,0 C11.8,0,15.1,3.4,15.1,7.5 Z M4,4.3 C4,4,4.3,3.7,4.6,3.7 H10.6 C11,3.7,11.2,4,11.2,4.3 C11.2,4.6,11,4.9,10.6,4.9 H4.6 C4.3,4.9,4,4.6,4,4.3 Z M4,6.5 C4,6.2,4.3,5.9,4.6,5.9 H7.6 C8,5.9,8.2,6.2,8.2,6.5 C8.2,6.8,8,7.1,7.6,7.1 H4.6 C4.3,7.1,4,6.8,4,6.5 Z M4.6,8.2 C4.3,8.2,4,8.5,4,8.8 C4,9.1,4.3,9.4,4.6,9.4 H10.6 C11,9.4,11.2,9.1,11.2,8.8 C11.2,8.5,11,8.2,10.6,8.2 H4.6 Z M4,11 C4,10.7,4.3,10.4,4.6,10.4 H9.6 C10,10.4,10.2,10.7,10.2,11 C10.2,11.3,10,11.6,9.6,11.6 H4.6 C4.3,11.6,4,11.3,4,11 Z\" stroke=\"none\"></path>\r\n</svg>";
    private const string RawPartialVolumeSvg = "\r\n<svg fill=\"{0}\" width=\"17\" height=\"13\" viewBox=\"0 0 17 13\" focusable=\"false\">\r\n    <rect x=\"0.7\" y=\"4.0\" width=\"2.6\" height=\"5.2\" stroke=\"none\" />\r\n    <path d=\"M4.2 4.0L8.6 0.4V12.8L4.2 9.2V4.0Z\" stroke=\"none\" />\r\n</svg>";
    /// <summary>
    /// The viewBox starts at x 10, so only the part of the two circle outlines right of that line
    /// is rendered; PaintVolumeIcon places this bitmap 10 pixels right of the speaker icon.
    /// </summary>
    private const string RawVolumeRadiateSvg = "\r\n<svg fill=\"{0}\" stroke=\"{0}\" width=\"7\" height=\"12.3\" viewBox=\"10 0 7 12.3\" focusable=\"false\">\r\n    <g>\r\n        <circle cx=\"8.6\" cy=\"6.6\" r=\"5.7\" stroke-width=\"1\" fill=\"none\" opacity=\"1\" />\r\n        <circle cx=\"8.6\" cy=\"6.6\" r=\"3.0\" stroke-width=\"1\" fill=\"none\" opacity=\"1\" />\r\n    </g>\r\n</svg>";

    /// <summary>
    /// Computed once when the type initialises; AdjustSvgViewBox adds 1 to each viewBox width and
    /// height, e.g. "0 0 14 16" becomes "0 0 15 17", while PaintPlayIcon still passes 14x16 as the
    /// bitmap size.
    /// </summary>
    private static readonly string PlaySvg = AdjustSvgViewBox(RawPlaySvg);
    private static readonly string PipSvg = AdjustSvgViewBox(RawPipSvg);
    private static readonly string FullscreenSvg = AdjustSvgViewBox(RawFullscreenSvg);
    private static readonly string PlaybackSpeedSvg = AdjustSvgViewBox(RawPlaybackSpeedSvg);
    private static readonly string CaptionsSvg = AdjustSvgViewBox(RawCaptionsSvg);
    private static readonly string TranscriptsSvg = AdjustSvgViewBox(RawTranscriptsSvg);
    private static readonly string PartialVolumeSvg = AdjustSvgViewBox(RawPartialVolumeSvg);
    private static readonly string VolumeRadiateSvg = AdjustSvgViewBox(RawVolumeRadiateSvg);

    /// <summary>
    /// Supplies the duration, start time and caption asset that the layout, seek bar and time text
    /// are computed from.
    /// </summary>
    private readonly IVideoShape video;
    private readonly IProject project;
    private readonly IVideoPlayerColorGenerator colorGenerator;
    private readonly ISvgRenderer svgRenderer;

    public ModernVideoControlsPainter(IVideoShape video, IProject project, IVideoPlayerColorGenerator colorGenerator, ISvgRenderer svgRenderer)
    {
        this.video = video;
        this.project = project;
        this.colorGenerator = colorGenerator;
        this.svgRenderer = svgRenderer;
    }

    /// <summary>
    /// Zero because the controls occupy space inside the video rectangle rather than beside it.
    /// </summary>
    public int ExternalPlayBarHeight => 0;

    public int ExternalPlayBarWidth => 0;

    /// <summary>
    /// The browser draws the "modern" control set itself; only the font, HTML colours and enabled
    /// control names from ChromiumControlData are passed along.
    /// </summary>
    public VideoControlsData GetBrowserControlData(Stage stage)
    {
        return new VideoControlsData
        {
            ControlMode = VideoControls.External,
            ExternalControlSetName = ModernControlSetName,
            ExternalControlSetInitializationData = ChromiumControlData
        };
    }

    /// <summary>
    /// Rebuilds the full layout because the play button's left edge depends on ControlMargin, which
    /// depends on the measured time text; e.g. margin 20 and padding 5 give an inset of 15, so the
    /// button spans 28x29 from playBar.Left+15, playBar.Top+10.
    /// </summary>
    public bool IsOnPlayButton(int x, int y, RectangleF drawLocation)
    {
        var controls = EnabledControls;
        using var elapsedTimeFont = GetElapsedTimeFont();
        var layout = CalculateLayout(controls, drawLocation, elapsedTimeFont);
        var playBar = GetPlayBarRectangle(layout);
        var totalHorizontalInset = (layout.ControlMargin/2f) + layout.ControlHorizontalPadding;
        var playButtonRect = new RectangleF(
            playBar.Left + totalHorizontalInset,
            playBar.Top + layout.SeekBarHeight + layout.ControlVerticalPadding,
            layout.ButtonWidth,
            layout.ButtonHeight);

        var result = playButtonRect.Contains(x, y);
        return result;
    }

    /// <summary>
    /// Uses a fixed 43-pixel band, equal to the 6 + 37 seek and control bar heights that
    /// CalculateLayout sets, so no font or layout is needed.
    /// </summary>
    public bool IsOnPlayBar(int x, int y, RectangleF drawLocation)
    {
        var playBar = GetPlayBarRectangle(drawLocation);
        return playBar.Contains(x, y);
    }

    /// <summary>
    /// Nothing is painted when the colour generator returns null; the rest relies on that
    /// dictionary containing every key read here and in the helper paint methods.
    /// </summary>
    public void PaintControls(PaintLayerEventArgs e)
    {
        var g = e.Graphics;
        var colors = colorGenerator.GetPlayerControlColors(video, project.PlayerFrameData);
        if (colors == null) return;
        g.PerformActionAndRestoreState(() =>
        {
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            var effectivelyEnabledControls = EnabledControls;

            // The font is disposed at the end of the lambda, after PaintElapsedTime has used it.
            using var elapsedTimeFont = GetElapsedTimeFont();
            var layout = CalculateLayout(effectivelyEnabledControls, e.Bounds, elapsedTimeFont);
            var playBar = GetPlayBarRectangle(layout);
            PaintControlBackground(playBar, colors, g);

            var movieDuration = video.MovieDuration;
            // Position within the clip in milliseconds: a video starting at 2000 ms with the
            // timeline at 12000 ms gives 10000; with an 8000 ms duration, Math.Min caps it at
            // 8000.
            var videoTimelineTime = ProjectFile.TimelineService.CurrentTime - video.GetActualStartTime();
            var moviePosition = TimeSpan.FromMilliseconds(Math.Min(movieDuration, videoTimelineTime));
            var seekBar = GetSeekBarRectangle(layout, playBar);
            PaintSeekBar(seekBar, colors, moviePosition, g);

            var iconColor = colors["iconColor"];
            var controlMargin = layout.ControlMargin;
            var controlHorizontalPadding = layout.ControlHorizontalPadding;

            // Half the margin plus the padding is the gap from each bar edge to the outermost
            // buttons; the same inset positions the play and fullscreen buttons.
            var halfControlMargin = controlMargin / 2f;
            var totalHorizontalInset = halfControlMargin + controlHorizontalPadding;
            var playButtonRect = new RectangleF(
                playBar.Left + totalHorizontalInset,
                playBar.Top + layout.SeekBarHeight + layout.ControlVerticalPadding,
                layout.ButtonWidth,
                layout.ButtonHeight);
            PaintPlayIcon(playButtonRect, iconColor, g);

            var buttonTopY = playBar.Top + layout.SeekBarHeight + layout.ControlVerticalPadding;
            var buttonHeight = layout.ButtonHeight;
            var buttonWidth = layout.ButtonWidth;
            // Mirrors the play button from the right edge, e.g. playBar.Right 640, inset 15 and
            // width 28 put its left edge at 597.
            var fullscreenButtonRect = new RectangleF(
                playBar.Right - (totalHorizontalInset + buttonWidth),
                buttonTopY,
                buttonWidth,
                buttonHeight);
            PaintFullscreenIcon(fullscreenButtonRect, iconColor, g);

            // Step between neighbouring button left edges, e.g. margin 20 + width 28 = 48.
            var interControlDistance = controlMargin + buttonWidth;

            // Buttons are chained right to left: picture-in-picture, playback speed, transcript
            // and captions when present, then volume; an absent button reuses the previous
            // rectangle, so the next one takes its slot.
            var pipButton = GetButtonRectToLeftOf(fullscreenButtonRect, interControlDistance);
            PaintPictureInPictureIcon(pipButton, iconColor, g);

            var playbackSpeedButton = GetButtonRectToLeftOf(pipButton, interControlDistance);
            PaintPlaybackSpeedIcon(playbackSpeedButton, iconColor, g);

            var hasTranscript = HasTranscripts;
            var transcriptButton = hasTranscript ?
                GetButtonRectToLeftOf(playbackSpeedButton, interControlDistance) :
                playbackSpeedButton;
            if (hasTranscript)
            {
                PaintTranscriptsIcon(transcriptButton, iconColor, g);
            }

            var hasClosedCaptions = HasCaptions;
            var ccButton = hasClosedCaptions ?
                GetButtonRectToLeftOf(transcriptButton, interControlDistance) :
                transcriptButton;
            if (hasClosedCaptions)
            {
                PaintClosedCaptionsIcon(ccButton, iconColor, g);
            }

            var volumeButton = GetButtonRectToLeftOf(ccButton, interControlDistance);
            PaintVolumeIcon(volumeButton, iconColor, g);

            // The left edge sits one margin after the play button, truncated to whole pixels, and
            // the vertical span matches the buttons so the centred text lines up with the icons.
            var timer = new RectangleF(
                (int)(playButtonRect.Right + controlMargin),
                playButtonRect.Top,
                volumeButton.Left - playBar.Left - controlHorizontalPadding * 2,
                playButtonRect.Height);
            PaintElapsedTime(layout, timer, elapsedTimeFont, iconColor, g);

        });
    }

    /// <summary>
    /// Keeps the reference top and size and shifts left by the distance; the int cast truncates
    /// toward zero, so 597.5 - 48.3 = 549.2 becomes 549.
    /// </summary>
    private static RectangleF GetButtonRectToLeftOf(RectangleF referenceRect, float interControlDistance)
    {
        // floor the value before subtracting to get correct LHS alignment in paint method.
        var result = new RectangleF((int) (referenceRect.Left - interControlDistance), referenceRect.Top, referenceRect.Width, referenceRect.Height);
        return result;
    }


    public RectangleF AdjustRenderRectangle(RectangleF location)
    {
        return location; // does not need adjustment as this rectangle is bottom aligned.
    }

    /// <summary>
    /// Serialised for the browser player: the font name, HTML colour strings, and a map from each
    /// enabled control name to true.
    /// </summary>
    private object ChromiumControlData
    {
        get
        {
            var controlColors = colorGenerator.GetPlayerControlHtmlColors(video, project.PlayerFrameData);
            var result = new Dictionary<string, object>
            {
                {"font", project.PlayerData.FontName},
                {"colors", controlColors},
                {
                    "controls", EnabledControls
                        .ToDictionary(
                            ctrlName => ctrlName, 
                            _ => true)
                }
            };
            return result;
        }
    }

    /// <summary>
    /// Builds a new set on every call; six names are always present, and captions and transcript
    /// raise the count to eight. CalculateLayout uses this count to share out the spare width.
    /// </summary>
    private ISet<string> EnabledControls
    {
        get
        {
            var result = new HashSet<string>
            {
                "playPause",
                "elapsedTime",
                "volume",
                "playbackSpeed",
                "pip",
                "fullScreen"
            };
            if (HasCaptions) result.Add("captions");
            if (HasTranscripts) result.Add("transcript");

            return result;
        }
    }

    private static RectangleF GetPlayBarRectangle(RectangleF drawLocation)
    {
        var drawRect = drawLocation.NormalizeRectangle();
        // 43 is the total of the layout's seek bar and control bar heights, so this band matches
        // the painted bar.
        var playBar = new RectangleF(drawRect.Left, drawRect.Bottom - 43f, drawRect.Width, 43f);
        return playBar;
    }

    private static RectangleF GetPlayBarRectangle(ModernVideoControlsLayout layout)
    {
        // Same band as the other overload, with its height taken from the layout and its position
        // from the rounded draw rectangle.
        var drawRect = layout.DrawLocation.NormalizeRectangle();
        var playBarHeight = layout.SeekBarHeight + layout.ControlBarHeight;
        var playBar = new RectangleF(drawRect.Left, drawRect.Bottom - playBarHeight, drawRect.Width, playBarHeight);
        return playBar;
    }

    private static RectangleF GetSeekBarRectangle(ModernVideoControlsLayout layout, RectangleF playBar)
    {
        // The seek bar is the top strip of the play bar, full width; buttons start below it.
        return new RectangleF(playBar.Left, playBar.Top, playBar.Width, layout.SeekBarHeight);
    }

    /// <summary>
    /// True only when the video implements IClosedCaptionedVideo and its captions asset is
    /// non-null.
    /// </summary>
    private bool HasCaptions => (video as IClosedCaptionedVideo)?.ClosedCaptionsAsset != null;
    /// <summary>
    /// Transcript availability follows caption availability, so the two buttons always appear
    /// together.
    /// </summary>
    private bool HasTranscripts => HasCaptions;

    /// <summary>
    /// ColorTranslator.ToHtml yields a known colour name or #RRGGBB, so alpha is not carried into
    /// the SVG. The caller owns and disposes the returned image.
    /// </summary>
    private Image PaintSvgImage(RectangleF iconRect, string unformattedSvg, Color iconColor)
    {
        var htmlColor = ColorTranslator.ToHtml(iconColor);
        var svgString = string.Format(unformattedSvg, htmlColor);
        using var svgStream = new MemoryStream(Encoding.UTF8.GetBytes(svgString));
        var icon = svgRenderer.RenderBitmap(svgStream, iconRect.Size, false);
        return icon;
    }

    private void PaintSvgToButton(RectangleF button, string svgString, Size iconSize, Color iconColor, Graphics g)
    {
        // The bitmap is rendered at the icon's own size and drawn unscaled at its location, so
        // only the centring offset depends on the button size.
        var iconRect = GetIconRect(button, iconSize);
        using var icon = PaintSvgImage(iconRect, svgString, iconColor);
        g.DrawImage(icon, iconRect.Location);
    }

    /// <summary>
    /// Centres the icon in the button, e.g. a 28x29 button and a 14x16 icon give margins of 7 and
    /// 6.5.
    /// </summary>
    private static RectangleF GetIconRect(RectangleF button, Size iconSize)
    {
        var leftMargin = (button.Width - iconSize.Width) / 2;
        var topMargin = (button.Height - iconSize.Height) / 2;
        var result = new RectangleF(button.Left + leftMargin, button.Top + topMargin, iconSize.Width, iconSize.Height);
        return result;
    }

    private void PaintPlayIcon(RectangleF playButtonRect, Color iconColor, Graphics g)
    {
        PaintSvgToButton(playButtonRect, PlaySvg, new Size(14, 16), iconColor, g);
    }

    private void PaintFullscreenIcon(RectangleF fullscreenButtonRect, Color iconColor, Graphics graphics)
    {
        PaintSvgToButton(fullscreenButtonRect, FullscreenSvg, new Size(14, 14), iconColor, graphics);
    }

    private void PaintPictureInPictureIcon(RectangleF pipButton, Color iconColor, Graphics graphics)
    {
        PaintSvgToButton(pipButton, PipSvg, new Size(18, 15), iconColor, graphics);
    }

    private void PaintPlaybackSpeedIcon(RectangleF playbackSpeedButton, Color iconColor, Graphics graphics)
    {
        PaintSvgToButton(playbackSpeedButton, PlaybackSpeedSvg, new Size(15, 15), iconColor, graphics);
    }

    private void PaintClosedCaptionsIcon(RectangleF ccButton, Color iconColor, Graphics g)
    {
        PaintSvgToButton(ccButton, CaptionsSvg, new Size(18, 15), iconColor, g);
    }

    private void PaintTranscriptsIcon(RectangleF transcriptButton, Color iconColor, Graphics g)
    {
        PaintSvgToButton(transcriptButton, TranscriptsSvg, new Size(18, 15), iconColor, g);
    }

    /// <summary>
    /// Drawn in two layers: the speaker bitmap is centred at 17x13, then the radiating arcs are
    /// drawn at a fixed offset from that same icon rectangle.
    /// </summary>
    private void PaintVolumeIcon(RectangleF volumeButton, Color iconColor, Graphics g)
    {
        var iconSize = new Size(17, 13);
        PaintSvgToButton(volumeButton, PartialVolumeSvg, iconSize, iconColor, g);

        const float originalWidth = 7f;
        const float originalHeight = 12.3f;
        var iconRect = GetIconRect(volumeButton, iconSize);
        var size = new SizeF(originalWidth, originalHeight);
        const float verticalMargin = 0.4f;
        const float horizontalMargin = 10f;
        // For a button at (400, 10), the icon rectangle starts at (405.5, 18), so the arcs are
        // placed at (415.5, 18.4), sized 7x12.3.
        var volumeRadiate = new RectangleF(iconRect.Left + horizontalMargin, iconRect.Top + verticalMargin, size.Width,
            size.Height);
        using var icon = PaintSvgImage(volumeRadiate, VolumeRadiateSvg, iconColor);
        // Unlike PaintSvgToButton, this passes the full rectangle, so DrawImage scales the bitmap
        // to the fractional 7x12.3 size.
        g.DrawImage(icon, volumeRadiate);
    }

    /// <summary>
    /// Fills the whole strip with the background colour, then overlays the played fraction in the
    /// accent colour, e.g. 10000 of 40000 ms on a 640-wide bar fills 160 pixels.
    /// </summary>
    private void PaintSeekBar(RectangleF seekRect, IReadOnlyDictionary<string, Color> colors, TimeSpan moviePosition, Graphics g)
    {
        using var seekBgBr = new SolidBrush(colors["seekBgColor"]);
        g.FillRectangle(seekBgBr, seekRect);

        var movieDuration = video.MovieDuration;
        var percentagePlayed = (float) moviePosition.TotalMilliseconds / movieDuration;

        using var seekPlayBr = new SolidBrush(colors["accentColor"]);
        var seekTrackRect = new RectangleF(seekRect.Left, seekRect.Top, seekRect.Width*percentagePlayed, seekRect.Height);
        g.FillRectangle(seekPlayBr, seekTrackRect);
    }

    private static void PaintControlBackground(RectangleF r, IReadOnlyDictionary<string, Color> controlColors, Graphics g)
    {
        using var backgroundBrush = new SolidBrush(controlColors["backgroundColor"]);
        g.FillRectangle(backgroundBrush, r);
    }

    /// <summary>
    /// Draws layout.TimeString, which was measured when the layout was built, so the text and the
    /// margin derived from its width stay consistent. LineAlignment centres it vertically in
    /// timeRect.
    /// </summary>
    private void PaintElapsedTime(ModernVideoControlsLayout layout, RectangleF timeRect, DeviceIndependentFont font, Color iconColor, Graphics g)
    {
        g.PerformActionAndRestoreState(() =>
        {
            var str = layout.TimeString;
            using var strFormat = new StringFormat(StringFormat.GenericDefault);
            strFormat.LineAlignment = StringAlignment.Center;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            using var controlBrush = new SolidBrush(iconColor);
            g.DrawString(str, font, controlBrush, timeRect, strFormat);
        });
    }

    /// <summary>
    /// 13 pixels in the project's player font; every caller disposes the returned font.
    /// </summary>
    private DeviceIndependentFont GetElapsedTimeFont()
    {
        var result = new DeviceIndependentFont(project.PlayerData.FontName, 13.0f, FontStyle.Regular, GraphicsUnit.Pixel, 0x01, null, true);
        return result;
    }

    /// <summary>
    /// Uses only the Minutes and Seconds components, two digits each, with the current culture's
    /// time separator, e.g. 75000 ms of 200000 with ":" gives "01:15" and "01:15 / 03:20".
    /// </summary>
    private (string time, string timeAndDuration) GetElapsedTimeStrings(TimeSpan moviePosition)
    {
        var movieDuration = TimeSpan.FromMilliseconds(video.MovieDuration);

        var separator = DateTimeFormatInfo.CurrentInfo.TimeSeparator;

        var elapsedTime = $"{moviePosition.Minutes:00}{separator}{moviePosition.Seconds:00}";
        var totalTime = $"{movieDuration.Minutes:00}{separator}{movieDuration.Seconds:00}";
        var elapsedAndTotalTime = elapsedTime + " / " + totalTime;
        return (elapsedTime, elapsedAndTotalTime);
    }

    /// <summary>
    /// Reserves 28 pixels per button and 10 extra, then shares the rest among the controls.
    /// Example: width 640 and six controls give five buttons, 140 pixels, inner width 490; an
    /// 80-pixel time text gives min(410 / 6, 20) = 20, while width 300 gives inner 150 and a margin
    /// of 70 / 6 ≈ 11.7.
    /// </summary>
    private ModernVideoControlsLayout CalculateLayout(
        ISet<string> controls, 
        RectangleF drawLocation,
        DeviceIndependentFont elapsedTimeFont)
    {
        var elapsedTimeEnabled = controls.Contains("elapsedTime");
        var controlCount = controls.Count;
        var buttonCount = controlCount - (elapsedTimeEnabled ? 1 : 0);
        var buttonsWidthTotal = ControlButtonWidth* buttonCount; 
        // Rounded here so every rectangle derived from the layout starts from whole-pixel bounds.
        var drawRectangle = Rectangle.Round(drawLocation);
        var innerWidth = drawRectangle.Width - buttonsWidthTotal - 10;

        var timeString = CalculateAppropriateElapsedTimeString(innerWidth, elapsedTimeFont);
        var margin = Math.Min((innerWidth - timeString.width) / (controlCount), 20f);

        var result = new ModernVideoControlsLayout
        {
            TimeString = timeString.text,
            ControlHorizontalPadding = 5f,
            ControlVerticalPadding = 4f,
            ControlMargin = margin,
            ButtonHeight = ControlButtonHeight,
            ButtonWidth = ControlButtonWidth,
            ControlBarHeight = 37f,
            SeekBarHeight = 6f,
            DrawLocation = drawRectangle,
        };
        return result;
    }

    /// <summary>
    /// Only the two button-size constants feed CalculateLayout; the padding and bar heights in the
    /// layout object are set from literals of the same values.
    /// </summary>
    const int SeekBarHeight = 6;
    const int ControlBarHeight = 37;
    const int ControlButtonWidth = 28;
    const int ControlButtonHeight = 29;
    private const int ControlButtonHorizontalPadding = 5;
    private const int ControlButtonVerticalPadding = 4;

    /// <summary>
    /// Picks the longest time text that fits: "elapsed / total", then elapsed only, then empty with
    /// zero width. The returned width is subtracted from the space before the margin is computed.
    /// </summary>
    private (string text, float width) CalculateAppropriateElapsedTimeString(
        float widthForElapsedTime,
        DeviceIndependentFont elapsedTimeFont)
    {
        var movieDuration = video.MovieDuration;
        var moviePosition = TimeSpan.FromMilliseconds(Math.Min(movieDuration, ProjectFile.TimelineService.CurrentTime - video.GetActualStartTime()));
        var (time, timeAndDuration) = GetElapsedTimeStrings(moviePosition);
        
        var timeAndDurationString = timeAndDuration;
        // A throwaway 100x100 bitmap supplies a Graphics for MeasureString, so measuring does not
        // depend on the target surface.
        using var bmp = new Bitmap(100, 100);
        using var g = Graphics.FromImage(bmp);
        var widthOfElapsedTime = g.MeasureString(timeAndDurationString, elapsedTimeFont).Width;
        if (widthForElapsedTime >= widthOfElapsedTime) 
            return (timeAndDurationString, widthOfElapsedTime);

        var timeString = time;
        var widthOfElapsedTimeString = g.MeasureString(timeString, elapsedTimeFont).Width;
        if (widthForElapsedTime >= widthOfElapsedTimeString) 
            return (time, widthOfElapsedTimeString);

        return ("", 0); // EMPTY
    }
    /// <summary>
    /// A per-call snapshot of sizes and text; CalculateLayout always sets TimeString, so the
    /// null-forgiving initialiser is never observed.
    /// </summary>
    private sealed class ModernVideoControlsLayout
    {
        public string TimeString { get; set; } = null!;
        public float ControlHorizontalPadding { get; set; }
        public float ControlVerticalPadding { get; set; }
        public float ControlMargin { get; set; }
        public float ButtonWidth { get; set; }
        public float ButtonHeight { get; set; }
        public float ControlBarHeight { get; set; }
        public float SeekBarHeight { get; set; }
        public RectangleF DrawLocation { get; set; }
    }

    /// <summary>
    /// Parses the markup with HtmlAgilityPack and adds 1 to the width and height of every svg
    /// viewBox. OptionOutputOriginalCase keeps the attribute written as "viewBox" in the output.
    /// </summary>
    private static string AdjustSvgViewBox(string originalSvg)
    {
        var document = new HtmlDocument{ OptionOutputOriginalCase = true };
        document.LoadHtml(originalSvg);
        foreach (var node in document.DocumentNode.DescendantsAndSelf("svg"))
        {
            var viewBoxAttr = node.Attributes?["viewBox"];
            var viewBoxValue = viewBoxAttr?.Value;
            if (viewBoxValue != null)
            {
                // Accepts space, tab or comma separators and rejoins with single spaces, e.g. "10
                // 0 7 12.3" becomes "10 0 8 13.3". With fewer than four parts or an unparsable
                // width or height, the value is left as is.
                var parts = viewBoxValue.Split(new[] {' ', '\t', ','}, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 4)
                {
                    var hasWidth = float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var width);
                    var hasHeight = float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var height);
                    if (hasWidth && hasHeight)
                    {
                        parts[2] = (width + 1).ToString(CultureInfo.InvariantCulture);
                        parts[3] = (height + 1).ToString(CultureInfo.InvariantCulture);
                        viewBoxAttr!.Value = string.Join(" ", parts);
                    }
                }
            }
        }

        // Returns the document node's inner HTML, so any leading line break in the template is
        // kept.
        return document.DocumentNode.InnerHtml;
    }
}
#pragma warning restore format
