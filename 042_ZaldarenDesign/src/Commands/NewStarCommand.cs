/*
 * Serves as the abstract base for star commands, parameterized by Points. OnAddShape opens an undo
 * group, adds the slide's shape collection to it and creates a StarShape initialized with the
 * point count. The renderer overrides pass the same count to placeholder renderers, renderer
 * comparison and picture-shape renderers, so every path uses one number of points.
 */
using System;

using Zaldaren.Design.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

using Shape = Zaldaren.Design.Shapes.Simple.StarsAndBanners.StarShape;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public abstract class NewStarCommand : NewDrawingShapeCommand
    {
        /// <summary>
        /// Point count, 4 unless changed. It is read when the shape is created and whenever a
        /// renderer is built or compared.
        /// </summary>
        public int Points { get; set; } = 4;

        protected NewStarCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            ShapeType = typeof(Shape);
            ShapeRendererType = ShapeRendererType.Star;
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.NewStarCommandTransactionName; }
        }

        protected override void OnAddShape(StageOperationEventArgs e)
        {
            // When there is no current slide or no ShapeType, nothing is set on e: no undo group,
            // no shape.
            ISlideBase slide = ProjectProvider.CurrentSlideBase;
            if (slide != null && ShapeType != null)
            {
                if (e.SuspendThumbnail)
                {
                    slide.SuspendThumbnailUpdate();
                }
                // The group is opened and the shapes collection added before the star is created,
                // so the insertion falls inside the group. The group is left open on e rather than
                // closed here.
                e.UndoGroup = UndoManager.BeginUndoGrouping(TransactionName);
                e.UndoGroup.Add(slide.Shapes);

                e.Shape = ShapeFactory.Create<Shapes.Simple.StarsAndBanners.StarShape>(
                    shape => shape.Initialize(slide, Points)
                    );
            }
        }

        protected override void ApplyPlaceholderRenderer(IShape placeholderShape)
        {
            base.ApplyPlaceholderRenderer(placeholderShape);
            ((Shapes.Simple.StarsAndBanners.IStarShapeRenderer)placeholderShape.Renderer).Points = Points;
        }

        /// <summary>
        /// A renderer matches only when the base check passes and its point count equals Points, so
        /// a 5-point renderer is not treated as equal for a 4-point command.
        /// </summary>
        protected override bool RenderersEqual(Type rendererType, Shapes.IShapeRenderer renderer)
        {
            return base.RenderersEqual(rendererType, renderer)
                && ((Shapes.Simple.StarsAndBanners.IStarShapeRenderer)renderer).Points == Points;
        }

        protected override Shapes.IShapeRenderer CreateRendererInstanceForPictureShape(Type rendererType, IShape picture)
        {
            if (rendererType == null)
            {
                return null;
            }
            return Shapes.ShapeRendererCreator.CreateStarShapeRendererForPictureShape(picture, Points);
        }
    }
}
