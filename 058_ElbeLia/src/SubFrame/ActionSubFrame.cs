/*
 * Defines a screen-recording video shape that stays at the bottom of a slide, has no size handles
 * or border, and plays its recording in the published player. Initialize binds it to a slide and a
 * recording, then computes its location from the slide size and the recording size. Its pause
 * settings, saved trigger Guids and recording rectangle are carried together through copying, XML
 * and binary serialization. At publish time it supplies its own layer, time-layer context, stage
 * object and timeline actions, and encodes the recording to MP4 at the mask size.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using static Zaldaren.Design.Shapes.Controls.Video;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using ElbeLia.Capture;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace ElbeLia.SubFrame;

[Serializable]
public sealed class ActionSubFrame : FlashbackVideo, IActionSubFrameShape, ITime
{
    public const string LocalName = "actSubFrm";
    private bool usesPauseFrame;
    private int pauseFrame;
    /// <summary>
    /// Guids of the triggers captured by SaveMediaCompleteTriggerReferences; null until that call,
    /// or until XML containing a media element is read.
    /// </summary>
    private List<Guid> mediaTriggers;
    /// <summary>
    /// Starts empty; set through RecordingRectangle, which Initialize uses, and carried by the copy
    /// constructor and both serializers.
    /// </summary>
    Rectangle recordingRectangle = Rectangle.Empty;
    /// <summary>
    /// Fixed resource string returned by Name, DisplayName and DefaultTypeName alike.
    /// </summary>
    private readonly string shapeName = CaptureResources.Resources.ScreenRecordingAction;

    #region Contructors

    public ActionSubFrame()
    {
    }

    /// <summary>
    /// The trigger list is cloned through ObjectCloner with the same copy options, while the flag,
    /// frame and rectangle are value types copied as they are.
    /// </summary>
    public ActionSubFrame(ActionSubFrame other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        usesPauseFrame = other.usesPauseFrame;
        pauseFrame = other.pauseFrame;
        mediaTriggers = ObjectCloner.CloneMember(other.mediaTriggers, copyOptions);
        recordingRectangle = other.recordingRectangle;
    }

    public ActionSubFrame(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion

    protected override XName XName => LocalName;

    /// <summary>
    /// Order matters: the base Initialize sets the slide and recording that InitializeLocation
    /// reads at the end. Setting Play to Automatically is what later makes AddPlayerEventsCore
    /// schedule a play action.
    /// </summary>
    public void Initialize(ISlideBase slide, IRecording recording, Rectangle recordingRectangle)
    {
        Initialize(slide, recording, false);
        UseHandCursor = false;

        Play = PlayMovie.Automatically;
        RecordingRectangle = recordingRectangle;

        var backgroundPicture = (slide as IStorylineRecordingSlide)?.BackgroundPicture;

        InitializeLocation();
    }

    public Rectangle RecordingRectangle
    {
        get { return recordingRectangle;}
        set { recordingRectangle = value; }
    }

    /// <summary>
    /// Fits the shape using a slide-sized rectangle and a recording-sized rectangle, both anchored
    /// at the origin, so Slide and Recording must already be set.
    /// </summary>
    public void InitializeLocation()
    {
        Location = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, Slide.Size),
            new Rectangle(Point.Empty, Recording.RecordingSize));
    }

    /// <summary>
    /// Returns the image's larger side, e.g. 1280 for a 1280x720 image.
    /// </summary>
    protected override int? GetMaxImageSizeOverride(Image image)
    {
        return Math.Max(image.Width, image.Height);
    }

    public override ITimeLayerContext CreateTimeLayerContext(ITimeLayerContextCollection timeLayerContexts)
    {
        return new ActionSubFrameTimeLayerContext(timeLayerContexts);
    }

    public override ExportUse ExportUse => ExportUse.None;

    protected override Type LayerType => typeof(ActionSubFrameLayer);

    public override bool KeepOnBottom => true;

    protected override Type TimeLayerContextType => typeof(ActionSubFrameTimeLayerContext);

    /// <summary>
    /// The timeline interface reports Interactive, while the public CanShow further down is always
    /// false; ActionSubFrameLayer and AddPlayerEventsCore read this interface value.
    /// </summary>
    bool ITime.CanShow => Interactive;

    public override string PluralTriggerDescription => CaptureResources.Resources.TheScreenRecordingActions;

    public override bool CompressOnPublish => false;

    protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
    {
        return new ActionSubFrameLayer(layers, shape) {SizeHandles = Handles.None, PaintBorder = false};
    }

    protected override string DefaultTypeName => shapeName;

    /// <summary>
    /// The getter always returns shapeName, so a value assigned here is stored on the base but
    /// never reflected by this property.
    /// </summary>
    public override string Name
    {
        get => shapeName;
        set => base.Name = value;
    }

    public override string DisplayName => shapeName;

    public override MouseCursorVisibility MouseCursorVisibility => ShowMouse ? MouseCursorVisibility.Show: MouseCursorVisibility.Hide;

    /// <summary>
    /// On a slide that is an IActionContainer, publishing also requires ShowAnimation; on any other
    /// slide the base rule applies alone.
    /// </summary>
    public override bool CanPublish
    {
        get
        {
            if (Slide is not IActionContainer action) return base.CanPublish;
            return base.CanPublish && action.ShowAnimation;
        }
    }

    /// <summary>
    /// Appends an action element with the pause flag, pause frame, rectangle and, when the list is
    /// not null, a media element of Guids; LINQ to XML skips the null content.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XElement("action",
            new XAttribute("usePause", usesPauseFrame),
            new XAttribute("pauseFrame", pauseFrame),
            mediaTriggers?.CreateXElement("media", item => new XElement("g", item)),
            recordingRectangle.CreateXElement("rect")));
        return element;
    }

    /// <summary>
    /// Reads back the action element written by CreateXElement; the non-nullable attribute casts
    /// expect usePause and pauseFrame to be present, and the trigger list stays null when there is
    /// no media element.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var actionElement = xelement.Element("action");
        usesPauseFrame = (bool)actionElement.Attribute("usePause");
        pauseFrame = (int)actionElement.Attribute("pauseFrame");
        mediaTriggers = actionElement.HasElement("media") ? actionElement.Element("media").ToList(item => (Guid)item) : default;
        recordingRectangle = actionElement.Element("rect").ToRectangle();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("usesPauseFrame", usesPauseFrame);
        info.AddValue("pauseFrame", pauseFrame);
        info.AddValue("mediaTriggers", mediaTriggers);
        info.AddValue("recordingRectangle", recordingRectangle);
    }

    private ActionSubFrame(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Handles a single serialization entry: the base gets the first chance, then the entry is
    /// matched by field name; false means no field here claims it.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        if (Serialization.GetBoolean(entry, c, nameof(usesPauseFrame), ref usesPauseFrame))
            return true;

        if (Serialization.GetInt32(entry, c, nameof(pauseFrame), ref pauseFrame))
            return true;

        object value;
        if ((value = Serialization.GetValue(entry, nameof(mediaTriggers))) != null)
        {
            mediaTriggers = (List<Guid>)value;
            return true;
        }

        if ((value = Serialization.GetValue(entry, nameof(recordingRectangle))) != null)
        {
            recordingRectangle = (Rectangle)value;
            return true;
        }

        return false;
    }

    protected override bool IsBackgroundVideo => true;

    protected override bool PublishMediaToggleOnKeyPress => false;

    protected override bool IgnoreAudio => true;

    #region Properties

    public bool UsesPauseFrame
    {
        get { return usesPauseFrame; }
        set { usesPauseFrame = value; }
    }

    public int PauseFrame
    {
        get { return pauseFrame; }
        set { pauseFrame = value; }
    }

    #endregion

    #region Overrides

    protected override VideoPublishArgs CreateVideoPublishArgsInstance(IVideoAsset videoAsset)
    {
        return new ActionSubFrameVideoPublishArgs(videoAsset, this, MaskSize);
    }

    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);
        // Depth 2, against depth 1 used by BackgroundPicture.
        args.StageObject.Depth = 2;
    }

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        var o = base.CreateStageObjectInstance(service, slide);
        // Only video stage objects get CaptureAnimation; other types are returned unchanged.
        if (o is bwObjVideo video)
            video.CaptureAnimation = true;
        return o;
    }

    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine,
        bwStageObject stageObj)
    {
        var key = UniqueKey;
        // When interactive, the shape gets a show action and a media pause at time 0, so it is
        // visible but not yet playing.
        if (((ITime)this).CanShow)
        {
            timeLine.AddAction(0, PlayerUtils.GetShowAction(key));
            timeLine.AddAction(0, new bwActMediaPause(key, eValueType.str));
        }

        // Automatic play starts at the time layer's start time, not at 0.
        if (Play == PlayMovie.Automatically)
            timeLine.AddAction(TimeLayerContext.StartTime, new bwActMediaPlay(key, eValueType.str));
    }

    #endregion

    public override bool CanShow => false;

    #region Publish sub frame methods

    /// <summary>
    /// Rebuilds the published video asset first, so the dirty mark covers the new asset.
    /// </summary>
    public void UpdateSubFrames()
    {
        CreatePublishedVideoAsset();
        MakeDirty(true);
    }

    public void SaveMediaCompleteTriggerReferences()
    {
        // Replaces any earlier list with the current triggers' Guids in enumeration order; with no
        // triggers it becomes an empty list rather than null.
        mediaTriggers = new List<Guid>();
        foreach (ITriggerBase item in Triggers)
            mediaTriggers.Add(item.Guid);
    }

    public void SetPosterImage(Bitmap slideBackground)
    {
        // Under ThumbnailLocker, the original thumbnail comes from the background only when none
        // exists, while the displayed thumbnail is always replaced and marked Internal; the using
        // block disposes the fetched original.
        lock (ThumbnailLocker)
        {
            using (var original = GetOriginalThumbnail())
            {
                if (original?.Image is null)
                {
                    SetOriginalThumbnail(slideBackground);
                }
            }

            SetThumbnail(slideBackground);
            ThumbnailType = ThumbnailType.Internal;
        }
    }

    public bool SupportsFineTuning => true;

    #endregion

    #region Nested type: ActionSubFrameVideoPublishArgs

    private sealed class ActionSubFrameVideoPublishArgs : VideoPublishArgs
    {
        public override string GetFlvToMp4EncodingString(string input, string output, int crf, int bitrate, Size size)
        {
            // Encodes the recording to MP4 with the mask size; the quality, bitrate and size arguments are ignored.
            return FLVConversion.GetEncodingString(input, output, MaskSize, ExportVideoFormat.H264MP4, MediaInfoReader.ReadMediaInfo(input));
        }

        internal ActionSubFrameVideoPublishArgs(IVideoAsset videoAsset, IActionSubFrameShape videoShape,
            Size maskSize) : base(videoAsset, videoShape)
        {
            // Stores the mask size that GetFlvToMp4EncodingString hands to the encoder.
            MaskSize = maskSize;
        }
    }

    #endregion
}
