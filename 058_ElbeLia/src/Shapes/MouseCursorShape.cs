using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using ElbeLia.Capture.Interfaces;
using CaptureResources = ElbeLia.Properties.CaptureResources;

namespace ElbeLia.Shapes;

/// <summary>
/// Animated mouse cursor: the image of one of the story's cursors (found by CursorID) moving from
/// a start point to its end point, straight or along a Bezier curve, and clicking there NumClicks
/// times. The shape's location is the end point, where the cursor's hotspot lands. The start point
/// is where the previous slide's cursor ended, else where the user put it, else the end point
/// itself (no move). Stored under the element name "mouse".
/// </summary>
[Serializable]
public class MouseCursorShape : exShapeBase, IMouseCursorShape
{
    public const string LocalName = "mouse";

    /// <summary>Width and height of the start and control point handles.</summary>
    private const int HandleSize = 8;

    private Guid cursorId = Guid.Empty;
    private Point hotspot;
    protected bool cursorAccelerated;
    protected bool pathCurved;
    private int numClicks;
    private MouseEffect mouseEffect = MouseEffect.None;
    private bool drawDoubleSized;
    private bool hideMouseOnMoveComplete;
    private bool canMoveMouse = true;
    private Point startPosition;
    private MouseStartPositionState startPositionState = MouseStartPositionState.NotSet;

    protected override XName XName => LocalName;

    #region Constructors

    public MouseCursorShape()
    {
    }

    public MouseCursorShape(MouseCursorShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        cursorId = other.cursorId;
        hotspot = other.hotspot;
        cursorAccelerated = other.cursorAccelerated;
        pathCurved = other.pathCurved;
        numClicks = other.numClicks;
        mouseEffect = other.mouseEffect;
        drawDoubleSized = other.drawDoubleSized;
        hideMouseOnMoveComplete = other.hideMouseOnMoveComplete;
        canMoveMouse = other.canMoveMouse;
        startPosition = other.startPosition;
        startPositionState = other.startPositionState;
    }

