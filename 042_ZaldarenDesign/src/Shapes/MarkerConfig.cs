using System.Linq;
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Text.Forms;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Holds the publish-time settings for one marker callout: size, position, fills, rendered text and
/// optional media.
/// </summary>
public sealed class MarkerConfig
{
    public string Title
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }

    public Rectangle TitleBounds
    {
        get;
        set;
    }

    public Rectangle DescriptionBounds
    {
        get;
        set;
    }

    public int LabelWidth
    {
        get;
        set;
    }

    public int LabelHeight
    {
        get;
        set;
    }

    public int BorderWidth
    {
        get;
        set;
    }

    public MarkerPosition Position
    {
        get;
        set;
    }

    public bool MediaEnabled
    {
        get;
        set;
    }

    public MarkerPosition MediaAlign
    {
        get;
        set;
    }

    public MarkerConfigMedia Media
    {
        get;
        set;
    }

    public MarkerConfigFill BorderFill
    {
        get;
        set;
    }

    public MarkerConfigFill BgFill
    {
        get;
        set;
    }

    public DrawingTheme ThemeArgs { get; private set; }
    
    /// <summary>
    /// Moves a slide-space rectangle into the label content's space, whose origin sits below the
    /// title by the top content margin. With the title at left 100, bottom 40 and a margin of 10, a
    /// rect at (150, 80) becomes (50, 30).
    /// </summary>
    internal Rectangle SlidePosToContentPos(Rectangle bounds, bwObjExpandingLabel label, IMarkerShape marker)
    {
        var expandingPoint = new Point((int)marker.TotalTitleBounds.Left,
            (int)marker.TotalTitleBounds.Bottom + bwMargins.EXPANDING_LABEL_MARGIN_TOP_CONTENT);
        var copy = bounds;
        copy.Offset(-expandingPoint.X, -expandingPoint.Y);
        return copy;
    }

    /// <summary>
    /// Defaults used when the marker supplies nothing: a 218 by 218 label, a 1px border,
    /// right-middle position and no media.
    /// </summary>
    public MarkerConfig(DrawingTheme drawingTheme)
    {
        LabelWidth = 218;
        LabelHeight = 218;
        BorderWidth = 1;
        Position = MarkerPosition.RightCenter;
        Description = "";
        Title = "";
        MediaEnabled = false;
        MediaAlign = MarkerPosition.None;
        BgFill = new MarkerConfigFill();
        BorderFill = new MarkerConfigFill();
        ThemeArgs = drawingTheme;
    }

    /// <summary>
    /// Border and background each get exactly one branch, so each fill always ends with at least
    /// one stop, which SetContentColor needs to emit a colour.
    /// </summary>
    private static void ReadFillInfo(IMarkerShape marker, MarkerConfig config)
    {
        var appearance = marker.ContentAppearance;
        if (appearance.LineType == LineType.Gradient)
        {
            ReadGradientFill(appearance.GradientLine, config.BorderFill, config.ThemeArgs);
        }
        else if (appearance.LineType != LineType.None)
        {
            ReadSolidFill(appearance.SolidLine, config.BorderFill, config.ThemeArgs);
        }
        else if (appearance.LineType == LineType.None)
        {
            CreateEmptyFill(config.BorderFill);
        }

        if (appearance.FillType == FillType.Gradient)
        {
            ReadGradientFill(appearance.GradientFill, config.BgFill, config.ThemeArgs);
        }
        else if (appearance.FillType != FillType.None)
        {
            ReadSolidFill(appearance.SolidFill, config.BgFill, config.ThemeArgs);
        }
        else if (appearance.FillType == FillType.None)
        {
            CreateEmptyFill(config.BgFill);
        }
    }

    /// <summary>
    /// A no-line or no-fill case becomes one fully transparent white stop, so the player still
    /// receives a colour entry.
    /// </summary>
    private static void CreateEmptyFill(MarkerConfigFill fill)
    {
        fill.Stops.Add(0);
        fill.Alphas.Add(0);
        var hexcolor = ColorToHexString(System.Drawing.Color.White);
        fill.Colors.Add(hexcolor);
    }

    /// <summary>
    /// Alpha is scaled from 0 to 255 onto 0 to 100; for example 128 gives 50.
    /// </summary>
    private static void ReadSolidFill(ISolid solid, MarkerConfigFill fill, DrawingTheme drawingTheme)
    {
        var color = solid.Color.ToColor(drawingTheme);
        var hexcolor = ColorToHexString(color);
        var alpha = (int) Math.Round(color.A / 255f * 100);
        fill.Stops.Add(0);
        fill.Alphas.Add(int.Parse(alpha.ToString()));
        fill.Colors.Add(hexcolor);
    }

    /// <summary>
    /// Gradient positions are scaled from 0 to 100 onto 0 to 255, so 50 becomes 128; alpha uses the
    /// same 0 to 100 scale as solid fills.
    /// </summary>
    private static void ReadGradientFill(IGradient gradient, MarkerConfigFill fill, DrawingTheme drawingTheme)
    {
        foreach (var gradientStop in gradient.Stops)
        {
            var color = gradientStop.Color.ToColor(drawingTheme);
            var hexcolor = ColorToHexString(color);
            var alpha = (int) Math.Round(color.A / 255f * 100);
            var stop = (int) Math.Round(gradientStop.Position / 100f * 255f);
            fill.Stops.Add(int.Parse(stop.ToString()));
            fill.Alphas.Add(int.Parse(alpha.ToString()));
            fill.Colors.Add(hexcolor);
        }

        // The angle is truncated toward zero, not rounded.
        fill.Rotation = (int) gradient.Angle;
    }

    private static string ColorToHexString(Color color)
    {
        // Writes six hex digits of RGB with no alpha, since alpha is carried separately.
        return $"0x{color.ToRgb():X6}";
    }

    /// <summary>
    /// Builds the config from the marker's current state; text is rendered at the label width, as
    /// HTML for HTML5 output and Flash text otherwise.
    /// </summary>
    public static MarkerConfig FromMarker(bwSlideBase slide, IMarkerShape marker, IPlayerService service,
        bwStageObject markerObject, object context)
    {
        var d = new MarkerConfig(markerObject.DrawingTheme);
        d.LabelWidth = marker.LabelWidth;
        d.LabelHeight = marker.LabelHeight;

        // Border width stays 0 when the line is off, whatever width the line style holds.
        var borderWidth = 0;

        if (marker.ContentAppearance.LineType != LineType.None)
        {
            borderWidth = (int)Math.Round(marker.ContentAppearance.LineStyle.LineWidth);
        }

        d.BorderWidth = borderWidth;
        d.Position = marker.Position;

        if (!string.IsNullOrEmpty(marker.TitleRtf))
        {
            // Variable references are wrapped first so the formatted output keeps them as live
            // values.
            d.Title = WrapReferenceText(slide, marker, marker.TitleRtf, service, markerObject, context);
            using var titleTextNode = new TextEditor(marker as ITextHost);
            titleTextNode.LoadRtfOrState(d.Title);
            // The document scale must be set before formatting, or text renders at the editor's
            // scale.
            titleTextNode.Control.Document.Scale = marker.DocumentScaleFactor;
            d.Title = titleTextNode.Control.ToFormattedText(d.LabelWidth,
                service.Html5 ? TextConvertType.Html5 : TextConvertType.Flash);
        }

        if (!string.IsNullOrEmpty(marker.DescriptionRtf))
        {
            d.Description = WrapReferenceText(slide, marker, marker.DescriptionRtf, service, markerObject, context);
            using var descriptionTextNode = new TextEditor(marker as ITextHost);
            descriptionTextNode.LoadRtfOrState(d.Description);
            descriptionTextNode.Control.Document.Scale = marker.DocumentScaleFactor;
            d.Description = descriptionTextNode.Control.ToFormattedText(d.LabelWidth,
                service.Html5 ? TextConvertType.Html5 : TextConvertType.Flash);
        }

        d.TitleBounds = Rectangle.Truncate(marker.TitleBounds);
        d.DescriptionBounds = Rectangle.Truncate(marker.DescriptionBounds);

        ReadFillInfo(marker, d);

        if (marker.HasMedia)
        {
            d.MediaEnabled = true;
            d.MediaAlign = marker.MediaPosition;
            d.Media = MarkerConfigMedia.FromAsset(marker.MediaAsset, marker, service);
        }

        return d;
    }

    /// <summary>
    /// Returns the text unchanged when the project has no variable text or when wrapping reports no
    /// change.
    /// </summary>
    private static string WrapReferenceText(bwSlideBase slide, IMarkerShape marker, string text, IPlayerService service,
        bwStageObject markerObject, object context)
    {
        if (!marker.Project.Supports(ProjectFeature.VariableText))
        {
            return text;
        }

        var formattedValue = text;
        if (TextBox.WrapVariableText(
                marker.Project.Variables.GetVisibleVariableInfo(marker.Slide.RootSlide, true), ref formattedValue,
                service, markerObject, marker.GetAbsoluteKey(context)))
        {
            text = formattedValue;
        }

        return text;
    }

    /// <summary>
    /// Text content is written before media so that media takes the tab index that follows the text
    /// objects.
    /// </summary>
    public void WriteShapes(IPlayerService service,
        bwSlideBase slide,
        IMarkerShape marker,
        bwObjExpandingLabel container,
        IPlayerTimeline timeline,
        int depth,
        string relativeId,
        int startingTabIndex)
    {
        SetContentAppearance(marker, container);

        int tabIndexCounter = startingTabIndex;
        CreateTextContent(service, slide, marker, container, timeline, relativeId, ref tabIndexCounter);
        CreateMediaContent(service, slide, marker, depth, container, timeline, relativeId, tabIndexCounter);
    }

    private void SetContentAppearance(IMarkerShape marker, bwObjExpandingLabel container)
    {
        SetContentColor(container, "border", BorderFill);
        SetContentColor(container, "bg", BgFill);
    }

    private static void SetContentColor(bwObjExpandingLabel container, string colorid, MarkerConfigFill fillData)
    {
        // An empty fill adds no colour entry, so the player keeps its own default.
        if (fillData.Stops.Count > 0)
        {
            var fill = new bwFill();
            for (var index = 0; index < fillData.Stops.Count; index++)
            {
                // Rotation is the same for every stop.
                fill.Rotation = fillData.Rotation;

                var stop = fillData.Stops[index];
                var alpha = fillData.Alphas[index];
                var color = fillData.Colors[index];
                
                var colorstop = new bwColorStop();
                colorstop.ColorString = color;
                colorstop.Alpha = alpha;
                colorstop.Stop = stop;
                fill.FillItems.Add(colorstop);
            }

            container.AddColor(colorid, fill);
        }
    }

    private void CreateMediaContent(IPlayerService service,
        bwSlideBase slide,
        IMarkerShape marker,
        int depth,
        bwObjExpandingLabel container,
        IPlayerTimeline timeline,
        string relativeId,
        int mediaTabIndex)
    {
        if (MediaEnabled)
        {
            // DisplayBounds is converted in place, so this conversion runs once per call.
            Media.DisplayBounds = SlidePosToContentPos(Media.DisplayBounds, container, marker);

            switch (Media.MediaType)
            {
                // A media type other than video or image adds nothing.
                case "video":
                    // The video is switched to actual mode before its stage object is built.
                    marker.Video.Mode = VideoMode.Actual;
                    CreateVideoContent(service, marker, depth, slide, container, timeline, relativeId, mediaTabIndex);
                    break;
                case "image":
                    CreateImageContent(service, marker, depth, slide, container, timeline, relativeId, mediaTabIndex);
                    break;
            }
        }
    }

    private void CreateImageContent(IPlayerService service,
        IMarkerShape marker,
        int depth,
        bwSlideBase slide,
        bwObjExpandingLabel container,
        IPlayerTimeline timeline,
        string relativeId,
        int mediaTabIndex)
    {
        var image = marker.Picture.GetStageObject(service, slide);
        image.XPos = Media.DisplayBounds.X;
        image.YPos = Media.DisplayBounds.Y;
        image.Width = Media.DisplayBounds.Width;
        image.Height = Media.DisplayBounds.Height;
        image.Depth = depth;
        image.TabIndex = mediaTabIndex;
        container.AddObject(image);

        // Content objects are shown at time 0 so they are visible whenever the label opens.
        timeline.AddAction(0,
            PlayerUtils.GetShowAction(
                PlayerUtils.BuildPath(relativeId, image.Id), ""), null);
    }

    private void CreateVideoContent(IPlayerService service,
        IMarkerShape marker,
        int depth,
        bwSlideBase slide,
        bwObjExpandingLabel container,
        IPlayerTimeline timeline,
        string relativeId,
        int mediaTabIndex)
    {
        var videoObject = marker.Video.GetStageObject(service, slide);
        videoObject.XPos = Media.DisplayBounds.X;
        videoObject.YPos = Media.DisplayBounds.Y;
        videoObject.Width = Media.DisplayBounds.Width;
        videoObject.Height = Media.DisplayBounds.Height;
        videoObject.Depth = depth;
        videoObject.TabIndex = mediaTabIndex;
        container.AddObject(videoObject);

        var videoPath = PlayerUtils.BuildPath(relativeId, videoObject.Id);

        timeline.AddAction(0,
            PlayerUtils.GetShowAction(
                videoPath,
                ""), null);

        // Pausing and seeking to 0 at slide start keeps the video idle until the label opens.
        timeline.AddAction(0,
            new bwActMediaPause(videoPath, eValueType.str), null);

        timeline.AddAction(0,
            new bwActMediaSeek(videoPath, 0, eValueType.str), null);

        // Volume actions on slide start that point at the bare video id are changed to the full
        // path inside the label; only the last path segment is compared.
        var audioActions = slide.FindEvent(typeof(Bridgewater.Player.Events.Object.Slide.bwEvtSlideStart), true)
            .Actions
            .Actions.FindAll(x => x is bwActSetVolume)
            .Select(x => x as bwActSetVolume);

        var videoId = videoPath.Split('.').Last();
        foreach (var audioAction in audioActions)
        {
            if (audioAction.ObjectRef.Value == videoId)
            {
                audioAction.ObjectRef.Value = videoPath;
            }
        }

        if (Media.AutoPlay)
        {
            // With autoplay the video plays when the content opens and is paused and rewound when
            // it closes.
            var autoeVideoRestartEvent = new bwEvtCustomObject("contentincomplete");
            autoeVideoRestartEvent.AddAction(new bwActMediaPlay(videoObject.Id, eValueType.str));
            container.AddEvent(autoeVideoRestartEvent);
            var resetVideoEvent = new bwEvtCustomObject("contentoutcomplete");
            resetVideoEvent.AddAction(new bwActMediaPause(videoObject.Id, eValueType.str));
            resetVideoEvent.AddAction(new bwActMediaSeek(videoObject.Id, 0, eValueType.str));
            container.AddEvent(resetVideoEvent);
        }
        else
        {
            // Without autoplay the video is only paused and rewound when the content closes.
            var videoResetEvent = new bwEvtCustomObject("contentoutcomplete");
            videoResetEvent.AddAction(new bwActMediaPause(videoObject.Id, eValueType.str));
            videoResetEvent.AddAction(new bwActMediaSeek(videoObject.Id, 0, eValueType.str));
            container.AddEvent(videoResetEvent);
        }
    }

    private void CreateTextContent(
        IPlayerService service,
        bwSlideBase slide,
        IMarkerShape marker,
        bwObjExpandingLabel container,
        IPlayerTimeline timeline,
        string relativeId,
        ref int tabIndexCounter)
    {
        // Only the description goes into the label content; the title is not added here.
        if (marker.HasDescription)
        {
            var containerPos = SlidePosToContentPos(DescriptionBounds, container, marker);
            DescriptionBounds = containerPos;
            var descriptionTextNode = marker.DescriptionBox.GetStageObject(service, slide);
            if (descriptionTextNode.Data != null)
            {
                // The hotlink id is cleared for the description text inside the content.
                descriptionTextNode.Data.HotlinkId = string.Empty;
            }

            var panelLocation = Rectangle.Truncate(marker.Panel.Location);
            var displayRectangle = Rectangle.Truncate(marker.Panel.VirtualDisplayRectangle);

            // A panel with zero width or height adds no scroll area and no description.
            if (panelLocation.Width > 0 && panelLocation.Height > 0)
            {
                var descriptionAreaNode = new bwObjScrollArea(
                    $"content_scroll_{marker.UniqueKey}",
                    containerPos.Left,
                    containerPos.Top - (int)marker.Panel.AutoScrollPosition.Y,
                    panelLocation.Width,
                    panelLocation.Height,
                    0,
                    displayRectangle.Width,
                    displayRectangle.Height,
                    false);

                // The scroll area takes one tab index and its text the next, moving the shared
                // counter forward by two.
                descriptionAreaNode.TabIndex = tabIndexCounter;
                tabIndexCounter++;
                descriptionTextNode.TabIndex = tabIndexCounter;
                tabIndexCounter++;

                descriptionAreaNode.AddObject(descriptionTextNode);
                container.AddObject(descriptionAreaNode);

                timeline.AddAction(0,
                    PlayerUtils.GetShowAction(
                        PlayerUtils.BuildPath(relativeId, descriptionAreaNode.Id), ""), null);

                timeline.AddAction(0,
                    PlayerUtils.GetShowAction(
                        PlayerUtils.BuildPath(relativeId, descriptionAreaNode.Id, descriptionTextNode.Id), ""), null);
            }
        }
    }
}
