using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Matrix = System.Drawing.Drawing2D.Matrix;

/// <summary>
/// Base of the merge-shapes commands (union, exclude, fragment, intersect, subtract): combines the
/// outlines of the selected shapes with <see cref="CombineMode"/> into new merged shapes that take
/// the first shape's appearance, and deletes the originals, as one undo step. A picture as first
/// shape gives cropped pictures drawn in the merged outline instead. Hovering a merge menu item
/// previews the result.
/// </summary>
public abstract class RibbonMergeShapesBaseCommand : RibbonShapeBaseCommand, ILivePreview
{
    protected abstract GeometryCombineMode CombineMode { get; }

    protected abstract MergeShapeAction MergeAction { get; }

    /// <summary>
    /// True when a slide is edited and at least two selected shapes can take part in a merge.
    /// </summary>
    public static bool CanMerge()
    {
        return EditingSlide && ProjectProvider.CurrentSlideBase != null && GetShapes().Count() > 1;
    }

    /// <summary>
    /// The selected shapes that can take part, in selection order: shapes that support merging, and
    /// pictures.
    /// </summary>
    protected static IEnumerable<IShape> GetShapes()
    {
        IReadOnlyList<IShape>? selected = ProjectProvider.CurrentSlideBase?.Shapes.Selected;
        return selected == null
            ? Enumerable.Empty<IShape>()
            : selected.Where(shape => shape.SupportsMergeShapes || shape is Picture);
    }