    public MouseCursorShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected MouseCursorShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        Name = CaptureResources.Resources.MouseCursor;
        Width = 32;
        Height = 32;
    }

    public void Initialize(ISlideBase slide, int numClicks)
    {
        Initialize(slide);
        this.numClicks = numClicks;
    }

    public override string PluralTriggerDescription => CaptureResources.Resources.TheCursors;

    protected override string DefaultTypeName => CaptureResources.Resources.MouseCursor;

    protected override StockImages TimeLayerIconType => StockImages.Mouse16;

    public override bool SupportsStates => false;

    public override bool CanChangeShapeType => false;

    protected override Type LayerType => typeof(MouseCursorShapeLayer);

    protected override Type TimeLayerContextType => typeof(MouseCursorTimeLayerContext);

    public override ITimeLayerContext CreateTimeLayerContext(ITimeLayerContextCollection timeLayerContexts)
    {
        return new MouseCursorTimeLayerContext(timeLayerContexts);
    }

    #region Cursor

    /// <summary>
    /// The cursor whose image is shown; setting it takes that cursor's hotspot.
    /// </summary>
    public Guid CursorID
    {
        get => cursorId;
        set
        {
            cursorId = value;

            var cursor = Cursor;
            if (cursor != null)
            {
                lock (cursor.SyncRoot)
                {
                    hotspot = cursor.Hotspot;
                }
            }
            MakeDirty(true);
        }
    }

    /// <summary>The story's cursor with this shape's id; null off a story or for an unknown id.</summary>
    private ICursorImageInfo Cursor => (Story ?? StoryFile.CurrentProject)?.CursorContext?.GetCursor(cursorId);

    public Point Hotspot
    {
        get => hotspot;
        set
        {
            hotspot = value;
            MakeDirty(true);
        }
    }

    /// <summary>A new container holding the cursor's image, or null; the caller disposes it.</summary>
    public IImageContainer GetCursorImage()
    {
        var cursor = Cursor;
        if (cursor == null)
        {
            return null;
        }

        lock (cursor.SyncRoot)
        {
            return cursor.GetIcon();
        }
    }

    public bool DrawDoubleSized
    {
        get => drawDoubleSized;
        set
        {
            drawDoubleSized = value;
            MakeDirty(true);
        }
    }

    /// <summary>Where the cursor image is drawn at the end of the move: the end point less the hotspot.</summary>
    public Point EndCursorDrawPosition
    {
        get
        {
            var end = EndPosition;
            return new Point(end.X - hotspot.X, end.Y - hotspot.Y);
        }
    }

    /// <summary>The cursor image's bounds at the end of the move (twice its size when drawn double sized).</summary>
    public Rectangle CursorDrawRect
    {
        get
        {
            Size size;
            using (var image = GetCursorImage())
            {
                size = image?.Image?.Size ?? System.Drawing.Size.Round(Location.Size);
            }

            if (drawDoubleSized)
            {
                size = new Size(size.Width * 2, size.Height * 2);
            }
            return new Rectangle(EndCursorDrawPosition, size);
        }
    }

    #endregion

    #region Movement

    public int NumClicks
    {
        get => numClicks;
        set
        {
            numClicks = value;
            MakeDirty(true);
        }
    }

    public MouseEffect MouseEffect
    {
        get => mouseEffect;
        set
        {
            mouseEffect = value;
            MakeDirty(true);
        }
    }

    public bool CursorAccelerated
    {
        get => cursorAccelerated;
        set
        {
            cursorAccelerated = value;
            MakeDirty(true);
        }
    }

    public bool PathCurved
    {
        get => pathCurved;
        set
        {
            pathCurved = value;
            MakeDirty(true);
        }
    }

    public void TogglePathCurved() => PathCurved = !PathCurved;

    public void ToggleCursorAccelerated() => CursorAccelerated = !CursorAccelerated;

    public bool CanMoveMouse
    {
        get => canMoveMouse;
        set => canMoveMouse = value;
    }

    public bool HideMouseOnMoveComplete
    {
        get => hideMouseOnMoveComplete;
        set => hideMouseOnMoveComplete = value;
    }

    /// <summary>The end of the move: the shape's location, where the hotspot lands.</summary>
    public Point EndPosition
    {
        get => Point.Round(Location.Location);
        set
        {
            Left = value.X;
            Top = value.Y;
        }
    }

    public MouseStartPositionState MouseStartPositionState =>
        SlideHasCursor(PreviousSlide) ? MouseStartPositionState.FromPreviousSlide : startPositionState;

    public bool CanMoveStartPosition => MouseStartPositionState != MouseStartPositionState.FromPreviousSlide;

    public Point StartPosition
    {
        get
        {
            switch (MouseStartPositionState)
            {
                case MouseStartPositionState.FromPreviousSlide:
                    return PreviousSlideEndLocation;
                case MouseStartPositionState.UserSet:
                    return startPosition;
                default:
                    return EndPosition;
            }
        }
        set
        {
            startPosition = value;
            startPositionState = MouseStartPositionState.UserSet;
            MakeDirty(true);
        }
    }

    /// <summary>Puts the end of the move at the slide's centre, with no start point of its own.</summary>
    public void SetDefaultPosition()
    {
        if (Slide != null)
        {
            EndPosition = new Point(
                (int)Math.Round(Slide.Size.Width / 2f, 0),
                (int)Math.Round(Slide.Size.Height / 2f, 0));
        }
        startPositionState = MouseStartPositionState.NotSet;
        MakeDirty(true);
    }

    public Point BezierControlPoint1 => ControlPoint(1);

    public Point BezierControlPoint2 => ControlPoint(2);

    private Point ControlPoint(int index) =>
        Layer is MouseCursorShapeLayer layer ? layer.GetControlPoint(StartPosition, EndPosition, index) : StartPosition;

    public Rectangle BezierControlPoint1HandleRect => HandleRect(BezierControlPoint1);

    public Rectangle BezierControlPoint2HandleRect => HandleRect(BezierControlPoint2);

    /// <summary>The start point's handle; empty while the start point comes from the previous slide.</summary>
    public Rectangle CursorStartPositionHandleRect =>
        CanMoveStartPosition ? HandleRect(StartPosition) : Rectangle.Empty;

    private static Rectangle HandleRect(Point center) =>
        new Rectangle(center.X - HandleSize / 2, center.Y - HandleSize / 2, HandleSize, HandleSize);

    #endregion

    #region Previous slides

    /// <summary>The slide before this one in the story, across scenes; null for the first slide or off a slide.</summary>
    public ISlideBase PreviousSlide => GetPreviousSlide(Slide as ISlide);

    /// <summary>
    /// The nearest earlier slide that shows a cursor, whose end point an idle cursor keeps; null
    /// when none does.
    /// </summary>
    public ISlideBase PreviousClickSlide
    {
        get
        {
            var slide = GetPreviousSlide(Slide as ISlide);
            while (slide != null && !SlideHasCursor(slide))
            {
                slide = GetPreviousSlide(slide);
            }
            return slide;
        }
    }

    /// <summary>Where the previous slide's cursor ended; empty when it shows none.</summary>
    public Point PreviousSlideEndLocation
    {
        get
        {
            var slide = PreviousSlide;
            return SlideHasCursor(slide) ? EndPositionForSlide(slide) : Point.Empty;
        }
    }

    /// <summary>Where the cursor of the given slide ends: its chained end point, else its cursor shape's.</summary>
    public Point EndPositionForSlide(ISlideBase slide)
    {
        if (slide is IMouseChainingSupport chaining)
        {
            return chaining.EndPosition;
        }

        return FindCursor(slide)?.EndPosition ?? Point.Empty;
    }

    private static bool SlideHasCursor(ISlideBase slide)
    {
        if (slide == null)
        {
            return false;
        }

        return slide is IMouseChainingSupport chaining ? chaining.HasMouseCursor : FindCursor(slide) != null;
    }

    private static IMouseCursorShape FindCursor(ISlideBase slide) =>
        slide?.Shapes?.Find(item => item is IMouseCursorShape) as IMouseCursorShape;

    private static ISlide GetPreviousSlide(ISlide slide)
    {
        var scene = slide?.Scene;
        if (scene == null)
        {
            return null;
        }

        if (slide.Index > 0)
        {
            return scene.Slides.AsReadOnly()[slide.Index - 1];
        }

        // The last slide of the nearest earlier scene that has slides.
        var scenes = scene.Scenes?.AsReadOnly();
        for (int i = scene.Index - 1; scenes != null && i > -1; i--)
        {
            var slides = scenes[i].Slides.AsReadOnly();
            if (slides.Count > 0)
            {
                return slides[slides.Count - 1];
            }
        }
        return null;
    }

    #endregion

    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(
            new XAttribute("curId", cursorId),
            new XAttribute("accel", cursorAccelerated),
            new XAttribute("curved", pathCurved),
            new XAttribute("clicks", numClicks),
            EnumValue.ToXAttribute("effect", mouseEffect),
            new XAttribute("dblSz", drawDoubleSized),
            new XAttribute("hideOnEnd", hideMouseOnMoveComplete),
            new XAttribute("canMove", canMoveMouse),
            EnumValue.ToXAttribute("startState", startPositionState),
            hotspot.CreateXElement("hotSpot"),
            startPosition.CreateXElement("start"));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        cursorId = (Guid)xelement.Attribute("curId");
        cursorAccelerated = (bool)xelement.Attribute("accel");
        pathCurved = (bool)xelement.Attribute("curved");
        numClicks = (int)xelement.Attribute("clicks");
        mouseEffect = xelement.Attribute<MouseEffect>("effect");
        drawDoubleSized = (bool)xelement.Attribute("dblSz");
        hideMouseOnMoveComplete = (bool)xelement.Attribute("hideOnEnd");
        canMoveMouse = (bool)xelement.Attribute("canMove");
        startPositionState = xelement.Attribute<MouseStartPositionState>("startState");
        hotspot = xelement.Element("hotSpot").ToPoint();
        startPosition = xelement.Element("start").ToPoint();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("cursorId", cursorId);
        info.AddValue("hotspot", hotspot);
        info.AddValue("cursorAccelerated", cursorAccelerated);
        info.AddValue("pathCurved", pathCurved);
        info.AddValue("numClicks", numClicks);
        info.AddValue("mouseEffect", mouseEffect);
        info.AddValue("drawDoubleSized", drawDoubleSized);
        info.AddValue("hideMouseOnMoveComplete", hideMouseOnMoveComplete);
        info.AddValue("canMoveMouse", canMoveMouse);
        info.AddValue("startPosition", startPosition);
        info.AddValue("startPositionState", startPositionState);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        if (entry.GetBoolean(c, "cursorAccelerated", ref cursorAccelerated))
            return true;
        if (entry.GetBoolean(c, "pathCurved", ref pathCurved))
            return true;
        if (entry.GetBoolean(c, "drawDoubleSized", ref drawDoubleSized))
            return true;
        if (entry.GetBoolean(c, "hideMouseOnMoveComplete", ref hideMouseOnMoveComplete))
            return true;
        if (entry.GetBoolean(c, "canMoveMouse", ref canMoveMouse))
            return true;

        object value;
        if ((value = entry.GetValue("cursorId")) != null)
        {
            cursorId = (Guid)value;
            return true;
        }
        if ((value = entry.GetValue("hotspot")) != null)
        {
            hotspot = (Point)value;
            return true;
        }
        if ((value = entry.GetValue("numClicks")) != null)
        {
            numClicks = (int)value;
            return true;
        }
        if ((value = entry.GetValue("mouseEffect")) != null)
        {
            mouseEffect = (MouseEffect)value;
            return true;
        }
        if ((value = entry.GetValue("startPosition")) != null)
        {
            startPosition = (Point)value;
            return true;
        }
        if ((value = entry.GetValue("startPositionState")) != null)
        {
            startPositionState = (MouseStartPositionState)value;
            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Timeline context of a mouse cursor, stored under the element name "mouseTmCtx"; it keeps the
    /// shape context's resize rules.
    /// </summary>
    [Serializable]
    public sealed class MouseCursorTimeLayerContext : ShapeTimeLayerContext
    {
        public MouseCursorTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts)
        {
        }

        public MouseCursorTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration)
            : base(contexts, startTime, duration)
        {
        }

        public MouseCursorTimeLayerContext(MouseCursorTimeLayerContext other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public MouseCursorTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private MouseCursorTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override XName XName => "mouseTmCtx";
    }
}
