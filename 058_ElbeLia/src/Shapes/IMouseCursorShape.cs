/*
 * Defines a cursor shape that traces mouse movement across a slide from a start to an end
 * position. It carries curve, acceleration, click count, mouse effect and double-size settings,
 * and links back to a previous slide and the location where that slide ends. Handle rectangles for
 * the start point and both Bezier control points are exposed alongside the cursor's draw rectangle
 * and end draw position.
 */
using Zaldaren;
using System;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes
{
    public interface IMouseCursorShape : IStorylineShape, ICollectionItem, IHistoryData, IMouseCursor
    {
        Guid CursorID { get; set; }

        Point Hotspot { get; set; }

        Point StartPosition { get; }

        bool CursorAccelerated { get; set; }

        int NumClicks { get; set; }

        bool PathCurved { get; set; }

        ISlideBase PreviousSlide { get; }

        bool CanMoveStartPosition { get; }

        MouseEffect MouseEffect { get; set; }

        bool DrawDoubleSized { get; set; }

        Point EndPosition { get; }

        Point PreviousSlideEndLocation { get; }

        MouseStartPositionState MouseStartPositionState { get; }

        /// <summary>
        /// Both control points and their handle rectangles are get-only here. Of the curve-related
        /// members, only PathCurved and TogglePathCurved let callers change anything through this
        /// interface.
        /// </summary>
        Point BezierControlPoint1 { get; }

        Point BezierControlPoint2 { get; }

        Rectangle BezierControlPoint1HandleRect { get; }

        Rectangle BezierControlPoint2HandleRect { get; }

        Rectangle CursorStartPositionHandleRect { get; }

        bool CanMoveMouse { get; set; }

        Rectangle CursorDrawRect { get; }

        Point EndCursorDrawPosition { get; }

        IImageContainer GetCursorImage();

        void TogglePathCurved();

        void ToggleCursorAccelerated();

        void SetDefaultPosition();
    }
}