    /// <summary>
    /// The shapes in z-order, bottom first; the bottom shape gives its appearance to the result.
    /// </summary>
    protected virtual IList<IShape> GetShapesToMerge() =>
        GetShapes().OrderBy(shape => shape.Index).ToList();

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = CanMerge();
    }

    protected override void OnExecute(params object[] values)
    {
        if (!CanMerge())
            return;

        IList<IShape> shapesToMerge = GetShapesToMerge();

        // The merged shape has no states of its own, so states of the originals are lost: the
        // author confirms first.
        if (shapesToMerge.Any(shape => shape.States != null && shape.States.Count > 1) &&
            MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.MergeShapesRemoveStatesPromptText,
                Zaldaren.Design.Properties.Resources.MergeShapes, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }

        using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.MergeShapesTransactioName, Command.NotifyShapeSelectionChanged))
        {
            undoGroup.Add(ProjectProvider.CurrentSlideBase.Shapes);
            MergeShapes(shapesToMerge);
        }

        Command.NotifyShapeSelectionChanged();
    }

    public RibbonLivePreviewOperation GetOperation(LivePreviewEventArgs e)
    {
        return new MergeShapesLivePreviewOperation(e, GetShapesToMerge(), this);
    }

    /// <summary>
    /// Replaces the given shapes with their merge; the results are selected. Nothing changes when
    /// the merge leaves no area (for example an intersection of shapes that do not overlap).
    /// </summary>
    internal void MergeShapes(IList<IShape> shapesToMerge)
    {
        if (shapesToMerge.Count < 2)
            return;

        IList<IShape> mergedShapes = CreateMergedShapes(shapesToMerge, false);
        if (mergedShapes.Count == 0)
            return;

        foreach (IShape shape in shapesToMerge)
        {
            ((ITimeCollectionItem)shape).Delete();
        }

        foreach (IShape mergedShape in mergedShapes)
        {
            ((ITimeCollectionItem)mergedShape).Select(SelectionReason.MultiSelect);
        }
    }

    /// <summary>
    /// Merges all shapes into one result (several when <paramref name="split"/> is set and the
    /// result falls apart), placed on the slide.
    /// </summary>
    protected virtual IList<IShape> CreateMergedShapes(IList<IShape> shapesToMerge, bool split)
    {
        IShape firstShape = shapesToMerge.First();
        return firstShape is Picture picture
            ? CreateMergedPictureShapes(shapesToMerge, picture, CombineMode, split, new RibbonMergeShapesFlippedPictureHelper(picture)).ToList()
            : CreateMergedShapes(shapesToMerge, firstShape, CombineMode, split);
    }

    /// <summary>
    /// Combines the outlines with <paramref name="combineMode"/> and adds one merged shape for the
    /// result, or one for each separate piece when <paramref name="split"/> is set. Pieces under
    /// one unit wide or high are dropped. The shapes take <paramref name="baseShape"/>'s
    /// appearance.
    /// </summary>
    protected IList<IShape> CreateMergedShapes(IList<IShape> shapesToMerge, IShape baseShape, GeometryCombineMode combineMode, bool split)
    {
        List<IShape> mergedShapes = new List<IShape>();
        using GraphicsPath mergedPath = MergePaths(shapesToMerge, baseShape, combineMode);

        foreach (GraphicsPath piece in Pieces(mergedPath, split))
        {
            using (piece)
            {
                if (!IsValid(piece))
                    continue;

                RectangleF bounds = piece.GetBounds();
                GraphicsPath localPath = (GraphicsPath)piece.Clone();
                using (Matrix matrix = new Matrix())
                {
                    matrix.Translate(-bounds.X, -bounds.Y);
                    localPath.Transform(matrix);
                }

                MergedShape mergedShape = ShapeFactory.Create<MergedShape>(baseShape.Slide, shape =>
                {
                    shape.MergeAction = MergeAction;
                    ((MergedShapeRenderer)shape.Renderer).MergedPath = localPath;
                    shape.InternalAppearance = (IAppearance)baseShape.Appearance.DeepClone();
                    shape.Location = bounds;
                });
                mergedShapes.Add(mergedShape);
            }
        }

        return mergedShapes;
    }

    /// <summary>
    /// Combines the outlines like <see cref="CreateMergedShapes(IList{IShape}, IShape, GeometryCombineMode, bool)"/>,
    /// but each result is a copy of <paramref name="basePicture"/> cropped to the result's bounds
    /// and drawn in its outline, mirrored back for flipped pictures by <paramref name="flipHelper"/>.
    /// </summary>
    protected IEnumerable<IShape> CreateMergedPictureShapes(IList<IShape> shapesToMerge, IShape basePicture, GeometryCombineMode combineMode, bool split,
        RibbonMergeShapesFlippedPictureHelper flipHelper)
    {
        List<IShape> pictures = new List<IShape>();
        RectangleF uncroppedImageBounds = flipHelper.GetUncroppedImageBounds();
        using GraphicsPath mergedPath = MergePaths(shapesToMerge, basePicture, combineMode);

        foreach (GraphicsPath piece in Pieces(mergedPath, split))
        {
            using (piece)
            {
                if (!IsValid(piece))
                    continue;

                RectangleF combinedBounds = piece.GetBounds();
                RectangleF cropRect = flipHelper.GetCropRectangle(uncroppedImageBounds, combinedBounds);
                GraphicsPath croppedMergedPath = (GraphicsPath)piece.Clone();
                using (Matrix matrix = new Matrix())
                {
                    matrix.Translate(-combinedBounds.X, -combinedBounds.Y);
                    croppedMergedPath.Transform(matrix);
                }

                flipHelper.AdjustAfterMerge(croppedMergedPath, ref combinedBounds, ref cropRect);

                var picture = (Picture)basePicture.Clone(basePicture.Slide.Shapes);
                picture.Renderer = new MergedShapeRenderer(picture) { MergedPath = croppedMergedPath };
                picture.CropRectangle = cropRect;
                picture.Location = combinedBounds;
                pictures.Add(picture);
            }
        }

        return pictures;
    }

    /// <summary>
    /// The outlines in slide coordinates combined in list order, so Exclude subtracts every later
    /// shape from the first. A picture that is not drawn as a shape counts as its bounds.
    /// </summary>
    private static GraphicsPath MergePaths(IList<IShape> shapesToMerge, IShape baseShape, GeometryCombineMode combineMode)
    {
        List<GraphicsPath> paths = shapesToMerge.Select(shape => GetOutline(shape, baseShape)).ToList();
        try
        {
            return GraphicsPathGeometryHelper.MergePaths(paths, combineMode);
        }
        finally
        {
            paths.ForEach(path => path.Dispose());
        }
    }

    private static GraphicsPath GetOutline(IShape shape, IShape baseShape)
    {
        GraphicsPath? path = shape is Picture { DrawAsShape: false } ? null : shape.GetPath();
        if (path != null && path.PointCount > 0)
            return (GraphicsPath)path.Clone();

        var rectanglePath = new GraphicsPath();
        rectanglePath.AddRectangle(ImagingHelper.NormalizeRectangle(RibbonMergeShapesFlippedPictureHelper.GetShapeBounds(shape, baseShape)));
        return rectanglePath;
    }

    /// <summary>
    /// The whole path, or with <paramref name="split"/> one path for each outer figure together
    /// with the holes that lie inside it.
    /// </summary>
    private static IEnumerable<GraphicsPath> Pieces(GraphicsPath path, bool split)
    {
        if (!split)
        {
            yield return (GraphicsPath)path.Clone();
            yield break;
        }

        List<GraphicsPath> figures = new List<GraphicsPath>();
        using (var iterator = new GraphicsPathIterator(path))
        {
            using var figure = new GraphicsPath();
            while (iterator.NextSubpath(figure, out _) > 0)
            {
                if (figure.PointCount > 0)
                    figures.Add((GraphicsPath)figure.Clone());
                figure.Reset();
            }
        }

        // A figure whose points lie inside another figure is a hole of it; the others are outer
        // figures, each a piece of its own.
        bool IsInside(GraphicsPath inner, GraphicsPath outer) =>
            !ReferenceEquals(inner, outer) &&
            outer.GetBounds().Contains(inner.GetBounds()) &&
            inner.PathPoints.All(point => outer.IsVisible(point));

        List<GraphicsPath> outers = figures.Where(figure => !figures.Any(other => IsInside(figure, other))).ToList();
        foreach (GraphicsPath outer in outers)
        {
            var piece = (GraphicsPath)outer.Clone();
            foreach (GraphicsPath hole in figures.Where(figure => !outers.Contains(figure) && IsInside(figure, outer)))
            {
                piece.AddPath(hole, false);
            }

            yield return piece;
        }

        figures.ForEach(figure => figure.Dispose());
    }

    private static bool IsValid(GraphicsPath path)
    {
        if (path.PointCount < 1)
            return false;
        RectangleF bounds = ImagingHelper.NormalizeRectangle(path.GetBounds());
        return bounds.Width >= 1f && bounds.Height >= 1f;
    }
}
