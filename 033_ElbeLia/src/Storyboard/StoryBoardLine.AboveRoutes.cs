/*
 * Draws branch connectors between fromitem and toitem as chains of horizontal and vertical
 * segments routed around the other items on the storyboard. Each TryDraw method picks endpoints
 * through GetNextUnusedPoint or GetConnectionPoint, derives corner points offset by ZoomedSpacing
 * and HalfZoomedSpacing, and tests segments with ItemsInPath before anything is drawn. When a
 * tested segment is blocked, the methods that reserved endpoints through GetNextUnusedPoint pass
 * both rectangles to RemoveTriedPoint and return false, so the caller can try another shape. Only
 * after the checks pass are segments appended to the shared graphicspath, in order from one end to
 * the other, followed by DrawPath and DrawArrow.
 */
using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Storyboard
{
	public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
	{
		/// <summary>
		/// Routes from a right-center point of fromitem out past the right edge of all items,
		/// vertically to the target's row, then back left into a right-center point of toitem. The
		/// arrow sits on the target point and points left.
		/// </summary>
		private bool TryDrawRWideDL(Graphics graphics)
		{

			// from right
			Rectangle fromRightRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightCenter);
			// GetNextUnusedPoint returns a Rectangle whose X and Y are used as the endpoint; its
			// Width is used below only as a multiplier for the lane offset.
			Point fromRightPt = new Point(fromRightRect.X, fromRightRect.Y);

			// to right
			Rectangle toRightRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightCenter);
			Point toRightPt = new Point(toRightRect.X, toRightRect.Y);

			// Right of Storyboard
			Rectangle storyboardRect = storyboard.ItemsRect(true);
			// The vertical lane lies beyond ItemsRect(true).Right by Width * HalfZoomedSpacing +
			// ZoomedSpacing. Example: Right 800, Width 2, HalfZoomedSpacing 10, ZoomedSpacing 20
			// gives X = 800 + 20 + 20 = 840. Different Width values therefore give different
			// lanes.
			Point pointFromRight = new Point(storyboardRect.Right + (fromRightRect.Width * storyboard.HalfZoomedSpacing) + storyboard.ZoomedSpacing, fromRightPt.Y);
			// Only the outgoing horizontal run is tested here, and the incoming run below. The
			// vertical run at the lane X is appended without an ItemsInPath check.
			var itemList = ItemsInPath(fromRightPt, pointFromRight);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightRect);
				RemoveTriedPoint(toitem, toRightRect);
				return false;
			}

			// create a vertical point near
			Point pointToRight = new Point(pointFromRight.X, toRightPt.Y);  
			// Both the lane corner and the target endpoint move up together so that the final run
			// stays horizontal. As a result, the arrow lands HalfZoomedSpacing above the reserved
			// point.
			if (IsCloseToBoundry(pointToRight))
			{
				pointToRight.Y -= storyboard.HalfZoomedSpacing;
				toRightPt.Y -= storyboard.HalfZoomedSpacing;
			}
			// locate to point
			itemList = ItemsInPath(pointToRight, toRightPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightRect);
				RemoveTriedPoint(toitem, toRightRect);
				return false;
			}
			// The segments are appended head to tail from the source to the target. Nothing is
			// added to graphicspath on any failure path, so a rejected attempt leaves no partial
			// line.
			graphicspath.AddLine(fromRightPt, pointFromRight);
			graphicspath.AddLine(pointFromRight, pointToRight);
			graphicspath.AddLine(pointToRight, toRightPt);
			DrawPath(graphics);

			// The last segment arrives from the right, so the arrow is drawn ToLeft at the target
			// endpoint.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toRightPt, StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;
		}

		// case 1
		private bool TryDrawRightAbove(Graphics graphics)
		{
			// A slide's scene is looked up through ParentGuid, while a scene is its own scene.
			// FindItemByGuid may return null here, so a missing target scene is rejected before
			// use.
			IStoryBoardItem fromSceneItem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
			// A slide's scene is found through ParentGuid, so two slides of the same scene resolve
			// to the same item. The equality test below depends on this to refuse drawing inside
			// one scene.
			IStoryBoardItem toSceneItem = toitem.IsScene ? toitem : storyboard.FindItemByGuid(toitem.ParentGuid);
			// toSceneItem is dereferenced below for Right and Location.Bottom, so a failed lookup
			// ends the attempt here. Because this route uses GetConnectionPoint instead of
			// GetNextUnusedPoint, there is nothing to hand back through RemoveTriedPoint on any
			// failure in this method.
			if (toSceneItem is null) return false;
			Rectangle fromRect = Rectangle.Empty;
			Rectangle toRect = Rectangle.Empty;
			Point fromRightPt = Point.Empty;
			Point toLeftPt = Point.Empty;
			Point rightPt = Point.Empty;
			Point verticalPt = Point.Empty;
			Point leftPt = Point.Empty;
			Point middlePt = Point.Empty;

			// do not draw within one scene
			if (fromSceneItem == toSceneItem) return false;
			// only draw left
			if (fromitem.Location.Left >= toSceneItem.Right) return false;

			// to right
			toLeftPt = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
			// The variable named toLeftPt holds toitem's RightCenter point. The route leaves it
			// ZoomedSpacing to the right. Example: (300,120) with ZoomedSpacing 20 gives
			// (320,120), and (330,120) if IsCloseToBoundry reports the point with
			// HalfZoomedSpacing 10.
			rightPt = new Point(toLeftPt.X + storyboard.ZoomedSpacing, toLeftPt.Y);
			if (IsCloseToBoundry(rightPt)) rightPt.X += storyboard.HalfZoomedSpacing;

			// draw below to sceneTo
			verticalPt = new Point(rightPt.X, toSceneItem.Location.Bottom + storyboard.ZoomedSpacing);
			// The vertical drop goes to ZoomedSpacing below the bottom of the target's whole
			// scene. This lets the horizontal run that follows pass under every slide of that
			// scene.
			var itemList = ItemsInPath(rightPt, verticalPt);
			if (itemList.Count > 0) return false;

			// middle from left to middle
			fromRightPt = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
			// Despite its name, fromRightPt takes fromitem's LeftCenter. The route approaches the
			// source from the left, through a corner ZoomedSpacing to its left.
			leftPt = new Point(fromRightPt.X - storyboard.ZoomedSpacing, fromRightPt.Y);
			if (IsCloseToBoundry(leftPt)) leftPt.X += storyboard.HalfZoomedSpacing;
			
			// middle from left to middle
			middlePt = new Point(leftPt.X, verticalPt.Y);
			// This is the vertical run on the source side, from the source's row down to the
			// shared horizontal level at verticalPt.Y.
			itemList = ItemsInPath(leftPt, middlePt);
			if (itemList.Count > 0) return false;
			
			// draw from middle to vert
			itemList = ItemsInPath(middlePt, verticalPt);
			if (itemList.Count > 0) return false;
			
			// The path is built from the target end toward the source. The arrow therefore goes on
			// toLeftPt, the target's right-center point, where it points left.
			graphicspath.AddLine(toLeftPt, rightPt);
			graphicspath.AddLine(rightPt, verticalPt);
			graphicspath.AddLine(verticalPt, middlePt);
			graphicspath.AddLine(leftPt, middlePt);
			graphicspath.AddLine(leftPt, fromRightPt);
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftPt, StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;
		}

		// case 2
		private bool TryDrawLeftAbove(Graphics graphics)
		{
			// Same route as TryDrawRightAbove: right of the target, down under the target's scene,
			// across, and up the source-side lane. Only the source connection point differs.
			IStoryBoardItem fromSceneItem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
			IStoryBoardItem toSceneItem = toitem.IsScene ? toitem : storyboard.FindItemByGuid(toitem.ParentGuid);
			// toSceneItem is needed for Right and Location.Bottom below. A null lookup returns
			// false, and no points need releasing because none were reserved.
			if (toSceneItem is null) return false;
			Rectangle fromRect = Rectangle.Empty;
			Rectangle toRect = Rectangle.Empty;
			Point fromLeftPt = Point.Empty;
			Point toLeftPt = Point.Empty;
			Point rightPt = Point.Empty;
			Point verticalPt = Point.Empty;
			Point leftPt = Point.Empty;
			Point middlePt = Point.Empty;

			// do not draw within one scene
			if (fromSceneItem == toSceneItem) return false;
			// only draw left
			if (fromitem.Location.Left >= toSceneItem.Right) return false;

			// to right
			toLeftPt = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
			// The corner sits ZoomedSpacing to the right of toitem's RightCenter, plus
			// HalfZoomedSpacing more when IsCloseToBoundry reports it.
			rightPt = new Point(toLeftPt.X + storyboard.ZoomedSpacing, toLeftPt.Y);
			if (IsCloseToBoundry(rightPt)) rightPt.X += storyboard.HalfZoomedSpacing;

			// draw below to sceneTo
			verticalPt = new Point(rightPt.X, toSceneItem.Location.Bottom + storyboard.ZoomedSpacing);
			// The target-side vertical run is tested first. Any item on it rejects the whole route
			// before the source side is computed.
			var itemList = ItemsInPath(rightPt, verticalPt);
			if (itemList.Count > 0) return false;

			// middle from left to middle
			fromLeftPt = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
			leftPt = new Point(fromLeftPt.X - storyboard.ZoomedSpacing, fromLeftPt.Y);
			if (IsCloseToBoundry(leftPt)) leftPt.X += storyboard.HalfZoomedSpacing;

			// middle from left to middle
			middlePt = new Point(leftPt.X, verticalPt.Y);
			itemList = ItemsInPath(leftPt, middlePt);
			if (itemList.Count > 0) return false;

			// draw from middle to vert
			itemList = ItemsInPath(middlePt, verticalPt);
			// This is the final check: the horizontal run under the target scene between the two
			// lanes.
			if (itemList.Count > 0) return false;

			// The segments go from the target end to the source end, and the arrow is placed at
			// the target's right-center point.
			graphicspath.AddLine(toLeftPt, rightPt);
			graphicspath.AddLine(rightPt, verticalPt);
			graphicspath.AddLine(verticalPt, middlePt);
			graphicspath.AddLine(leftPt, middlePt);
			graphicspath.AddLine(leftPt, fromLeftPt);
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftPt, StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;
		}


		/// <summary>
		/// Mirror of TryDrawRWideDL on the left side: out from a left-center point of fromitem to a
		/// lane left of all items, vertically to the target's row, then right into a left-center
		/// point of toitem. The arrow points right.
		/// </summary>
		private bool TryDrawSceneLWideUR(Graphics graphics)
		{

			// from left
			Rectangle fromLeftRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftCenter);
			Point fromLeftPt = new Point(fromLeftRect.X, fromLeftRect.Y);

			// to left
			Rectangle toLeftRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftCenter);
			Point toLeftPt = new Point(toLeftRect.X, toLeftRect.Y);

			// Right of Storyboard
			Rectangle storyboardRect = storyboard.ItemsRect(true);

            // exit -- scene not found
            IStoryBoardItem fromSceneItem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
            // A slide whose ParentGuid finds no scene aborts the route. Both reserved rectangles
            // are handed back first, in the same way as on a blocked segment.
            if (fromSceneItem is null)
			{
                RemoveTriedPoint(fromitem, fromLeftRect);
                RemoveTriedPoint(toitem, toLeftRect);
                return false;
			}
			// The lane lies left of ItemsRect(true).Left by Width * HalfZoomedSpacing +
			// ZoomedSpacing. Example: Left 40, Width 1, HalfZoomedSpacing 10, ZoomedSpacing 20
			// gives X = 40 - 10 - 20 = 10.
			Point pointFromLeft = new Point(storyboardRect.Left - fromLeftRect.Width * storyboard.HalfZoomedSpacing - storyboard.ZoomedSpacing, fromLeftPt.Y);
			var itemList = ItemsInPath(fromLeftPt, pointFromLeft);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}

			// create a vertical point near
			Point pointToLeft = new Point(pointFromLeft.X, toLeftPt.Y);
			// locate from point
			itemList = ItemsInPath(pointToLeft, toLeftPt);
			// Only the two horizontal runs are tested. The vertical run at the lane X, left of
			// every item, is appended without a check.
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}
			graphicspath.AddLine(fromLeftPt, pointFromLeft);
			graphicspath.AddLine(pointFromLeft, pointToLeft);
			graphicspath.AddLine(pointToLeft, toLeftPt);
			DrawPath(graphics);

			// The final run arrives from the left, so the arrow is drawn ToRight at the target
			// endpoint.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftPt, StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;
		}

		/// <summary>
		/// Routes from a bottom point of fromitem down below its scene, left to a lane outside all
		/// items, along that lane to the target's row, and right into a left-center point of
		/// toitem.
		/// </summary>
		private bool TryDrawDSceneBottomLWideR(Graphics graphics)
		{

			// from bottom
			Rectangle fromBottomRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
			Point fromBottomPt = new Point(fromBottomRect.X, fromBottomRect.Y);

			// to left
			Rectangle toLeftRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftCenter);
			Point toLeftPt = new Point(toLeftRect.X, toLeftRect.Y);

			// Right of Storyboard
			Rectangle storyboardRect = storyboard.ItemsRect(true);


			// exit -- scene not found
			IStoryBoardItem fromSceneItem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
			// The source's scene is needed for its Location.Bottom. Without it, both reserved
			// points are handed back and the attempt fails.
			if (fromSceneItem is null)
			{
				RemoveTriedPoint(fromitem, fromBottomRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}


			// The drop goes below the source's scene bottom by Width * HalfZoomedSpacing +
			// ZoomedSpacing. Example: bottom 400, Width 2, HalfZoomedSpacing 10, ZoomedSpacing 20
			// gives Y = 440.
			Point pointFromBottom = new Point(fromBottomPt.X, fromSceneItem.Location.Bottom + (fromBottomRect.Width * storyboard.HalfZoomedSpacing) + storyboard.ZoomedSpacing);
			// This tests only the first vertical drop. The horizontal run at the dropped level and
			// the lane's vertical run are appended without ItemsInPath checks.
			var itemList = ItemsInPath(fromBottomPt, pointFromBottom);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}

			// The left lane is offset by the source rectangle's Width, not the target's, so both
			// the horizontal level and the lane follow the same multiplier.
			Point pointToLeft = new Point(storyboardRect.Left - fromBottomRect.Width * storyboard.HalfZoomedSpacing - storyboard.ZoomedSpacing, toLeftPt.Y);

			var itemList2 = ItemsInPath(pointToLeft, toLeftPt);
			if (itemList2.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}

			// create a vertical point near
			Point lineHorz = new Point(pointToLeft.X, pointFromBottom.Y);


			graphicspath.AddLine(fromBottomPt, pointFromBottom);
			graphicspath.AddLine(pointFromBottom, lineHorz);
			graphicspath.AddLine(lineHorz, pointToLeft);
			graphicspath.AddLine(pointToLeft, toLeftPt);
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftPt, StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;
		}

		/// <summary>
		/// Same four-segment route as TryDrawDSceneBottomLWideR, except that the drop goes below
		/// the bottom of all items rather than below the source's scene. Because of that, no scene
		/// lookup is needed.
		/// </summary>
		private bool TryDrawDWideLWideR(Graphics graphics)
		{

			// from bottom
			Rectangle fromBottomRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
			Point fromBottomPt = new Point(fromBottomRect.X, fromBottomRect.Y);

			// to left
			Rectangle toLeftRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftCenter);
			Point toLeftPt = new Point(toLeftRect.X, toLeftRect.Y);

			// Right of Storyboard
			Rectangle storyboardRect = storyboard.ItemsRect(true);


			// Example: ItemsRect bottom 600, Width 1, HalfZoomedSpacing 10, ZoomedSpacing 20 gives
			// a horizontal level at Y = 630.
			Point pointFromBottom = new Point(fromBottomPt.X, storyboardRect.Bottom + fromBottomRect.Width * storyboard.HalfZoomedSpacing + storyboard.ZoomedSpacing);
			var itemList = ItemsInPath(fromBottomPt, pointFromBottom);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}

			// The lane left of all items uses the same Width multiplier as the drop, so one value
			// sets both offsets.
			Point pointToLeft = new Point(storyboardRect.Left - fromBottomRect.Width * storyboard.HalfZoomedSpacing - storyboard.ZoomedSpacing, toLeftPt.Y);

			var itemList2 = ItemsInPath(pointToLeft, toLeftPt);
			if (itemList2.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomRect);
				RemoveTriedPoint(toitem, toLeftRect);
				return false;
			}

			// create a vertical point near
			Point lineHorz = new Point(pointToLeft.X, pointFromBottom.Y);

			// Segments run source to target: down, left, along the lane, then right into the
			// target. The arrow at the end points right.
			graphicspath.AddLine(fromBottomPt, pointFromBottom);
			graphicspath.AddLine(pointFromBottom, lineHorz);
			graphicspath.AddLine(lineHorz, pointToLeft);
			graphicspath.AddLine(pointToLeft, toLeftPt);
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftPt, StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;
		}


		/// <summary>
		/// Routes from a left-top point of fromitem to a left-bottom point of toitem through a
		/// vertical lane just left of the target. With shortlines set, only a short stub is drawn
		/// after the full route has been validated.
		/// </summary>
		private bool TryDrawLWideUR(Graphics graphics, bool shortlines)
		{
			// from left top
			Rectangle fromLeftTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
			Point fromLeftTopPt = new Point(fromLeftTopRect.X, fromLeftTopRect.Y);

			// to left bottom
			Rectangle toLeftBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
			Point toLeftBottomPt = new Point(toLeftBottomRect.X, toLeftBottomRect.Y);

			// middle
			Point pointMiddle = new Point(toLeftBottomPt.X - storyboard.ZoomedSpacing, toLeftBottomPt.Y);
			// If the lane point falls inside the source's own scene, that scene is not treated as
			// an obstacle. The lane is only pushed out when it lies exactly on the scene's left
			// edge.
			IStoryBoardItem itemAtPoint = GetItemAtPoint(pointMiddle);
			if (itemAtPoint is not null && itemAtPoint.IsScene && itemAtPoint.Guid == fromitem.ParentGuid)
			{
				// Direction is easy to get wrong here: the comparison is with Left, and the shift
				// is leftward.
				if (itemAtPoint.Left == pointMiddle.X) pointMiddle.X -= storyboard.ZoomedSpacing;
				itemAtPoint = null;
			}
			// A lane near a boundary is pushed a further HalfZoomedSpacing to the left.
			if (IsCloseToBoundry(pointMiddle)) pointMiddle.X -= storyboard.HalfZoomedSpacing;

			// The corner on the source row shares the lane X, so the route is source → horizontal
			// → lane corner → vertical → target row.
			Point pointFromLeftTop = new Point(pointMiddle.X, fromLeftTopPt.Y);
			var itemList = ItemsInPath(fromLeftTopPt, pointFromLeftTop);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			// This is the vertical run along the lane. All three segments are tested, and any hit
			// hands back both reserved points.
			itemList = ItemsInPath(pointFromLeftTop, pointMiddle);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			itemList = ItemsInPath(pointMiddle, toLeftBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}


			Point arrowToPoint = toLeftBottomPt;

			// With shortlines, only a HalfZoomedSpacing stub is drawn, but the full route was
			// still checked above. The stub starts at a left-side point and runs to the left, and
			// its arrow points left.
			if (shortlines)
			{
				arrowToPoint = new Point(fromLeftTopPt.X - storyboard.HalfZoomedSpacing, fromLeftTopPt.Y);
				graphicspath.AddLine(fromLeftTopPt, arrowToPoint);
			}
			else
			{
				graphicspath.AddLine(fromLeftTopPt, pointFromLeftTop);
				graphicspath.AddLine(pointFromLeftTop, pointMiddle);
				graphicspath.AddLine(pointMiddle, toLeftBottomPt);
			}
			DrawPath(graphics);

			// The full route ends with a run entering the target from the left, so its arrow
			// points right. The stub points left, away from the source.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, shortlines ? StoryBoardArrowDirection.ToLeft : StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;

		}


		/// <summary>
		/// Routes from a bottom-left point of fromitem down, left to a lane just outside the
		/// source's scene, vertically to the target's row, and right into a left-top point of
		/// toitem. With shortlines set, only a downward stub is drawn.
		/// </summary>
		private bool TryDrawDLSceneEdgeUR(Graphics graphics, bool shortlines)
		{
			// from bottom left
			Rectangle fromBottomLeftRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
			Point fromBottomLeftPt = new Point(fromBottomLeftRect.X, fromBottomLeftRect.Y);

			// to left top
			Rectangle toLeftTopRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
			Point toLeftTopPt = new Point(toLeftTopRect.X, toLeftTopRect.Y);

			// The drop depth is ZoomedSpacing, plus another ZoomedSpacing when close to a
			// boundary, plus Width * HalfZoomedSpacing. Example: Y 200, not close, Width 1, values
			// 20 and 10 give 230.
			Point pointmiddlebottom = new Point(fromBottomLeftPt.X, fromBottomLeftPt.Y + storyboard.ZoomedSpacing);
			if (IsCloseToBoundry(pointmiddlebottom)) pointmiddlebottom.Y += storyboard.ZoomedSpacing;
			pointmiddlebottom.Y += fromBottomLeftRect.Width * storyboard.HalfZoomedSpacing;
			var itemList = ItemsInPath(fromBottomLeftPt, pointmiddlebottom);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomLeftRect);
				RemoveTriedPoint(toitem, toLeftTopRect);
				return false;
			}

			Point pointMiddle = pointmiddlebottom;

			// A slide whose ParentGuid finds nothing cannot be routed, so the reserved points are
			// released and false is returned.
			IStoryBoardItem sceneItem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
			if (sceneItem is null)
			{
				RemoveTriedPoint(fromitem, fromBottomLeftRect);
				RemoveTriedPoint(toitem, toLeftTopRect);
				return false;
			}


			// The lane sits left of the source scene's left edge by ZoomedSpacing + Width *
			// HalfZoomedSpacing. Example: Left 100 with values 20 and 10 and Width 1 gives X = 70.
			pointMiddle.X = sceneItem.Location.Left - storyboard.ZoomedSpacing - fromBottomLeftRect.Width * storyboard.HalfZoomedSpacing;
			// pointMiddle was copied from pointmiddlebottom and only its X changed. This segment
			// is therefore the horizontal run at the dropped level.
			itemList = ItemsInPath(pointmiddlebottom, pointMiddle);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomLeftRect);
				RemoveTriedPoint(toitem, toLeftTopRect);
				return false;
			}

			// pointTo carries the lane X onto the target's row, joining the vertical run to the
			// final horizontal run.
			Point pointTo = new Point(pointMiddle.X, toLeftTopPt.Y);
			itemList = ItemsInPath(pointMiddle, pointTo);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomLeftRect);
				RemoveTriedPoint(toitem, toLeftTopRect);
				return false;
			}
			itemList = ItemsInPath(pointTo, toLeftTopPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromBottomLeftRect);
				RemoveTriedPoint(toitem, toLeftTopRect);
				return false;
			}


			Point arrowToPoint = toLeftTopPt;

			if (shortlines)
			{
				// The stub goes HalfZoomedSpacing straight down from the source point, which is
				// why its arrow direction is Down.
				arrowToPoint = new Point(fromBottomLeftPt.X, fromBottomLeftPt.Y + storyboard.HalfZoomedSpacing);
				graphicspath.AddLine(fromBottomLeftPt, arrowToPoint);
			}
			else
			{
				graphicspath.AddLine(fromBottomLeftPt, pointmiddlebottom);
				graphicspath.AddLine(pointmiddlebottom, pointMiddle);
				graphicspath.AddLine(pointMiddle, pointTo);
				graphicspath.AddLine(pointTo, toLeftTopPt);
			}
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, shortlines ? StoryBoardArrowDirection.Down : StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;

		}

		/// <summary>
		/// Mirror of TryDrawLWideUR on the right side: from a right-top point of fromitem to a
		/// right-bottom point of toitem through a lane ZoomedSpacing right of the target.
		/// </summary>
		private bool TryDrawRWideUL(Graphics graphics, bool shortlines)
		{
			// from right top
			Rectangle fromRightTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
			Point fromRightTopPt = new Point(fromRightTopRect.X, fromRightTopRect.Y);

			// to right bottom
			Rectangle toRightBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
			Point toRightBottomPt = new Point(toRightBottomRect.X, toRightBottomRect.Y);

			// middle
			Point pointMiddle = new Point(toRightBottomPt.X + storyboard.ZoomedSpacing, toRightBottomPt.Y);
			IStoryBoardItem itemAtPoint = GetItemAtPoint(pointMiddle);
			// A lane point inside the source's own scene is not treated as blocking. Only when it
			// lies exactly on that scene's Right edge is it pushed one more ZoomedSpacing to the
			// right.
			if (itemAtPoint is not null && itemAtPoint.IsScene && itemAtPoint.Guid == fromitem.ParentGuid)
			{
				if (itemAtPoint.Right == pointMiddle.X) pointMiddle.X += storyboard.ZoomedSpacing;
				itemAtPoint = null;
			}
			// Near a boundary, the lane moves a further HalfZoomedSpacing to the right.
			if (IsCloseToBoundry(pointMiddle)) pointMiddle.X += storyboard.HalfZoomedSpacing;

			Point pointFromLeftTop = new Point(pointMiddle.X, fromRightTopPt.Y);
			var itemList = ItemsInPath(fromRightTopPt, pointFromLeftTop);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			// This checks the vertical run along the lane; the runs before and after it are
			// checked separately.
			itemList = ItemsInPath(pointFromLeftTop, pointMiddle);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			itemList = ItemsInPath(pointMiddle, toRightBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}


			Point arrowToPoint = toRightBottomPt;

			if (shortlines)
			{
				arrowToPoint = new Point(fromRightTopPt.X + storyboard.HalfZoomedSpacing, fromRightTopPt.Y);
				graphicspath.AddLine(fromRightTopPt, arrowToPoint);
			}
			else
			{
				graphicspath.AddLine(fromRightTopPt, pointFromLeftTop);
				graphicspath.AddLine(pointFromLeftTop, pointMiddle);
				graphicspath.AddLine(pointMiddle, toRightBottomPt);
			}
			DrawPath(graphics);

			// The full route enters the target from the right, so its arrow points left. The stub
			// runs right from the source, so it points right.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;

		}

		/// <summary>
		/// Routes from a right-top point of fromitem to a right-bottom point of toitem through a
		/// lane to the right of the target. It is used only when the target point is not left of
		/// the source point.
		/// </summary>
		private bool TryDrawRULSpecial(Graphics graphics)
		{
			Rectangle fromRightTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
			Point fromRightTopPt = new Point(fromRightTopRect.X, fromRightTopRect.Y);
			// to right bottom
			Rectangle toRightBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
			Point toRightBottomPt = new Point(toRightBottomRect.X, toRightBottomRect.Y);

			// If the target point is left of the source point, this shape is rejected and both
			// reserved points are handed back.
			if (toRightBottomPt.X < fromRightTopPt.X)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			// The lane is offset from the target by ZoomedSpacing, another ZoomedSpacing if close
			// to a boundary, and the target's Width * HalfZoomedSpacing. Example: X 300, Width 2,
			// values 20 and 10 give 340.
			Point middlePt = new Point(toRightBottomPt.X + storyboard.ZoomedSpacing, toRightBottomPt.Y);
			if (IsCloseToBoundry(middlePt)) middlePt.X += storyboard.ZoomedSpacing;
			middlePt.X += toRightBottomRect.Width * storyboard.HalfZoomedSpacing;

			// The checks run from the target end backward: the final run, then the lane, then the
			// run leaving the source.
			var itemList = ItemsInPath(middlePt, toRightBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}


			Point topLeftpt = new Point(middlePt.X, fromRightTopPt.Y);


			// abort no room between,  try lower
			itemList = ItemsInPath(topLeftpt, middlePt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			itemList = ItemsInPath(fromRightTopPt, topLeftpt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			graphicspath.AddLine(fromRightTopPt, topLeftpt);
			graphicspath.AddLine(topLeftpt, middlePt);
			graphicspath.AddLine(middlePt, toRightBottomPt);
			DrawPath(graphics);

			// The final run comes back leftward from the lane into the target, so the arrow points
			// left.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toRightBottomPt, StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;

		}

		/// <summary>
		/// Routes from a right-top point of fromitem to a left-bottom point of toitem that lies to
		/// its right, through a lane between them. The arrow points right.
		/// </summary>
		private bool TryDrawRUR(Graphics graphics)
		{
			// from right top
			Rectangle fromRightTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
			Point fromRightTopPt = new Point(fromRightTopRect.X, fromRightTopRect.Y);
			// to left bottom
			Rectangle toLeftBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
			Point toLeftBottomPt = new Point(toLeftBottomRect.X, toLeftBottomRect.Y);

			if (toLeftBottomPt.X < fromRightTopPt.X)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			// The lane is offset right from the source by ZoomedSpacing, plus HalfZoomedSpacing
			// when near a boundary, and again when Width > 0 and it is still near one, plus Width
			// * HalfZoomedSpacing. Example: X 200, not near, Width 1, values 20 and 10 give 230.
			Point middlePt = new Point(fromRightTopPt.X + storyboard.ZoomedSpacing, fromRightTopPt.Y);
			if (IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			if (fromRightTopRect.Width > 0 && IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			middlePt.X += fromRightTopRect.Width * storyboard.HalfZoomedSpacing;

			// A lane that lands exactly on the target's X would make the final run zero length. It
			// is pulled back HalfZoomedSpacing in that case.
			if (middlePt.X == toLeftBottomPt.X) middlePt.X -= storyboard.HalfZoomedSpacing;
			Point bottomLeftpt = new Point(middlePt.X, toLeftBottomPt.Y);
			// Only the final horizontal run and the run leaving the source are tested. The
			// vertical run along the lane is appended without a check.
			var itemList = ItemsInPath(bottomLeftpt, toLeftBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			// abort no room between,  try lower
			itemList = ItemsInPath(fromRightTopPt, middlePt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}


			Point arrowToPoint = toLeftBottomPt;


			graphicspath.AddLine(fromRightTopPt, middlePt);
			graphicspath.AddLine(middlePt, bottomLeftpt);
			graphicspath.AddLine(bottomLeftpt, toLeftBottomPt);

			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;

		}

		/// <summary>
		/// First tries a single vertical line between the two bottom-left points. If that line is
		/// blocked, it retries through a lane right of the source's right-bottom point. The
		/// shortlines argument is not read.
		/// </summary>
		private bool TryDrawRDDirect(Graphics graphics, bool shortlines)
		{
			// from left bottom
			Rectangle fromLeftBottomRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
			Point fromLeftBottomPt = new Point(fromLeftBottomRect.X, fromLeftBottomRect.Y);
			// to left bottom
			Rectangle toLeftBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomLeft);
			Point toLeftBottomPt = new Point(toLeftBottomRect.X, toLeftBottomRect.Y);
			// Forcing the target X to the source X makes the first attempt a pure vertical line at
			// the target's row height.
			toLeftBottomPt.X = fromLeftBottomPt.X;

			var itemList = ItemsInPath(fromLeftBottomPt, toLeftBottomPt);
			// On a hit, the first pair of points is handed back without returning, and control
			// falls through to the second attempt with fresh points.
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftBottomRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
			}
			else
			{
				graphicspath.AddLine(fromLeftBottomPt, toLeftBottomPt);
				DrawPath(graphics);
				DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftBottomPt, StoryBoardArrowDirection.Down, SmallArrow);
				return true;
			}

			// from right bottom
			Rectangle fromRightBottomRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightBottom);
			Point fromRightBottomPt = new Point(fromRightBottomRect.X, fromRightBottomRect.Y);

			// to right bottom
			Rectangle toRightBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
			Point toRightBottomPt = new Point(toRightBottomRect.X, toRightBottomRect.Y);

			// The second lane starts HalfZoomedSpacing right of the source point. It grows by
			// HalfZoomedSpacing when near a boundary, again when Width > 0 and still near one, and
			// finally by Width * HalfZoomedSpacing.
			Point middlePt = new Point(fromRightBottomPt.X + storyboard.HalfZoomedSpacing, fromRightBottomPt.Y);
			if (IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			if (fromRightBottomRect.Width > 0 && IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			middlePt.X += fromRightBottomRect.Width * storyboard.HalfZoomedSpacing;

			// The target X is overwritten with the lane X. The arrow therefore lands on the lane
			// at the target's row, not on the reserved point's X.
			toRightBottomPt.X = middlePt.X;
			// Only the vertical run is tested. The short horizontal step from the source to the
			// lane is appended unchecked.
			itemList = ItemsInPath(middlePt, toRightBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightBottomRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}


			graphicspath.AddLine(fromRightBottomPt, middlePt);
			graphicspath.AddLine(middlePt, toRightBottomPt);
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toRightBottomPt, StoryBoardArrowDirection.Down, SmallArrow);
			return true;
		}


		/// <summary>
		/// Routes from a right-top point of fromitem back left to a right-bottom point of toitem
		/// through a lane right of the source. If the target lies further right, the attempt is
		/// handed to another routing method instead.
		/// </summary>
		private bool TryDrawRUL(Graphics graphics, bool shortlines)
		{
			// from right top
			Rectangle fromRightTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
			Point fromRightTopPt = new Point(fromRightTopRect.X, fromRightTopRect.Y);
			// to right bottom
			Rectangle toRightBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
			Point toRightBottomPt = new Point(toRightBottomRect.X, toRightBottomRect.Y);

			// Both points are handed back before delegating. TryDrawRDDirect is used when fromitem
			// is higher (smaller Top) than toitem, and TryDrawRU is used otherwise. The delegate's
			// result becomes this method's result.
			if (toRightBottomPt.X > fromRightTopPt.X)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				if (fromitem.Top < toitem.Top)
				{
					return TryDrawRDDirect(graphics, shortlines);
				}
				return TryDrawRU(graphics, shortlines);
			}

			// The lane offset is the same as in TryDrawRUR: ZoomedSpacing, HalfZoomedSpacing per
			// boundary adjustment, plus Width * HalfZoomedSpacing, measured right from the source
			// point.
			Point middlePt = new Point(fromRightTopPt.X + storyboard.ZoomedSpacing, fromRightTopPt.Y);
			if (IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			if (fromRightTopRect.Width > 0 && IsCloseToBoundry(middlePt)) middlePt.X += storyboard.HalfZoomedSpacing;
			middlePt.X += fromRightTopRect.Width * storyboard.HalfZoomedSpacing;

			Point bottomLeftpt = new Point(middlePt.X, toRightBottomPt.Y);
			// The final run from the lane left to the target is tested first, then the run leaving
			// the source. The vertical run is not tested.
			var itemList = ItemsInPath(bottomLeftpt, toRightBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			// abort no room between,  try lower
			itemList = ItemsInPath(fromRightTopPt, middlePt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromRightTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}


			Point arrowToPoint = toRightBottomPt;

			if (shortlines)
			{
				arrowToPoint = new Point(fromRightTopPt.X + storyboard.HalfZoomedSpacing, fromRightTopPt.Y);
				graphicspath.AddLine(fromRightTopPt, arrowToPoint);
			}
			else
			{
				graphicspath.AddLine(fromRightTopPt, middlePt);
				graphicspath.AddLine(middlePt, bottomLeftpt);
				graphicspath.AddLine(bottomLeftpt, toRightBottomPt);
			}
			DrawPath(graphics);

			// The full route ends moving left into the target. The stub moves right from the
			// source, so the two arrow directions differ.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;

		}



		/// <summary>
		/// Routes from a left-top point of fromitem to a right-bottom point of toitem that lies
		/// strictly to its left, through a lane just left of the source. The arrow points left in
		/// both full and stub modes.
		/// </summary>
		private bool TryDrawLUL(Graphics graphics, bool shortlines)
		{
			// from left top
			Rectangle fromLeftTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
			Point fromLeftTopPt = new Point(fromLeftTopRect.X, fromLeftTopRect.Y);
			// to right bottom
			Rectangle toRightBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
			Point toRightBottomPt = new Point(toRightBottomRect.X, toRightBottomRect.Y);

			// The method is used only when the target point is strictly left of the source point.
			// An equal X also rejects it, and both reserved points are handed back.
			if (toRightBottomPt.X >= fromLeftTopPt.X)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			IStoryBoardItem itemAtPoint;

			// middle
			Point pointMiddle = new Point(fromLeftTopPt.X - storyboard.ZoomedSpacing, fromLeftTopPt.Y);
			itemAtPoint = GetItemAtPoint(pointMiddle);
			if (itemAtPoint is not null && itemAtPoint.IsScene && itemAtPoint.Guid == fromitem.ParentGuid)
			{
				if (itemAtPoint.Left == pointMiddle.X) pointMiddle.X -= storyboard.ZoomedSpacing;
				itemAtPoint = null;
			}
            pointMiddle.X -= fromLeftTopRect.Width * storyboard.HalfZoomedSpacing;
			if (IsCloseToBoundry(pointMiddle)) pointMiddle.X -= storyboard.HalfZoomedSpacing;

			Point pointto = new Point(pointMiddle.X, toRightBottomPt.Y);
			// The scene-edge test is repeated after the Width and boundary shifts, because those
			// may have moved the lane onto the source scene's Left edge.
			itemAtPoint = GetItemAtPoint(pointMiddle);
			if (itemAtPoint is not null && itemAtPoint.IsScene && itemAtPoint.Guid == fromitem.ParentGuid)
			{
				if (itemAtPoint.Left == pointMiddle.X) pointMiddle.X -= storyboard.ZoomedSpacing;
				itemAtPoint = null;
			}
			// pointto was built before the second scene check, so its X is resynchronised to keep
			// the lane segment vertical.
			pointto.X = pointMiddle.X;
			// The vertical lane run and the final run into the target are tested. The first run,
			// from the source to the lane, is appended without a check.
			var itemList = ItemsInPath(pointMiddle, pointto);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}

			// abort no room between,  try lower
			itemList = ItemsInPath(pointto, toRightBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toRightBottomRect);
				return false;
			}


			Point arrowToPoint = toRightBottomPt;

			if (shortlines)
			{
				arrowToPoint = new Point(fromLeftTopPt.X - storyboard.HalfZoomedSpacing, fromLeftTopPt.Y);
				graphicspath.AddLine(fromLeftTopPt, arrowToPoint);
			}
			else
			{
				graphicspath.AddLine(fromLeftTopPt, pointMiddle);
				graphicspath.AddLine(pointMiddle, pointto);
				graphicspath.AddLine(pointto, toRightBottomPt);
			}
			DrawPath(graphics);

			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowToPoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
			return true;

		}

		/// <summary>
		/// Routes from a left-top point of fromitem to a left-bottom point of toitem that is not
		/// left of it. The route goes out left to a lane, vertically to the target's row, then
		/// right into the target.
		/// </summary>
		private bool TryDrawLURSpecial(Graphics graphics)
		{
			Rectangle fromLeftTopRect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
			Point fromLeftTopPt = new Point(fromLeftTopRect.X, fromLeftTopRect.Y);
			// to left bottom
			Rectangle toLeftBottomRect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
			Point toLeftBottomPt = new Point(toLeftBottomRect.X, toLeftBottomRect.Y);

			// A source point to the right of the target point rejects this shape and hands both
			// reserved points back.
			if (fromLeftTopPt.X > toLeftBottomPt.X)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			// The lane lies ZoomedSpacing left of the source, HalfZoomedSpacing further when near
			// a boundary, then Width * HalfZoomedSpacing further. Example: X 300, not near, Width
			// 2, values 20 and 10 give 260.
			Point middlePt = new Point(fromLeftTopPt.X - storyboard.ZoomedSpacing, fromLeftTopPt.Y);
			if (IsCloseToBoundry(middlePt)) middlePt.X -= storyboard.HalfZoomedSpacing;
			middlePt.X -= fromLeftTopRect.Width * storyboard.HalfZoomedSpacing;

			// All three segments are tested here in source-to-target order, unlike most routes in
			// this class, which leave one segment unchecked.
			var itemList = ItemsInPath(fromLeftTopPt, middlePt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			Point bottomLeftpt = new Point(middlePt.X, toLeftBottomPt.Y);


			// abort no room between,  try lower
			itemList = ItemsInPath(middlePt, bottomLeftpt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			itemList = ItemsInPath(bottomLeftpt, toLeftBottomPt);
			if (itemList.Count != 0)
			{
				RemoveTriedPoint(fromitem, fromLeftTopRect);
				RemoveTriedPoint(toitem, toLeftBottomRect);
				return false;
			}

			graphicspath.AddLine(fromLeftTopPt, middlePt);
			graphicspath.AddLine(middlePt, bottomLeftpt);
			graphicspath.AddLine(bottomLeftpt, toLeftBottomPt);
			DrawPath(graphics);

			// The final run moves right into the target, so the arrow is drawn ToRight.
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toLeftBottomPt, StoryBoardArrowDirection.ToRight, SmallArrow);
			return true;

		}
	}
}
