/*
 * Fragment merge that splits overlapping shapes into separate non-overlapping pieces. The first
 * shape decides the merge function: a picture-aware merge that carries the flip helper, or the
 * ordinary shape merge. Pairwise intersections are computed first. Each intersection then has the
 * others subtracted from it, and pairs of intersections are intersected again. Finally each
 * original shape has the others subtracted from it. Results whose corners match an earlier
 * fragment are deleted. The survivors are raised and multi-selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using System.Windows.Media;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using Zaldaren.Timeline.Model;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesFragmentCommand : RibbonMergeShapesBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.MergeShapesFragmentCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MergeShapesFragmentCommandToolTip;

    protected override GeometryCombineMode CombineMode => GeometryCombineMode.Union;

    protected override MergeShapeAction MergeAction => MergeShapeAction.Fragment;

    public RibbonMergeShapesFragmentCommand() =>
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.MergeShapesFragmentCommandImage);

    protected override IList<IShape> CreateMergedShapes(IList<IShape> shapesToMerge, bool split)
    {
        IShape firstShape = shapesToMerge.First();
        // The helper is built once here from the first picture and shared by every merge call made
        // through the lambda below.
        RibbonMergeShapesFlippedPictureHelper flipHelper = firstShape is Picture pic ? new RibbonMergeShapesFlippedPictureHelper(pic) : null;
        return firstShape is Picture pic2
            ? CreateFragmentedShapes(shapesToMerge, pic2, (picShapesToMerge, basePic, combineMode, splitPic) =>
                CreateMergedPictureShapes(picShapesToMerge, basePic, combineMode, splitPic, flipHelper).ToList())
            : CreateFragmentedShapes(shapesToMerge, firstShape, CreateMergedShapes);
    }

    /// <summary>
    /// The temporary intersections stored in unProcessed are deleted once the passes that need them
    /// are done. Only the deduplicated fragments survive and are returned.
    /// </summary>
    private IList<IShape> CreateFragmentedShapes(IList<IShape> shapesToMerge, IShape baseShape, Func<IList<IShape>, IShape, GeometryCombineMode, bool, IList<IShape>> mergeShapeFunc)
    {
        List<IShape> fragments = new List<IShape>();
        List<IShape> unProcessed = new List<IShape>();
        List<IShape> allShapes = shapesToMerge.ToList();
        foreach (IShape shape1 in shapesToMerge)
        {
            // Removing shape1 before the inner loop visits each unordered pair once. For A, B, C
            // this gives AB, AC, BC.
            allShapes.Remove(shape1);
            foreach (IShape shape2 in allShapes)
            {
                // A null result is skipped, so pairs that produce nothing add no intersection.
                IList<IShape> shapesToMerge1 = mergeShapeFunc(new List<IShape>(2) { shape1, shape2 }, baseShape, GeometryCombineMode.Intersect, false);
                if (shapesToMerge1 != null)
                {
                    unProcessed.AddRange(shapesToMerge1);
                }
            }
        }

        // Treats a shape as a duplicate when both its top-left and bottom-right corners are less
        // than 2 units from those of an existing fragment on each axis.
        Func<IShape, bool> aggregator = x =>
        {
            return ContainsShape(fragments, x);

            bool ContainsShape(IList<IShape> shapes, IShape shape)
            {
                return shapes.Any(s =>
                {
                    return AreClose(s.Location.TopLeft(), shape.Location.TopLeft()) && AreClose(s.Location.BottomRight(), shape.Location.BottomRight());
                });

                bool AreClose(PointF point1, PointF point2)
                {
                    return Math.Abs(point1.X - point2.X) < 2 && Math.Abs(point1.Y - point2.Y) < 2;
                }
            }
        };
        // A duplicate is removed from the timeline and disposed instead of being kept, so each
        // region appears once.
        Action<IShape> addFragment = shape =>
        {
            if (aggregator(shape))
            {
                DeleteShape(shape);
            }
            else
            {
                fragments.Add(shape);
            }
        };
        foreach (IShape intersection in unProcessed)
        {
            // The current intersection leads the list given to the Exclude merge, and the
            // remaining intersections follow it.
            List<IShape> otherIntersections = unProcessed.Where(i => i != intersection).ToList();
            otherIntersections.Insert(0, intersection);
            foreach (IShape shape in mergeShapeFunc(otherIntersections, baseShape, GeometryCombineMode.Exclude, true))
            {
                addFragment(shape);
            }
        }

        List<IShape> allUnProcessed = unProcessed.ToList();
        foreach (IShape intersection in unProcessed)
        {
            // Removing each intersection before it is paired visits every pair of intersections
            // once, as in the first loop.
            allUnProcessed.Remove(intersection);

            foreach (IShape shape in allUnProcessed.SelectMany(i =>
                mergeShapeFunc(new List<IShape>(2)
                {
                    intersection, i
                }, baseShape, GeometryCombineMode.Intersect, false)))
            {
               addFragment(shape);
            }
        }

        // The intermediate intersections are deleted only after both passes above have used them
        // as input.
        foreach (IShape shape in unProcessed)
        {
            DeleteShape(shape);
        }

        //Do a pass on merged shapes
        foreach (IShape shapeToMerge in shapesToMerge)
        {
            // Each original shape goes first, and all the other originals follow it for the
            // Exclude merge.
            List<IShape> allToMerge = shapesToMerge.ToList().Where(shape => (shape != shapeToMerge)).ToList();
            allToMerge.Insert(0, shapeToMerge);
            foreach (IShape shape in mergeShapeFunc(allToMerge, baseShape, GeometryCombineMode.Exclude, true))
            {
               addFragment(shape);
            }
        }

        // Reversing before BringToFront leaves the first fragment found on top, because each call
        // raises one item above the earlier ones.
        fragments.Reverse();
        foreach (IShape fragment in fragments)
        {
            var item = (ITimeCollectionItem)fragment;
            item.BringToFront();
            item.Select(SelectionReason.MultiSelect);
        }

        return fragments;
    }

    /// <summary>
    /// Removes the shape from its timeline collection first and then releases its resources.
    /// </summary>
    private static void DeleteShape(IShape shape)
    {
        ((ITimeCollectionItem)shape).Delete();
        shape.Dispose();
    }
}
