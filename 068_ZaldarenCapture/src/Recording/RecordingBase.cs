/*
 * Holds one captured screen recording and keeps its input events, capture rectangle, background
 * colour lookup, audio file names, thumbnail and movie metadata (size, frame count, frame rate)
 * together with a start/end frame window. A recording is filled either from a finished capture
 * through Initialize, from XML through ReadXElement, from binary serialization through
 * GetObjectData and the matching constructor, or from another recording through the copy
 * constructor. Movie metadata drives the frame/millisecond conversions. The geometry helpers map
 * screen points and rectangles into the capture region and then into a slide of a different size,
 * scaling down and centring as needed.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.InputEvents.Model.RawInputEvents;
using Zaldaren.Collections;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Package;
using Zaldaren.Runtime;
using Zaldaren.Windows.Forms;
using Zaldaren.Drawing;
using Microsoft.Extensions.Logging;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;
using InputEventsModel = Zaldaren.Capture.InputEvents.Model;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Derived classes supply LoadFromAsset and SaveToAsset and may override ExtractSounds,
/// LoadMovieInfo and FinalizeRecordingSession to change how a finished capture is turned into a
/// recording.
/// </summary>
[Serializable]
public abstract class RecordingBase : CollectionItem, IRecordingBase
{
    /// <summary>
    /// Taken from the screen recorder in Initialize. It is not written by CreateXElement or
    /// GetObjectData and not copied by the copy constructor, so it is only set on instances built
    /// from a capture or through FbrFilename.
    /// </summary>
    private string filename;
    private IInputEvents eventData;
    protected Rectangle recordingRect;
    private BackgroundColorLookup bglookup;
    private List<string> audiofilenames;
    private BitmapWrapper thumbnail;
    private int movieWidth;
    private int movieHeight;
    private int movieFrames;
    private int movieFramesPerSecond;

    public abstract bool LoadFromAsset();

    public abstract void SaveToAsset();

    public IBackgroundColorLookup BackgroundColorLookup
    {
        get => bglookup;
    }

    /// <summary>
    /// Each instance starts with a fresh value. Only ReadXElement replaces it, so
    /// binary-deserialized and copied recordings keep their own new guid and therefore a different
    /// TargetName.
    /// </summary>
    private Guid guid = Guid.NewGuid();
    private string name = "";
    private string applicationName = "";

    protected RecordingBase() { }

    /// <summary>
    /// Must run on an instance made with the parameterless constructor before anything reads its
    /// fields. An empty or null name falls back to the Desktop resource string.
    /// </summary>
    protected void Initialize(ScreenRecorder screenRecorder, IFlashbackEditor editor, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            name = Properties.Resources.Desktop;
        }

        this.name = name;

        filename = screenRecorder.Filename;
        eventData = screenRecorder.InputEvents;
        // Recording markers are folded into the recorder's input events object itself, not into a
        // copy made here.
        eventData.MergeMarkers(screenRecorder.RecordingMarkers);
        recordingRect = screenRecorder.RecordingRect.UnwrapLogical();
        bglookup = screenRecorder.BackgroundColorLookup;
        // Starts empty so GetAudioFilenames and serialization see a list even when ExtractSounds
        // is false and LoadMovieInfo leaves it alone.
        audiofilenames = [];

        LoadMovieInfo(editor);

        // Runs after LoadMovieInfo, so an override already sees frame count, frame rate and
        // thumbnail set.
        FinalizeRecordingSession(editor, screenRecorder.SelectedWindow,
            screenRecorder.RecordingFrameHandle,
            screenRecorder.RecordingControlsHandle);
    }

    protected RecordingBase(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    protected override XName XName => "rec";

    /// <summary>
    /// The media part name depends on guid, so reading and writing must agree on the guid for the
    /// thumbnail to be found again.
    /// </summary>
    private string TargetName => "R" + CommonUtils.GetUniqueKey(guid) + Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg);

    public override XElement CreateXElement(IXWriter writer)
    {
        var root = base.CreateXElement(writer);

        root.Add(new XAttribute("recG", guid),
            eventData.CreateXElement(writer, "eventData"),
            recordingRect.CreateXElement("recRect"),
            new XAttribute("startFrame", startFrame),
            new XAttribute("endFrame", endFrame),
            audiofilenames.CreateXElement("audioLst", item => new XElement("file", item)),
            bglookup.CreateXElement(writer, "bgLst"),
            new XAttribute("name", name),
            new XAttribute("appName", applicationName),
            new XElement("movie"
                , new XAttribute("w", movieWidth)
                , new XAttribute("h", movieHeight)
                , new XAttribute("frames", movieFrames)
                , new XAttribute("fps", movieFramesPerSecond)));

        // Without a thumbnail or a writer context no embedRef is written, and ReadXElement then
        // leaves the thumbnail null.
        if (thumbnail != null && writer.Context != null)
        {
            // When a part with this name already exists it is not written again, but the reference
            // is still added, so several writes share one JPEG stored at quality 75.
            if (!writer.Context.MediaDataPartExists(TargetName))
            {
                using Stream stream = ((IDataPart)writer.AddMediaDataPart(MediaDataPartType.Jpeg, TargetName)).Write();
                thumbnail.SaveAsJpg(stream, 75L);
            }
            root.Add(new XElement("embedRef", writer.AddMediaReference(TargetName)));
        }

        return root;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // The guid is read first because TargetName, used at the end of this method to find the
        // thumbnail, is built from it.
        guid = (Guid)xelement.Attribute("recG");
        eventData = new InputEventsModel.InputEvents(xelement.Element("eventData"), context);
        recordingRect = xelement.Element("recRect").ToRectangle();
        startFrame = (int)xelement.Attribute("startFrame");
        endFrame = (int)xelement.Attribute("endFrame");
        name = (string)xelement.Attribute("name");
        applicationName = (string)xelement.Attribute("appName");

        XElement movie = xelement.Element("movie");
        movieWidth = (int)movie.Attribute("w");
        movieHeight = (int)movie.Attribute("h");
        movieFrames = (int)movie.Attribute("frames");
        movieFramesPerSecond = (int)movie.Attribute("fps");

        audiofilenames = xelement.Element("audioLst").ToList(item => item.Value);

        bglookup = new BackgroundColorLookup(xelement.Element("bgLst"), context);

        // The embedRef content is not read; the thumbnail is looked up by TargetName alone and
        // stays unchanged if no such part exists.
        if (xelement.HasElement("embedRef"))
        {
            if (context.GetMediaDataPart(TargetName) is { } dataPart)
            {
                thumbnail = dataPart.GetWrappedImage();
            }
        }
    }

    /// <summary>
    /// Binary deserialization counterpart of GetObjectData, reading the same keys it writes. The
    /// guid and filename are not restored. For each call that takes a second argument, the field's
    /// current value is passed as that argument.
    /// </summary>
    protected RecordingBase(SerializationInfo info, StreamingContext context)  
        : base(info, context)
    {
        eventData = (InputEventsModel.InputEvents)info.GetValue(nameof(eventData), typeof(InputEventsModel.InputEvents));
        recordingRect = (Rectangle)info.GetValue(nameof(recordingRect), typeof(Rectangle));
        startFrame = info.GetInt32(nameof(startFrame), startFrame);
        endFrame = info.GetInt32(nameof(endFrame), endFrame);
        audiofilenames = (List<string>)info.GetValue(nameof(audiofilenames), typeof(List<string>));
        bglookup = (BackgroundColorLookup)info.GetValue(nameof(bglookup), typeof(BackgroundColorLookup));
        name = info.GetString(nameof(name), name);
        applicationName = info.GetString(nameof(applicationName), applicationName);

        // The four movie values are read through TryGetInt32, passing the field's current value,
        // zero at this point, as the second argument.
        movieWidth = info.TryGetInt32(nameof(movieWidth), movieWidth);
        movieHeight = info.TryGetInt32(nameof(movieHeight), movieHeight);
        movieFrames = info.TryGetInt32(nameof(movieFrames), movieFrames);
        movieFramesPerSecond = info.TryGetInt32(nameof(movieFramesPerSecond), movieFramesPerSecond);

        // A plain Bitmap stored under the thumbnail key is re-encoded as JPEG into a memory stream
        // and wrapped; a stored BitmapWrapper is used as is; anything else leaves the thumbnail
        // null.
        var obj = info.TryGetValue(nameof(thumbnail), typeof(object));
        if (obj is Bitmap bmp)
        {
            var ms = new NativeMemoryStream();
            bmp.Save(ms, ImageFormat.Jpeg);
            ms.Position = 0;
            thumbnail = new BitmapWrapper(ms, false);
        }
        else if (obj is BitmapWrapper bmpWrap)
        {
            thumbnail = bmpWrap;
        }
    }

    /// <summary>
    /// The guid and filename are not copied, so the copy has its own guid. Input events, audio list
    /// and background lookup go through ObjectCloner with the same copy options.
    /// </summary>
    protected RecordingBase(RecordingBase other, CopyOptions copyOptions)
    {
        eventData = ObjectCloner.CloneMember(other.InputEvents, copyOptions);
        recordingRect = other.recordingRect;
        startFrame = other.startFrame;
        endFrame = other.endFrame;
        audiofilenames = ObjectCloner.CloneMember(other.audiofilenames, copyOptions);
        bglookup = ObjectCloner.CloneMember(other.bglookup, copyOptions);
        name = other.name;
        applicationName = other.applicationName;
        movieWidth = other.movieWidth;
        movieHeight = other.movieHeight;
        movieFrames = other.movieFrames;
        movieFramesPerSecond = other.movieFramesPerSecond;
        // This may replace and dispose the source's own thumbnail before it is shared or
        // deep-copied.
        other.MakeThumbnailSerializable();
        if(other.thumbnail != null) 
        { 
            // Without the DeepCopy flag both recordings hold the same BitmapWrapper instance.
            thumbnail = copyOptions.HasFlag(CopyOptions.DeepCopy) ? 
                (BitmapWrapper)other.thumbnail.DeepCopy() : other.thumbnail;
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(nameof(eventData), eventData);
        info.AddValue(nameof(recordingRect), recordingRect);
        info.AddValue(nameof(startFrame), startFrame);
        info.AddValue(nameof(endFrame), endFrame);
        info.AddValue(nameof(audiofilenames), audiofilenames);
        info.AddValue(nameof(bglookup), bglookup);
        info.AddValue(nameof(name), name);
        info.AddValue(nameof(applicationName), applicationName);
        info.AddValue(nameof(movieWidth), movieWidth);
        info.AddValue(nameof(movieHeight), movieHeight);
        info.AddValue(nameof(movieFrames), movieFrames);
        info.AddValue(nameof(movieFramesPerSecond), movieFramesPerSecond);

        // Runs just before the thumbnail is added so that the stored object has passed the
        // DeepCopy check or been rebuilt.
        MakeThumbnailSerializable();
        info.AddValue(nameof(thumbnail), thumbnail);
    }

    /// <summary>
    /// Tests the thumbnail with a throwaway DeepCopy. If that throws, it is rebuilt through the
    /// BitmapWrapper copy constructor and the old wrapper is disposed, so the field then holds a
    /// new object.
    /// </summary>
    private void MakeThumbnailSerializable()
    {
        if (thumbnail != null)
        {
            try
            {
                // Quick test to see if the image can be serialized
                using var clonedImage = thumbnail.DeepCopy();
            }
            catch
            {
                BitmapWrapper jpg = new BitmapWrapper(thumbnail);
                thumbnail.Dispose();
                thumbnail = jpg;
            }
        }
    }

    /// <summary>
    /// Gets/Sets the name of the recording
    /// </summary>
    public string Name
    {
        get => name;
        set => name = value;
    }

    /// <summary>
    /// Gets the thumbnail of the recording.
    /// </summary>
    public BitmapWrapper Thumbnail
    {
        get => thumbnail;
        private set => thumbnail = value;
    }

    /// <summary>
    /// Gets the width of the original recording
    /// </summary>
    /// <value>The width.</value>
    public int MovieWidth
    {
        get => movieWidth;
        private set => movieWidth = value;
    }

    /// <summary>
    /// Gets the height of the original recording
    /// </summary>
    /// <value>The height.</value>
    public int MovieHeight
    {
        get => movieHeight;
        private set => movieHeight = value;
    }

    /// <summary>
    /// Gets the number of frames that are in the original recording
    /// </summary>
    public int MovieFrames
    {
        get => movieFrames;
        private set => movieFrames = value;
    }

    /// <summary>
    /// Gets the number of frames per second of the original recording
    /// </summary>
    public int MovieFramesPerSecond
    {
        get => movieFramesPerSecond;
        private set => movieFramesPerSecond = value;
    }

    /// <summary>
    /// Gets the total duration, in milliseconds, of the recording
    /// </summary>
    public int Duration
    {
        // Measured from the clamped StartFrame to MovieFrames, not to EndFrame.
        get => CalcDuration(StartFrame, MovieFrames);
    }

    /// <summary>
    /// Calculates the duration of a video given startframe to endframe
    /// </summary>
    public int CalcDuration(int startframe, int endframe)
    {
        // The frame difference is divided by the frame rate and rounded to whole milliseconds; for
        // example, frames 0 to 300 at 30 fps give 300 / 30 * 1000 = 10000.
        return (int)Math.Round((float)(endframe - startframe) / (float)MovieFramesPerSecond * 1000.0F);
    }

    /// <summary>
    /// Returns the number of milliseconds for a given frame
    /// in the recording
    /// </summary>
    public int FrameAsTime(int frame)
    {
        return InternalFrameAsTime(frame);
    }

    /// <summary>
    /// Returns the number of milliseconds for a given frame
    /// in the recording
    /// </summary>
    private int InternalFrameAsTime(int frame)
    {
        // Truncates instead of rounding: frame 1 at 30 fps gives 33.33, which becomes 33, and
        // frame 45 gives exactly 1500.
        return (int)((float)frame / (float)MovieFramesPerSecond * 1000.0F); // don't round it this is an absolute time for a specific frame
    }

    /// <summary>
    /// Returns the number of frames (for a certain offset) in the movie for time in milliseconds.
    /// </summary>
    public int TimeAsFrame(int frameOffset, int time)
    {
        // time * MovieFramesPerSecond is multiplied in int arithmetic before the float division.
        // Math.Round rounds halves to even: 50 ms at 30 fps gives 1.5, which becomes 2, and 1000
        // ms gives 30.
        return (int)Math.Round((time * MovieFramesPerSecond / 1000.0F), 0) + frameOffset;
    }

    /// <summary>
    /// Returns the number of frames in the movie for time in milliseconds.
    /// </summary>
    public int TimeAsFrame(int time)
    {
        return (int)Math.Round((time * MovieFramesPerSecond / 1000.0F), 0);
    }

    /// <summary>
    /// Makes the control rectangle relative to the recording rectangle's origin and then fits it
    /// into the slide. Width and height are only changed by the later scaling step.
    /// </summary>
    public Rectangle ControlLocationToScreenLocation(Size slidesize, Rectangle recordingRectangle, Rectangle controlLocation)
    {
        Point point = ScreenToRecordingRegion(controlLocation.Location, recordingRectangle);
        Rectangle rect = controlLocation;
        rect.X = point.X;
        rect.Y = point.Y;
        return ControlLocationToSlideLocationWork(slidesize, recordingRectangle.Size, rect);
    }

    public Point PointToScreenLocation(Size slidesize, Rectangle recordingRectangle, Point point)
    {
        point = ScreenToRecordingRegion(point, recordingRectangle);
        return PointToSlideLocationWork(slidesize, recordingRectangle.Size, point);
    }

    public Point ClientPointToScreenLocation(Size slidesize, Size recordingsize, Point point)
    {
        return PointToSlideLocationWork(slidesize, recordingsize, point);
    }

    /// <summary>
    /// Uses the rectangle returned by ShrinkRectangleToFit twice: its size, when it differs from
    /// the recording size, sets the per-axis scale factors, and its location is added as the offset
    /// of the fitted recording inside the slide.
    /// </summary>
    private Point PointToSlideLocationWork(Size slidesize, Size recordingsize, Point point)
    {
        Size origRecordingSize = recordingsize;
        Rectangle tempslide = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, slidesize),
            new Rectangle(Point.Empty, recordingsize));
        recordingsize = tempslide.Size;
        if (origRecordingSize != recordingsize)
        {
            // If the original recording is bigger than the template resize it up proportionally
            float scalew = (float)recordingsize.Width / (float)origRecordingSize.Width;
            float scaleh = (float)recordingsize.Height / (float)origRecordingSize.Height;
            point.X = (int)(point.X * scalew);
            point.Y = (int)(point.Y * scaleh);
        }
        point.X += tempslide.X;
        point.Y += tempslide.Y;
        return point;
    }

    private Rectangle ControlLocationToSlideLocationWork(Size slidesize, Size recordingsize, Rectangle controllocation)
    {
        Size origRecordingSize = recordingsize;
        // Scales only when the recording is larger than the slide on some axis. For example, with
        // an 800x600 slide and a 1920x1080 recording, the size becomes 800x450 and a control at
        // (960,540) becomes (400,225).
        if (recordingsize.Width > slidesize.Width || recordingsize.Height > slidesize.Height)
        {
            recordingsize = Size.Round(RecordingBase.GetProperAspectSize(slidesize, recordingsize));
            if (origRecordingSize != recordingsize)
            {
                // If the original recording is bigger than the template resize it up proportionally
                float scalew = (float)recordingsize.Width / (float)origRecordingSize.Width;
                float scaleh = (float)recordingsize.Height / (float)origRecordingSize.Height;
                controllocation.Width = (int)(controllocation.Width * scalew);
                controllocation.Height = (int)(controllocation.Height * scaleh);
                controllocation.X = (int)(controllocation.X * scalew);
                controllocation.Y = (int)(controllocation.Y * scaleh);
            }
        }
        Rectangle tempslide = new Rectangle(0, 0, recordingsize.Width, recordingsize.Height);
        // Rect represents the control size we are trying to fit into
        tempslide = RecordingBase.RelativeCenter(new Rectangle(0, 0, slidesize.Width, slidesize.Height), tempslide);
        controllocation.X += tempslide.X;
        controllocation.Y += tempslide.Y;
        return controllocation;
    }

    private static Rectangle RelativeCenterVertically(Rectangle rect, Rectangle r)
    {
        // Halves are rounded to even, so a height of 601 gives 300.5, which becomes 300.
        int center = (int)Math.Round(rect.Height / (float)2);
        int center_r = (int)Math.Round(r.Height / (float)2);
        int top = rect.Y + (center - center_r);
        return new Rectangle(r.X, top, r.Width, r.Height);
    }

    private static Rectangle RelativeCenterHorizontally(Rectangle rect, Rectangle r)
    {
        int middle1 = (int)Math.Round(rect.Width / (float)2);
        int middle2 = (int)Math.Round(r.Width / (float)2);
        return new Rectangle(rect.X + (middle1 - middle2), r.Y, r.Width, r.Height);
    }

    private static Rectangle RelativeCenter(Rectangle rect, Rectangle r)
    {
        r = RelativeCenterHorizontally(rect, r);
        r = RelativeCenterVertically(rect, r);
        return r;
    }

    public static SizeF GetProperAspectSize(SizeF trySize, Size actualSize)
    {
        // Keeps actualSize's aspect ratio and fixes the axis with the larger shrink factor. For
        // example, trying 800x600 with 1920x1080 gives scalew 2.4 and scaleh 1.8, so the width
        // becomes 800 and the height 800 / 1.78 = 450.
        float aspect = (float)actualSize.Width / (float)actualSize.Height;
        float scalew = actualSize.Width / trySize.Width;
        float scaleh = actualSize.Height / trySize.Height;
        SizeF theSize = SizeF.Empty;

        if (scalew > scaleh)
        {
            theSize.Width = trySize.Width;
            theSize.Height = theSize.Width / aspect;
        }
        else
        {
            theSize.Height = trySize.Height;
            theSize.Width = theSize.Height * aspect;
        }

        return theSize;
    }

    /// <summary>
    /// Inverse of ScreenToRecordingRegion: it adds the rectangle's origin back onto a point the
    /// other method moved.
    /// </summary>
    public Point RecordingRegionToScreen(Point point, Rectangle recordingRect)
    {
        point.Offset(recordingRect.X, recordingRect.Y);
        return point;
    }

    public Point ScreenToRecordingRegion(Point p, Rectangle recordingRect)
    {
        return new Point(p.X - recordingRect.X, p.Y - recordingRect.Y);
    }

    public string FbrFilename
    {
        get => filename;
        protected set => filename = value;
    }

    /// <summary>
    /// When true, LoadMovieInfo replaces the audio list with the names returned by
    /// ExtractSoundFromMovie.
    /// </summary>
    protected virtual bool ExtractSounds
    {
        get { return false; }
    }

    /// <summary>
    /// Loads the movie information into the properties of this class from
    /// the original Flashback Recorder movie
    /// </summary>
    public virtual void LoadMovieInfo(IFlashbackEditor editor)
    {
        // Fills the movie metadata from the editor and resets the frame window to the full movie,
        // 0 through FrameCount.
        MovieFrames = editor.FrameCount;
        MovieFramesPerSecond = editor.FramesPerSecond;

        Size s = editor.MovieSize;
        MovieWidth = s.Width;
        MovieHeight = s.Height;

        // StartFrame is set before the thumbnail is taken, because the thumbnail comes from that
        // frame.
        StartFrame = 0;
        EndFrame = editor.FrameCount;
        Thumbnail = editor.GetScreenshotFromFrame(StartFrame, false);

        if (ExtractSounds)
        {
            // Extract the embedded audio's file names
            audiofilenames = editor.ExtractSoundFromMovie();
        }

        editor.SetConstantFrameRate();

        Loggers.Capture.LogInformation("Movie Recording Complete, " +
            "Start Frame = {StartFrame}", StartFrame);
    }

    /// <summary>
    /// Finishes recording the session for the recording any chores that need to happen when
    /// recording is finished.
    /// </summary>
    protected virtual void FinalizeRecordingSession(IFlashbackEditor editor, IntPtr selectedWindowHandle,
        IntPtr recordingFrameHandle, IntPtr recordingControlsHandle)
    {
    }

    public IInputEvents InputEvents
    {
        get => eventData;
    }

    public Size RecordingSize
    {
        get => recordingRect.Size;
    }

    /// <summary>
    /// Gets/Sets the start frame for this recording. Frames before
    /// this frame will be cut out.
    /// </summary>
    public int StartFrame
    {
        // Negative stored values read as 0. The setter also clamps, but ReadXElement, the binary
        // constructor and the copy constructor write the field directly.
        get => Math.Max(startFrame, 0);
        private set
        {
            if (startFrame != value)
            {
                // The comparison is made before clamping, so setting -5 when the field is already
                // 0 still writes 0 again.
                startFrame = Math.Max(value, 0);
            }
        }
    }

    /// <summary>
    /// Gets/Sets the end frame for this recording. Frames after
    /// this frame will be cut out.
    /// </summary>
    public int EndFrame
    {
        get => endFrame;
        private set
        {
            if (endFrame != value)
            {
                endFrame = Math.Min(endFrame, MovieFrames);
                endFrame = value;
            }
        }
    }

    private int startFrame;
    private int endFrame;

    /// <summary>
    /// Disposes the thumbnail this instance holds, which a shallow copy may share with another
    /// recording.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        eventData?.Dispose();

        thumbnail?.Dispose();
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller also change this recording's
    /// audio list.
    /// </summary>
    public virtual List<string> GetAudioFilenames()
    {
        return audiofilenames;
    }
}
