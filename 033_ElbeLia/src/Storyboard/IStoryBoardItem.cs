/*
 * Defines the storyboard's shared vocabulary and its item contract. The enums name action areas,
 * connection points, link scope, drop quadrants, arrow directions and used point sides.
 * IStoryBoardItem covers layout rectangles and coordinates, self painting, hit testing of action
 * areas at a point, and connection points for drawing branch lines. Each item also keeps its own
 * lists of child triggers, branch lines and used points. Separate clear methods let callers reset
 * each list independently before rebuilding it.
 */
using System;
namespace ElbeLia.Storyboard;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

/// <summary>
/// Values returned by GetActionAreaAtPoint, where None means no action area under the point. The
/// attribute links display descriptions to StoryBoardActionsInfo.
/// </summary>
[LocalizableDescription(typeof(StoryBoardActionsInfo))]
public enum StoryBoardActions
{
    None,

    ActionCreateSlide,

    ActionCreateQuestionSlide,

    ActionJumpToSlide,

    ActionJumpToScene,

    ActionNextSlide,

    ActionCollapse,

    ActionExpand,

    ActionQuizScene,

    ActionSuccess,

    ActionFailure,

    ActionAttemptFailure,

    ActionOtherBranching,

    ActionBranching,

    ActionSceneBranching,

    ActionFavorite
}

/// <summary>
/// Anchor positions passed to GetConnectionPoint. Corner, center and half-edge variants exist for
/// each side, plus the TopNext, BottomNext and BottomPrevious values.
/// </summary>
public enum StoryBoardConnectionPoint
{
    TopLeft,
    TopLeftHorizontal,
    TopRightHorizontal,
    TopCenter,
    TopRight,
    RightTopVertical,
    RightCenter,
    RightBottomVertical,
    RightBottom,
    BottomCenter,
    BottomLeft,
    BottomLeftHorizontal,
    BottomRightHorizontal,
    LeftTopVertical,
    LeftBottomVertical,
    LeftCenter,
    TopNext,
    BottomNext,
    BottomPrevious
}

/// <summary>
/// Scope argument taken by both GetTriggersOfEventType and ChildTriggers.
/// </summary>
public enum StoryBoardLinkType
{
    LinkTypeInternal,
    LinkTypeExternal,
    LinkTypeAll
}

/// <summary>
/// Position classification with None, two Between values and eight positions around a reference.
/// </summary>
public enum StoryBoardQuadrant
{
    None,
    BetweenScenes,
    BetweenSlides,
    LeftAbove,
    Above,
    RightAbove,
    Left,
    Right,
    LeftBelow,
    Below,
    RightBelow
}

public enum StoryBoardArrowDirection
{
    Up,
    ToRight,
    Down,
    ToLeft
}

public enum StoryBoardUsedPointSide
{
    Top,
    TopRight,
    Right,
    RightCenter,
    LeftCenter,
    RightTop,
    Bottom,
    BottomLeft,
    BottomRight,
    LeftBottom,
    LeftTop,
    TopLeft,
    RightBottom
}

/// <summary>
/// Item drawn on the storyboard. Location, Top, Left, Width and Height describe its placement,
/// while RawWidth and RawHeight are exposed separately from the settable Width and Height.
/// </summary>
public interface IStoryBoardItem
{
    string Name { get; set; }

    Rectangle Location { get; set; }

    Rectangle TotalHitRectangle { get; }

    int Top { get; set; }

    int Left { get; set; }

    int Center { get; }

    int Height { get; set; }

    int Width { get; set; }

    int RawHeight { get; }

    int RawWidth { get; }

    int Right { get; }

    int Bottom { get; }

    string DisplayName { get; }

    List<StoryBoardLine> BranchLines { get; set; }

    Guid Guid { get; }

    /// <summary>
    /// Maps a named StoryBoardConnectionPoint to a concrete Point on this item.
    /// </summary>
    Point GetConnectionPoint(StoryBoardConnectionPoint connectionpoint);

    Image GetImage(Rectangle rect);

    Image GetCurrentImage();

    void Paint(PaintEventArgs e, Graphics graphics);

    void SetXy(int x, int y);

    void UpdateSize();

    Rectangle TitleRectangle { get; }

    Rectangle PrimaryRect { get; }

    bool Selected { get; set; }

    bool IsSelected();

    bool IsScene { get; }

    Guid ParentGuid { get; }

    IStoryBoardItem ParentItem { get; set; }

    bool Collapsed { get; set; }

    /// <summary>
    /// Hit test that returns which StoryBoardActions area lies under the given point.
    /// </summary>
    StoryBoardActions GetActionAreaAtPoint(Point point);

    /// <summary>
    /// The params array lets a caller filter on any number of trigger events in one call, within
    /// the given link scope.
    /// </summary>
    List<ITriggerBase> GetTriggersOfEventType(StoryBoardLinkType linktype, params TriggerEvent[] events);

    List<StoryBoardUsedPoint> UsedPoints();

    void ClearUsedPoints();

    void ClearChildTriggers();

    void ClearBranchLines();

    /// <summary>
    /// Adds one child trigger. ChildTriggers later reads the list back, filtered by link type.
    /// </summary>
    void AddChildTrigger(StoryBoardTriggerItem item);

    List<StoryBoardTriggerItem> ChildTriggers(StoryBoardLinkType linktype);

    string DebugName { get; set; }

    void NotifyZoomChange();

    bool IsPrimary { get; set; }

    bool Visible { get; set; }

    bool MultiSelected { get; set; }

    int ChildrenCount { get; set; }

    int CollectionIndex { get; set; }

    Point BeforeDragPoint { get; set; }
}
