/*
 * Abstract base for the items laid out on a storyboard canvas, which are either scenes or slides.
 * The position is kept in client units, and the size is kept unscaled and multiplied by Zoom on
 * read. ClientRectangle adds the lazily measured title row to give TotalHitRectangle, which is the
 * basis for connection points, invalidation and the clip test in Paint. Paint draws a scene box or
 * a slide thumbnail, then the title and icons. GetBranchedTriggers collects navigating triggers
 * from the item, its shapes, its subslides and their shapes, filtered by event and by whether the
 * target lies inside or outside the owning scene.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using Serilog;
using Serilog.Events;
using SerilogTracing;
using TextBox = System.Windows.Forms.TextBox;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren;

namespace ElbeLia.Storyboard;

public abstract class StoryBoardItemBase : DisposableBase
{
    #region private fields

    /// <summary>
    /// Branch lines owned by this item: ClearBranchLines disposes them, and disposal nulls the list
    /// afterwards.
    /// </summary>
    private List<StoryBoardLine> branchlines = [];
    /// <summary>
    /// Zoom at the moment textsize was last measured; NotifyZoomChange compares against it to
    /// decide when to drop the cache.
    /// </summary>
    private int textsizeAtzoom = 100;
    /// <summary>
    /// Cached title text measurement; Size.Empty means it has not been measured yet.
    /// </summary>
    private Size textsize = Size.Empty;
    protected StoryBoard storyboard;
    /// <summary>
    /// Handed out by reference from UsedPoints, so callers fill and clear this list directly.
    /// </summary>
    protected List<StoryBoardUsedPoint> usedpoints = [];
    /// <summary>
    /// Trigger items owned by this item; ClearChildTriggers disposes them before emptying the list.
    /// </summary>
    protected List<StoryBoardTriggerItem> childtriggers = [];
    /// <summary>
    /// Unscaled width; the Width getter applies the zoom ratio, while RawWidth returns this value
    /// as stored.
    /// </summary>
    protected int width = StoryBoardConstants.ItemSize.Width;
    protected int height = StoryBoardConstants.ItemSize.Height;
    /// <summary>
    /// Stored as given and never scaled, unlike width and height.
    /// </summary>
    private int left = StoryBoardConstants.DefaultLeft;
    private int top = StoryBoardConstants.DefaultTop;
    /// <summary>
    /// Makes thumbnail fetching and drawing for this item run one call at a time.
    /// </summary>
    private readonly object drawSlideThumbnailLock = new();
    /// <summary>
    /// Own selection flag; the Selected getter also ORs in MultiSelected, while IsSelected returns
    /// only this.
    /// </summary>
    private bool selected = false;
    private Serilog.ILogger logger;

    #endregion

    #region private static fields

    /// <summary>
    /// The shadow gradient fades from fully transparent to a faint bluish tint. The same three-stop
    /// blend is used by both border and corner brushes, so edges and corners match.
    /// </summary>
    private static readonly Color ShadowColor1 = Color.Transparent;
    private static readonly Color ShadowColor2 = Color.FromArgb(10, 87, 95, 125);
    private static readonly Color ShadowColor3 = Color.FromArgb(26, 87, 95, 125);
    private static readonly ColorBlend InterpolationColors = new(3)
    {
        Positions = [0, 0.5f, 1],
        Colors =
        [
            ShadowColor1,
            ShadowColor2,
            ShadowColor3
        ]
    };
    #endregion


    #region constructors

    /// <summary>
    /// Items start visible; the storyboard reference is used for zoom, spacing, lookups and
    /// invalidation until disposal nulls it.
    /// </summary>
    protected StoryBoardItemBase(StoryBoard storyboard)
    {
        this.storyboard = storyboard;
        Visible = true;
    }

    #endregion

    #region dispose

    /// <summary>
    /// Owned lines and triggers are disposed before their lists are nulled. The later null checks
    /// in the Clear methods, Paint and Invalidate then return early instead of touching released
    /// state.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        ClearBranchLines();
        branchlines = null;
        ClearChildTriggers();
        childtriggers = null;
        storyboard = null;
    }

    #endregion

    #region abstract members

    public abstract string DisplayName { get; }

    protected abstract float FontSize { get; }

    protected abstract string FontName { get; }

    public abstract void UpdateSize();

    public abstract Guid ParentGuid { get; }

    public abstract bool IsScene { get; }

    public abstract bool Collapsed { get; set; }

    public abstract ElbeLia.Slides.IStorylineSlideBase Slide { get; }

    public abstract ISimulationScene Scene { get; set; }

    public abstract string Name { get; set; }

    public abstract string GroupName { get; }

    public abstract bool DrawNextLines { get; }

    public abstract ITriggerBase Navigationtrigger { get; }

    public abstract StoryBoardActions GetActionAreaAtPoint(Point point);
    public abstract Image GetImage(Rectangle rect);
    public abstract ITriggerCollection Triggers { get; }
    public abstract IShapeCollection Shapes { get; }
    public abstract ISubSlides SubSlides { get; }

    #endregion

    #region protected methods

    protected void InvalidateStoryBoard()
    {
        // Avoids repainting a storyboard while this item is being torn down.
        if (IsDisposing)
        {
            return;
        }

        // Null-conditional because disposal sets storyboard to null.
        storyboard?.InvalidateSB();
    }

    /// <summary>
    /// Second name for the same storyboard reference, used by zoom, sizing and cursor mapping.
    /// </summary>
    protected StoryBoard SlidesList => storyboard;

    #endregion

    #region public properties

    /// <summary>
    /// The zoom ratio of the storyboard
    /// </summary>
    public int Zoom { 
        get
        {
            if (SlidesList is { Zoom: < 30 })
            {
                // this can happen when unlocking a project via exiting slide view - this is the correct handling for it, 
                // this bug becomes apparent after zooming in to higher ratios, exiting the slide view and then zooming out
                Logger.ForContext("Zoom", SlidesList.Zoom).LogWithThrottling(LogEventLevel.Warning, "StoryBoardItemBase.Zoom: Zoom is less than 30% (value: {Zoom}), overriding to 30%", "StoryBoardItemBase.Zoom");
            }

            // Clamps to at least 30 and uses 100 without a storyboard. A storyboard zoom of 20
            // yields 30, so a raw width of 200 reads as 60.
            return Math.Max(SlidesList?.Zoom ?? 100, 30);
        }
    }

    /// <summary>
    /// The amount of children that this item has (if it has any)
    /// </summary>
    public int ChildrenCount { get; set; } = 0;

    #endregion

    #region protected methods

    protected bool Navigates(Zaldaren.Design.Triggers.Action value)
    {
        // An action not found in the table counts as non-navigating.
        var action = TriggerActions.FindByAction(value);
        if (action == null) return false;
        return action.Navigates;
    }

    #endregion

    #region public members

    public override string ToString()
    {
        return $"Name: {DisplayName}, ChildCount: {ChildrenCount}, Location: {Location}";
    }

    /// <summary>
    /// The collection index for when multiple jump points are in a scene
    /// </summary>
    public int CollectionIndex { get; set; } = 0;

    #endregion

    #region private methods

    /// <summary>
    /// Widens the rectangle around the chosen anchor. Top and bottom anchors grow 5 pixels above
    /// and below and then move down 3. Left and right anchors grow 3 pixels on each side. Any other
    /// value returns the rectangle unchanged. Example: (10,10,100,80) with TopCenter becomes
    /// (10,5,100,90) and then (10,8,100,90).
    /// </summary>
    private Rectangle GetAdjustedRectangle(StoryBoardConnectionPoint connectionPoint, Rectangle rectangle)
    {
        int width = 0;
        int height = 0;
        switch (connectionPoint)
        {
            case StoryBoardConnectionPoint.TopLeft:
            case StoryBoardConnectionPoint.TopLeftHorizontal:
            case StoryBoardConnectionPoint.TopRightHorizontal:
            case StoryBoardConnectionPoint.TopCenter:
            case StoryBoardConnectionPoint.TopRight:
            case StoryBoardConnectionPoint.BottomCenter:
            case StoryBoardConnectionPoint.BottomLeft:
                height = 5;
                break;
            case StoryBoardConnectionPoint.BottomLeftHorizontal:
            case StoryBoardConnectionPoint.BottomRightHorizontal:
                height = 5;
                break;
            case StoryBoardConnectionPoint.RightTopVertical:
            case StoryBoardConnectionPoint.RightCenter:
            case StoryBoardConnectionPoint.RightBottomVertical:
            case StoryBoardConnectionPoint.RightBottom:
            case StoryBoardConnectionPoint.LeftTopVertical:
            case StoryBoardConnectionPoint.LeftBottomVertical:
            case StoryBoardConnectionPoint.LeftCenter:
                width = 3;
                break;
            case StoryBoardConnectionPoint.TopNext:
            case StoryBoardConnectionPoint.BottomNext:
            case StoryBoardConnectionPoint.BottomPrevious:
                height = 5;
                break;
            default:
                break;
        }
        rectangle.Inflate(width, height);
        if (height > 0)
        {
            rectangle.Offset(0, 3);
        }
        return rectangle;
    }

    /// <summary>
    /// Computes where a storyboard line attaches to this item, starting from TotalHitRectangle.
    /// Example: a hit rectangle of (10,10,100,80) becomes (9,7,102,86) after Inflate and
    /// (9,5,102,96) after adjustment. With HalfZoomedSpacing 8, TopCenter gives (9+51, 5-4) =
    /// (60,1).
    /// </summary>
    public Point GetConnectionPoint(StoryBoardConnectionPoint connectionPoint)
    {
        int halfspacing = storyboard.HalfZoomedSpacing;
        Point point = new Point();
        Rectangle rectangleclient = TotalHitRectangle;
        // A collapsed slide borrows its parent scene's Location so its lines meet the scene box;
        // if the parent is not found, its own rectangle is kept.
        if (Collapsed && !IsScene)
        {
            IStoryBoardItem parentitem = storyboard.FindItemByGuid(ParentGuid);
            if (parentitem != null)
            {
                rectangleclient = parentitem.Location;
            }
        }

        rectangleclient.Inflate(1, 3);
        rectangleclient = GetAdjustedRectangle(connectionPoint, rectangleclient);
        var left = rectangleclient.Left;
        var right = rectangleclient.Right;
        var width = rectangleclient.Width;
        // For slides the title row is removed from the height, so vertical midpoints refer to the
        // thumbnail area. Bottom anchors add the title height back to land below the name.
        var height = rectangleclient.Height - (IsScene == false ? (int)TitleRectangle.Height : 0);
        var top = rectangleclient.Top;
        int toppart = storyboard.ZoomedSpacing;
        switch (connectionPoint)
        {
            case StoryBoardConnectionPoint.TopLeft:
                point = new Point(left, top - (halfspacing / 2));
                break;
            case StoryBoardConnectionPoint.TopRight:
                point = new Point(left + (width), top - (halfspacing / 2));
                break;
            case StoryBoardConnectionPoint.TopLeftHorizontal:
                point = new Point(left + toppart, top - (halfspacing / 2));
                break;
            case StoryBoardConnectionPoint.TopRightHorizontal:
                point = new Point(right - toppart, top - (halfspacing / 2));
                break;
            case StoryBoardConnectionPoint.TopCenter:
                point = new Point(left + (width / 2), top - (halfspacing / 2));
                break;
            case StoryBoardConnectionPoint.LeftBottomVertical:
                // Collapsed items and scenes attach at the vertical middle; an expanded slide
                // attaches halfspacing above the thumbnail bottom.
                if (Collapsed != false || IsScene != false)
                {
                    point = new Point(left - halfspacing, top + (height / 2));
                }
                else
                {
                    point = new Point(left - halfspacing, top + (height - halfspacing));
                }

                break;
            case StoryBoardConnectionPoint.RightBottomVertical:
                point = new Point(left + (width) + halfspacing, top + (height - halfspacing));
                break;
            case StoryBoardConnectionPoint.LeftTopVertical:
                if (Collapsed != false || IsScene != false)
                {
                    point = new Point(left - halfspacing, top + (height / 2));
                }
                else
                {
                    point = new Point(left - halfspacing, top + (halfspacing * 2));
                }

                break;
            case StoryBoardConnectionPoint.RightTopVertical:
                point = new Point(left + (width) + halfspacing, top + (halfspacing * 2));
                break;
            case StoryBoardConnectionPoint.RightCenter:
                point = new Point(left + (width) + halfspacing, top + (height / 2));
                break;
            case StoryBoardConnectionPoint.RightBottom:
                point = new Point(left + (width) + halfspacing, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.BottomCenter:
                point = new Point(left + (width / 2), top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.BottomLeft:
                point = new Point(left, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.BottomLeftHorizontal:
                point = new Point(left + toppart, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.BottomRightHorizontal:
                point = new Point(right - toppart, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.LeftCenter:
                point = new Point(left - halfspacing, top + (height / 2));
                break;
            case StoryBoardConnectionPoint.BottomNext:
                point = new Point(left + (width) - toppart, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.BottomPrevious:
                point = new Point(left + toppart, top + (height) + (IsScene == false ? (int)TitleRectangle.Height : 0));
                break;
            case StoryBoardConnectionPoint.TopNext:
                // Scenes measure this offset as twice the base spacing scaled by Zoom instead of
                // the storyboard's ZoomedSpacing; no vertical offset is applied.
                var spacing = toppart;
                if (IsScene)
                {
                    spacing = StoryBoardConstants.Spacing*2 * Zoom / 100;
                }
                point = new Point(left + (width) - spacing, top);
                break;
            // Unlisted anchors return the default point (0,0).
            default:
                break;
        }
        return point;
    }

    #endregion

    #region public properties

    public Point BeforeDragPoint { get; set; }

    public bool MultiSelected { get; set; }

    public bool Visible { get; set; }

    public bool IsPrimary { get; set; }

    #endregion

    #region GetFormattedDisplayName

    /// <summary>
    /// Single-line names are returned unchanged. A multi-line name is split by a TextBox into
    /// lines, and the loop below picks one. Example: "\r\nIntro\r\nEnd" returns "Intro". While
    /// disposing, an empty string is returned.
    /// </summary>
    private string GetFormattedDisplayName()
    {
        if (IsDisposing)
        {
            return string.Empty;
        }

        var text = DisplayName;
        var index = text.IndexOf("\r\n");
        if (index == -1)
        {
            index = text.IndexOf("\n");
        }

        if (index != -1 && text.Length > 0)
        {
            using (var text_Box = new TextBox())
            {
                text_Box.Text = DisplayName;
                // The loop stops before the last line, so a name whose only text is on its final
                // line falls through to the raw text. Otherwise the first non-empty line is
                // returned.
                for (var i = 0; i < text_Box.Lines.Length - 1; i++)
                {
                    if (text_Box.Lines[i].Length > 0)
                    {
                        return text_Box.Lines[i];
                    }
                }
            }
        }

        return text;
    }

    #endregion

    public List<StoryBoardLine> BranchLines
    {
        get { return branchlines; }
        set { branchlines = value; }
    }

    public virtual Rectangle PrimaryRect
    {
        get
        {
            // A 16 by 16 box at the client left edge, aligned to the top of the title row.
            return new Rectangle(ClientRectangle.Left, (int)Math.Round(TitleRectangle.Top), 16, 16);
        }
    }

    /// <summary>
    /// Measures the formatted name once with the item's font and caches the result along with the
    /// current zoom. If the measurement is empty, 50 by 15 is returned and the cache stays empty,
    /// so the next read measures again.
    /// </summary>
    protected Size Textsize
    {
        get
        {
            if (textsize == Size.Empty)
            {
                using (var font = new DeviceIndependentFont(FontName, FontSize, FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    textsize = TextRenderer.MeasureText(GetFormattedDisplayName(), font);
                }

                textsizeAtzoom = storyboard?.Zoom ?? 100;
            }

            if (textsize != Size.Empty)
            {
                return textsize;
            }

            return new Size(50, 15);
        }
    }

    public void NotifyZoomChange()
    {
        // The cache is dropped only when zoom crosses 50 in either direction. Measured at 100, a
        // change to 40 forces a remeasure, but 100 to 60 does not. A value of exactly 50 on either
        // side never triggers it.
        if (textsizeAtzoom > 50 && storyboard.Zoom < 50 || textsizeAtzoom < 50 && storyboard.Zoom > 50)
        {
            textsize = Size.Empty;
        }
    }

    public virtual RectangleF TitleRectangle
    {
        get
        {
            // Same left edge and width as the client rectangle, placed 5 pixels below it, with the
            // measured text height.
            RectangleF rect = ClientRectangle;
            rect.Height = Textsize.Height;
            rect.Y = ClientRectangle.Bottom + 5;
            return rect;
        }
    }

    public Rectangle TitleRectangleCore
    {
        get
        {
            RectangleF rect = TitleRectangle;
            // Narrowed from the full item width to the measured text width, then rounded to whole
            // pixels.
            rect.Width = Textsize.Width;
            return Rectangle.Round(rect);
        }
    }

    public StoryBoardActions StoryBoardAction { get; set; }

    /// 
    /// Determines if the item is selected.
    /// 
    public bool IsSelected()
    {
        // Unlike Selected, this ignores MultiSelected.
        return selected;
    }

    #region Selected

    public bool Selected
    {
        get { return selected || MultiSelected; }
        // Setting true records the current top-left for drag handling. Setting false leaves
        // MultiSelected unchanged, so the getter can still report true.
        set
        {
            selected = value;
            if (selected)
            {
                BeforeDragPoint = new Point(Location.Left, Location.Top);
            }
        }
    }

    #endregion

    #region Hot

    public bool Hot
    {
        get
        {
            // A 5 by 5 box at the cursor, mapped into storyboard client coordinates, is tested
            // against the item area.
            Rectangle lastPointRect = new Rectangle(SlidesList.PointToClient(Cursor.Position), new Size(5, 5));
            var hotArea = ClientRectangle;

            if (Features.SlideTabImprovements.IsAvailable(false))
            {
                // subtract extra pixels based on zoom from left bound
                var extraWidth = (int)Math.Round(24 * Math.Min(100, storyboard.Zoom) / 100f);

                hotArea = new Rectangle(
                    hotArea.Left - extraWidth,
                    hotArea.Top,
                    hotArea.Width + extraWidth,
                    hotArea.Height);
            }
            
            return lastPointRect.IntersectsWith(hotArea);
        }
    }

    #endregion

    #region UsedPoints

    public List<StoryBoardUsedPoint> UsedPoints()
    {
        // Returns the live field, not a copy.
        return usedpoints;
    }

    #endregion

    #region ChildTriggers

    public List<StoryBoardTriggerItem> ChildTriggers(StoryBoardLinkType linktype)
    {
        // Internal and External return a new filtered list. LinkTypeAll returns the owned list
        // itself, so changes to it affect this item. Any other value returns an empty list.
        List<StoryBoardTriggerItem> list = new();

        switch (linktype)
        {
            case StoryBoardLinkType.LinkTypeInternal:
            case StoryBoardLinkType.LinkTypeExternal:
                {
                    list.AddRange(childtriggers.Where(item => item.LinkType == linktype));
                    break;
                }
            case StoryBoardLinkType.LinkTypeAll:
                return childtriggers;
        }

        return list;
    }

    #endregion

    public void AddChildTrigger(StoryBoardTriggerItem childitem)
    {
        // Null is ignored, and an item already present (by IndexOf equality) is not added twice.
        // Added items become owned and are disposed by ClearChildTriggers.
        if (childitem == null)
        {
            return;
        }

        var index = childtriggers.IndexOf(childitem);
        if (index == -1)
        {
            childtriggers.Add(childitem);
        }
    }

    public void ClearChildTriggers()
    {
        // Null after disposal, so repeated clearing is a no-op.
        if (childtriggers != null)
        {
            childtriggers.ForEach(item => { item.Dispose(); });
            childtriggers.Clear();
        }
    }

    #region ClearBranchLines

    public void ClearBranchLines()
    {
        // Null after disposal, so repeated clearing is a no-op.
        if (branchlines != null)
        {
            branchlines.ForEach(item => { item.Dispose(); });
            branchlines.Clear();
        }
    }

    #endregion

    #region Location

    public Rectangle Location
    {
        get { return ClientRectangle; }
        set
        {
            // Writes only when the rectangle differs. Left and Top are stored as given, and Width
            // and Height go through their setters into the unscaled fields.
            if (ClientRectangle != value)
            {
                Left = value.Left;
                Top = value.Top;
                Width = value.Width;
                Height = value.Height;
            }
        }
    }

    #endregion

    public virtual Rectangle TotalHitRectangle
    {
        get
        {
            // Adds the title row's height below the client area. Example: Location (100,50,120,90)
            // with a 15-pixel title gives (100,50,120,105); at zoom 100 the feature extension
            // makes it (76,50,144,105).
            var rectangle = new Rectangle(Location.Left, Location.Top, Location.Width, Location.Height + (int)TitleRectangle.Bottom - (int)TitleRectangle.Top);

            if (Features.SlideTabImprovements.IsAvailable(false) && storyboard != null)
            {
                // subtract extra pixels based on zoom from left bound
                var extraWidth = (int)Math.Round(24 * Math.Min(100, storyboard.Zoom) / 100f);

                rectangle = new Rectangle(
                    rectangle.Left - extraWidth,
                    rectangle.Top,
                    rectangle.Width + extraWidth,
                    rectangle.Height);
            }
            
            return rectangle;
        }
    }

    public virtual Rectangle ClientRectangle
    {
        get
        {
            // Unscaled position combined with the zoomed size.
            return new Rectangle(Left, Top, Width, Height);
        }
    }


    #region Invalidate

    protected void Invalidate()
    {
        // Repaints only this item's hit area; skipped when there is no storyboard or no current
        // project.
        if (storyboard != null && ProjectProvider.Current != null)
        {
            storyboard.InvalidateSB(TotalHitRectangle);
        }
    }

    #endregion

    #region Width

    public virtual int Width
    {
        get
        {
            var w = width;
            if (SlidesList != null)
            {
                // Example: raw 160 at zoom 75 reads 120; at storyboard zoom 20 the clamp to 30
                // makes it 48.
                w = (int)Math.Round(w * Zoom / (float)100);
            }

            return w;
        }
        set
        {
            // Stores the value as the unscaled width and triggers no repaint.
            if (width != value)
            {
                width = value;
            }
        }
    }

    #endregion

    #region Height

    public virtual int Height
    {
        get
        {
            var h = height;
            if (SlidesList != null)
            {
                h = (int)Math.Round(h * Zoom / (float)100);
            }

            return h;
        }
        set
        {
            if (height != value)
            {
                height = value;
            }
        }
    }

    /// <summary>
    /// Unzoomed size as stored, for callers that need the value before scaling.
    /// </summary>
    public int RawWidth => width;

    public int RawHeight => height;

    #endregion

    #region Center

    /// <summary>
    /// Horizontal middle using the zoomed width.
    /// </summary>
    public int Center => Left + (Width / 2);

    #endregion

    #region Left

    public int Left { get { return left; }
        set
        {
            left = value;
        }
    }

    #endregion

    #region Top

    public int Top { get { return top; } 
        set
        {
            top = value;
        }
    }

    #endregion

    #region Right
    public virtual int Right => Left + Width;

    #endregion

    #region Bottom

    public int Bottom => Top + Height;

    #endregion

    #region Debug

    public string DebugName { get; set; }
    #endregion

    #region AddTriggers

    /// <summary>
    /// Appends to list every enabled, navigating trigger whose event is in includeevents and which
    /// passes the link-type test. Internal keeps triggers aimed at the owning scene, External keeps
    /// those aimed elsewhere, and both keep triggers whose target cannot be resolved. LinkTypeAll
    /// keeps every match, and other link types add nothing.
    /// </summary>
    public void AddTriggers(ITriggerCollection triggers, StoryBoardLinkType linktype, TriggerEvent[] includeevents, List<ITriggerBase> list)
    {
        if (triggers == null)
        {
            return;
        }

        // For a slide, the scene used for comparison is its parent scene. current is null if that
        // parent is not found, and then no resolved target counts as internal.
        IStoryBoardItem current = IsScene == false ? storyboard.FindItemByGuid(ParentGuid) : (IStoryBoardItem)this;

        foreach (var trigger in triggers.Where(a => a.Data.Enabled && Navigates(a.Data.Action)))
        {
            if (includeevents.Any(a => a.Id.Equals(trigger.Data.OnStringEvent)))
            {
                switch (linktype)
                {
                    case StoryBoardLinkType.LinkTypeInternal:
                        // A slide target is replaced by its parent scene, so internal versus
                        // external is decided at scene level.
                        IStoryBoardItem actionslide = storyboard.FindItemByGuid(storyboard.CurrentActionGuid((IStoryBoardItem)this, trigger));
                        if (actionslide != null && actionslide.IsScene == false)
                        {
                            actionslide = storyboard.FindItemByGuid(actionslide.ParentGuid);
                        }

                        if (actionslide != null && actionslide.Guid != current?.Guid)
                        {
                            continue;
                        }

                        list.Add(trigger);
                        continue;
                    case StoryBoardLinkType.LinkTypeExternal:
                        IStoryBoardItem action = storyboard.FindItemByGuid(storyboard.CurrentActionGuid((IStoryBoardItem)this, trigger));
                        if (action != null && action.IsScene == false)
                        {
                            action = storyboard.FindItemByGuid(action.ParentGuid);
                        }

                        if (action != null && action.Guid == current?.Guid)
                        {
                            continue;
                        }

                        list.Add(trigger);
                        continue;
                    case StoryBoardLinkType.LinkTypeAll:
                        // Falls out of the switch to the shared Add below; the two link-specific
                        // cases use continue instead, so no trigger is added twice.
                        break;
                    default:
                        continue;
                }

                list.Add(trigger);
            }
        }
    }

    #endregion

    public virtual void Paint(PaintEventArgs e, Graphics graphics)
    {
        // Hidden, disposing or detached items draw nothing.
        if (!Visible)
        {
            return;
        }

        if (IsDisposing)
        {
            return;
        }
        
        if (storyboard == null)
        {
            return;
        }

        var rect = ClientRectangle;
        // Skips items entirely outside the region being repainted.
        if (!TotalHitRectangle.IntersectsWith(e.ClipRectangle))
        {
            return;
        }

        if (e.ClipRectangle.IntersectsWith(TotalHitRectangle))
        {
            // Background first so the title and icons are drawn on top of it.
            DrawItemBackground(graphics, rect);
            DrawItemName(graphics);
        }
    }

    /// <summary>
    /// Resolved from the container on first use and cached, with this type as the log source
    /// context.
    /// </summary>
    private ILogger Logger => logger ??= ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<StoryBoardItemBase>();

    /// <summary>
    /// Draws the formatted name on a single line, vertically centred in the title row and trimmed
    /// with an ellipsis. The primary icon is drawn afterwards whether or not the text was.
    /// </summary>
    private void DrawItemName(Graphics graphics)
    {
        var textrect = Rectangle.Round(TitleRectangle);

        using (StringFormat format = new StringFormat())
        {
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags = StringFormatFlags.NoWrap;
            
            // The name is hidden only while the storyboard is dragging several items and this item
            // is one of the selected ones.
            if (!storyboard.MultiDragging || (!MultiSelected && !Selected))
            {
                if (textrect.Width > 0 && textrect.Height > 0)
                {
                    using (var font = new DeviceIndependentFont(FontName, FontSize, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                        graphics.DrawString(GetFormattedDisplayName(), font, StoryBoardConstants.ItemTextBrush, textrect, format);
                    }
                }
            }
        }

        DrawIcons(graphics, textrect);
    }

    private void DrawIcons(Graphics graphics, Rectangle textrect)
    {
        // Drawn 8 pixels in from the left on the title row; hidden while the storyboard's text box
        // is visible.
        if (IsPrimary && !storyboard.IsTextBoxVisible())
        {
            var iconrect = new Rectangle(ClientRectangle.Left + 8, textrect.Top - 1, 16, 16);

            graphics.DrawImage(SR.GetSharedImage(SharedImages.PrimaryIcon), iconrect);
        }
    }

    #region draw item background

    private void DrawItemBackground(Graphics graphics, Rectangle rect)
    {
        if (IsScene)
        {
            DrawSceneBackground(graphics, rect);
        }
        else
        {
            DrawSlideBackground(graphics, rect);
        }
    }

    private void DrawSlideBackground(Graphics graphics, Rectangle rect)
    {
        // Shrinks the rectangle by 7 pixels on every side. The frame, thumbnail and selection
        // border are drawn in that order, and the favorite icon is drawn last so it sits above the
        // thumbnail.
        rect.Inflate(-7, -7);

        DrawSlideFrame(graphics, rect);
        DrawSlideThumbnail(graphics, rect);
        DrawSelectionBorder(graphics, rect);

        if (Features.SlideTabImprovements.IsAvailable(false))
        {
            DrawFavoriteIcon(graphics, rect);
        }
    }

    protected virtual void DrawFavoriteIcon(Graphics graphics, Rectangle rect)
    {
        // Only the Slide item has a favorite feature, so override it in the Slide class
    }

    private static void DrawSlideFrame(Graphics graphics, Rectangle rectangle)
    {
        using (Pen pen = new Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.CaptionGlyphNormalColor))
        {
            // Moving up-left by one and growing by one places the one-pixel outline just outside
            // the inset rectangle.
            var rectangle2 = rectangle;
            rectangle2.Offset(-1, -1);
            rectangle2.Width++;
            rectangle2.Height++;
            graphics.DrawRectangle(pen, rectangle2);
        }
    }

    private void DrawSlideThumbnail(Graphics graphics, Rectangle rect)
    {
        // Rectangles under 3 pixels are skipped with a throttled warning that records size and
        // zoom.
        if (rect.Width < 3 || rect.Height < 3)
        {
            Logger.ForContext("Width", rect.Width)
                .ForContext("Height", rect.Height)
                .ForContext("Zoom", Zoom)
                .LogWithThrottling(LogEventLevel.Warning, "StoryBoardItemBase.DrawSlideThumbnail: Slide thumbnail is too small to draw. Width: {Width}, Height: {Height}, Zoom: {Zoom}", "StoryBoardItemBase.DrawSlideThumbnail: Slide thumbnail is too small to draw");
            return;
        }

        // The image is fetched and drawn under the lock and disposed when the block ends.
        lock (drawSlideThumbnailLock)
        {

            using Image image = GetImage(rect);
            if (image == null)
            {
                Logger.LogWithThrottling(LogEventLevel.Warning, "StoryBoardItemBase.DrawSlideThumbnail: Slide thumbnail is null");
                return;
            }

            int left = rect.Left;
            int top = rect.Top;
            Rectangle imageRect;
            // Square images fill the height and are centred horizontally. Example: 200 by 200 into
            // (0,0,160,90) gives ratio 0.45 and the box (35,0,90,90).
            if (image.Width == image.Height)
            {
                var ratio = ((float)rect.Height) / image.Height;

                var height = (int)(image.Width * ratio);
                var width = (int)(image.Width * ratio);

                top = rect.Top + ((rect.Height - height) / 2);
                left = rect.Left + ((int)Math.Round((rect.Width - width) / 2f));

                imageRect = new Rectangle(left, top, width, height);
            }
            else if (image.Width < image.Height)
            {
                // Portrait images fill the height and are centred horizontally. Example: 90 by 160
                // into (0,0,160,90) gives width 50 and the box (55,0,50,90).
                var ratio = ((float)rect.Height) / image.Height;
                var width = (int)(image.Width * ratio);
                left = rect.Left + ((rect.Width - width) / 2);// center image

                imageRect = new Rectangle(left, top, width, rect.Height);
            }
            else
            {
                // Landscape images fill the width and are centred vertically. Example: 320 by 180
                // into (0,0,160,100) gives height 90 and the box (0,5,160,90). A result taller
                // than the rectangle is capped to its height.
                var ratio = ((float)rect.Width) / image.Width;
                var imageheight = (int)(image.Height * ratio);
                if (imageheight > rect.Height)
                {
                    imageheight = rect.Height;
                }

                var topMod = (rect.Height - imageheight) / 2;
                top = rect.Top + topMod;
                imageRect = new Rectangle(left, top, rect.Width, imageheight);
            }

            if (imageRect != Rectangle.Empty)
            {
                graphics.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
            else
            {
                Logger.LogWithThrottling(LogEventLevel.Warning, "StoryBoardItemBase.DrawSlideThumbnail: imageRect is Rectangle.Empty");
            }
        }
    }

    private void DrawSceneBackground(Graphics graphics, Rectangle bounds)
    {
        // The bounds argument is replaced by TotalHitRectangle, so the scene box covers its title
        // row and any feature extension. Shadow, fill, header and frame are drawn in that order,
        // and the frame colour depends on Selected.
        bounds = TotalHitRectangle;
        if (bounds.Width > 2 && bounds.Height > 2)
        {
            DrawSceneDropShadow(graphics, bounds);

            using (var brush = new SolidBrush(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.SceneBackGroundColor))
            {
                graphics.FillRectangle(brush, bounds);
            }

            DrawSceneHeader(graphics, bounds);

            using (var pen = new Pen(Selected ? Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.SceneSelectedFrameColor : Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.SceneFrameColor))
            {
                graphics.DrawRectangle(pen, bounds);
            }
        }
    }

    /// <summary>
    /// Draws a 17-pixel soft shadow around the scene, made of four edge bands and four corner
    /// quarters.
    /// </summary>
    private static void DrawSceneDropShadow(Graphics graphics, Rectangle bounds)
    {
        var rect = bounds;
        Point[] points =
        [
            rect.TopLeft(),
            rect.BottomRight()
        ];

        // The corners are mapped through the current transform into device coordinates. The
        // transform is then reset, so the bands stay 17 device pixels wide whatever scaling is
        // active. The saved state is restored in finally. Graphics.Transform returns a copy, which
        // is disposed here.
        using var matrix = graphics.Transform;
        matrix.TransformPoints(points);

        var graphicsState = graphics.Save();
        try
        {
            graphics.ResetTransform();

            rect = Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);

            // Top border shadow
            DrawSceneBorderShadow(graphics, new Rectangle(rect.Left, rect.Top - 17, rect.Width, 17), 90);

            // Right border shadow
            DrawSceneBorderShadow(graphics, new Rectangle(rect.Right, rect.Top, 17, rect.Height), 180);

            // Bottom border shadow
            DrawSceneBorderShadow(graphics, new Rectangle(rect.Left, rect.Bottom, rect.Width, 17), 270);

            // Left border shadow
            DrawSceneBorderShadow(graphics, new Rectangle(rect.Left - 17, rect.Top, 17, rect.Height), 0);

            // Topleft border shadow
            DrawSceneCornerShadow(graphics, new Point(rect.Left - 17, rect.Top - 17), rect.TopLeft(), 17);
            //Topright border shadow
            DrawSceneCornerShadow(graphics, new Point(rect.Right, rect.Top - 17), rect.TopRight(), 17);
            //Bottomright border shadow
            DrawSceneCornerShadow(graphics, new Point(rect.Right, rect.Bottom), rect.BottomRight(), 17);
            //Bottomleft border shadow
            DrawSceneCornerShadow(graphics, new Point(rect.Left - 17, rect.Bottom), rect.BottomLeft(), 17);
        }
        finally
        {
            graphics.Restore(graphicsState);
        }
    }

    /// <summary>
    /// The angle orients each band's gradient so that the outer edge is transparent and the side
    /// touching the scene is darkest. For example, 90 runs top to bottom for the top band.
    /// </summary>
    private static void DrawSceneBorderShadow(Graphics graphics, Rectangle rect, float angle)
    {
        var rect1 = rect;
        using var brush = new LinearGradientBrush(rect1, ShadowColor1, ShadowColor3, angle);
        brush.InterpolationColors = InterpolationColors;
        graphics.FillRectangle(brush, rect1);
    }

    /// <summary>
    /// Builds a circle of radius borderWidth centred on the scene corner. The path gradient runs
    /// from transparent at the rim to darkest at the corner, and only the outer quarter square is
    /// filled.
    /// </summary>
    private static void DrawSceneCornerShadow(Graphics graphics, Point corner, Point ellipseCorner, int borderWidth)
    {
        using var path = new GraphicsPath();
        ellipseCorner.Offset(-borderWidth, -borderWidth);
        path.AddEllipse(new Rectangle(ellipseCorner, new Size(borderWidth*2, borderWidth*2)));
        using var brush = new PathGradientBrush(path);
        brush.InterpolationColors = InterpolationColors;
        brush.CenterPoint = path.GetBounds().Center();
        graphics.FillRectangle(brush, new Rectangle(corner, new Size(borderWidth, borderWidth)));
    }

    private static void DrawSceneHeader(Graphics graphics, Rectangle bounds)
    {
        // A fixed 35-pixel header band, not scaled by zoom.
        var shadowBorders = new Rectangle(bounds.X, bounds.Y, bounds.Width, 35);
        using (var headerBackGroundBrush = new SolidBrush(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.SceneHeaderBackGroundColor))
        {
            graphics.FillRectangle(headerBackGroundBrush, shadowBorders);
        }
        using (var pen = new Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.SceneFrameColor))
        {
            // Two adjacent one-pixel lines form a 2-pixel separator at the bottom of the header.
            graphics.DrawLine(pen, shadowBorders.Left, shadowBorders.Bottom - 2, shadowBorders.Right, shadowBorders.Bottom - 2);
            graphics.DrawLine(pen, shadowBorders.Left, shadowBorders.Bottom - 1, shadowBorders.Right, shadowBorders.Bottom - 1);
        }
    }

    private void DrawSelectionBorder(Graphics graphics, Rectangle bounds)
    {
        // Scenes and rectangles of 2 pixels or less get no border.
        if (IsScene || bounds.Width <= 2 || bounds.Height <= 2)
            return;

        // Selected items get a 2-pixel border 3 pixels out, hovered items a 1-pixel border 2
        // pixels out. Otherwise the pen is transparent but still drawn.
        int borderSize = Selected ? 2 : 1;
        int offset = Selected ? 3 : 2;
        var borderColor = Selected ? Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.ButtonDefaultColor.Hover() : Hot
            ? Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.ButtonDefaultHoverColor
            : Color.Transparent;

        bounds.Inflate(offset, offset);

        if (!Selected && Hot)
        {
            // The hover outline is moved up-left and grown by one pixel, as in the slide frame.
            bounds.Offset(-1, -1);
            bounds.Width++;
            bounds.Height++;
        }

        using (var pen = new Pen(borderColor, borderSize))
        {
            graphics.DrawRectangle(pen, bounds);
        }
    }

    #endregion

    #region GetTriggersOfEventType

    public List<ITriggerBase> GetTriggersOfEventType(StoryBoardLinkType linktype, TriggerEvent[] events)
    {
        // A null or empty event array means every known event.
        if (events == null || events.Length == 0)
        {
            return GetBranchedTriggers(linktype);
        }

        return GetBranchedTriggers(linktype, events);
    }

    public List<ITriggerBase> GetBranchedTriggers(StoryBoardLinkType linktype)
    {
        return GetBranchedTriggers(linktype, TriggerEvents.Events.ToArray());
    }

    #region private stuff



    private List<ITriggerBase> GetBranchedTriggers(StoryBoardLinkType linktype, TriggerEvent[] includeevents)
    {
        // Collects triggers in this order: the item's own triggers, its shapes' triggers, then
        // each subslide's triggers followed by that subslide's shapes. Nothing is collected when
        // the item's Triggers is null. Null shape trigger collections are skipped inside
        // AddTriggers.
        List<ITriggerBase> list = [];
            if (Triggers != null)
            {
                AddTriggers(Triggers, linktype, includeevents, list);

                if (Shapes != null)
                {
                    foreach (var shape in Shapes)
                    {
                        AddTriggers(shape.Triggers, linktype, includeevents, list);
                    }
                }

                if (SubSlides != null)
                {
                    foreach (var subslide in SubSlides)
                    {
                        AddTriggers(subslide.Triggers, linktype, includeevents, list);

                        if (subslide.Shapes != null)
                        {
                            foreach (var shape in subslide.Shapes)
                            {
                                AddTriggers(shape.Triggers, linktype, includeevents, list);
                            }
                        }
                    }
                }
            }

        return list;
    }

    #endregion

    #endregion
}
