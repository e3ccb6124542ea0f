/*
 * Mouse cursor shape for recording slides. The Initialize(ISlideBase) override sets the name, type
 * name, an accelerated and curved path and a 2500 duration. The internal overloads first run
 * Initialize(slide, numClicks), then take the cursor id and, where available, the size from
 * recording data. They place the cursor either at an absolute point or through SetCursorPosition.
 * The copy, XML and serialization constructors only forward to the base.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;

namespace ElbeLia.Shapes;

[Serializable]
public sealed class RecordingMouseCursorShape : MouseCursorShape, IRecordingMouseCursorShape
{
    public const string LocalName = "recMouse";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        Name = "Mouse Cursor";
        TypeName = "Mouse Cursor";
        cursorAccelerated = true;
        pathCurved = true;
        Duration = 2500; // Default to 2.5 seconds for this widget.
    }

    /// <summary>
    /// Size comes from the recorded cursor's icon and is skipped when there is no cursor or icon
    /// image; the position always goes through SetCursorPosition. With a null slide, only
    /// Initialize(slide, numClicks) runs.
    /// </summary>
    internal void Initialize(IStorylineRecordingSlide slide, int numClicks, Capture.Recording.RecordingCursorInfo cursorInfo)
    {
        Initialize(slide, numClicks);

        if (slide != null)
        {
            CursorID = cursorInfo.CursorId;

            if (cursorInfo.Cursor != null)
            {
                using (var cursorImage = cursorInfo.Cursor.GetIcon())
                {
                    var image = cursorImage?.Image;

                    if (image != null)
                    {
                        lock (cursorInfo.Cursor.SyncRoot)
                        {
                            Width = image.Width;
                            Height = image.Height;
                        }
                    }
                }
            }
            this.SetCursorPosition(slide, numClicks, cursorInfo.Location);
        }
    }

    /// <summary>
    /// The cursor's lock is held for the id, size and position steps together; absolute places Left
    /// and Top at cursorPosition, otherwise the point is treated like a recorded one.
    /// </summary>
    internal void Initialize(IStorylineRecordingSlide slide, int numClicks, Capture.Recording.RecordingCursorInfo cursorInfo, Point cursorPosition, bool absolute)
    {
        Initialize(slide, numClicks);

        if (slide != null)
        {
            lock (cursorInfo.Cursor.SyncRoot)
            {
                CursorID = cursorInfo.CursorId;

                using (var cursorImage = cursorInfo.Cursor.GetIcon())
                {
                    var image = cursorImage?.Image;

                    if (image != null)
                    {
                        Width = image.Width;
                        Height = image.Height;
                    }
                }

                if (absolute)
                {
                    Left = cursorPosition.X;
                    Top = cursorPosition.Y;
                }
                else
                {
                    this.SetCursorPosition(slide, numClicks, cursorPosition);
                }
            }
        }
    }

    /// <summary>
    /// The position is always absolute here and no size is read from the cursor.
    /// </summary>
    internal void Initialize(IStorylineRecordingSlide slide, int numClicks, ICursorImageInfo cursorInfo, System.Drawing.Point cursorPosition)
    {
        Initialize(slide, numClicks);

        if (slide != null)
        {
            CursorID = cursorInfo.Id;
            Left = cursorPosition.X;
            Top = cursorPosition.Y;
        }
    }

    public RecordingMouseCursorShape()
    {
    }

    public RecordingMouseCursorShape(RecordingMouseCursorShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RecordingMouseCursorShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    void SetCursorPosition(IStorylineRecordingSlide slide, int numClicks, Point position)
    {
        if (numClicks > 0)
        {
            // Clicked cursor is relative to the recorded window...
            this.SetEndPosition(position);
        }
        else
        {
            // Idle cursor is absolute...
            var slideToUse = this.PreviousClickSlide as IStorylineRecordingSlide;
            // With no earlier click slide, the cursor goes to the slide centre, e.g. 1280x720
            // gives (640,360). Halves round to even, so a width of 1279 also gives 640.
            if (slideToUse == null)
            {
                this.EndPosition = new Point(
                    (int)System.Math.Round(slide.Size.Width / 2f, 0), 
                    (int)System.Math.Round((slide.Size.Height) / 2f, 0));
            }
            else
            {
                this.EndPosition = this.EndPositionForSlide(slideToUse);
            }
        }
    }

    #region ISerializable Members

    private RecordingMouseCursorShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    /// <summary>
    /// Null when the shape is on a slide that is not a recording slide; SetEndPosition needs it to
    /// be non-null.
    /// </summary>
    public IStorylineRecordingSlide RecordingSlide
    {
        get { return this.Slide as IStorylineRecordingSlide; }
    }

    /// <summary>
    /// Maps the point through the recording's ClientPointToScreenLocation, using the slide size and
    /// the recording size, and stores the result as EndPosition.
    /// </summary>
    public void SetEndPosition(System.Drawing.Point position)
    {
        System.Drawing.Size recordingSize = this.RecordingSlide.Recording.RecordingSize;

        var pt = this.RecordingSlide.Recording.ClientPointToScreenLocation(
            this.RecordingSlide.Size, recordingSize, position);

        this.EndPosition = pt;
    }
}
