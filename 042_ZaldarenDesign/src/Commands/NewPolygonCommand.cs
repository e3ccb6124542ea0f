/*
 * Serves as the shared base for commands that insert polygons whose side count comes from Sides.
 * Subclasses set the image and Sides in their constructors, while this class fixes the shape
 * class, renderer kind and undo name. OnAddShape builds the PolygonShape inside an undo group that
 * it hands back on the event args, RenderersEqual adds the side count to the inherited renderer
 * match, and picture shapes get a polygon renderer with the same count.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Abstract base class for all polygon commands (pentagon, octagon).
/// </summary>
public abstract class NewPolygonCommand : NewDrawingShapeCommand
{
    #region Public Properties

    /// <summary>
    /// Defaults to 5 and is read each time a shape or renderer is created, so subclasses set it in
    /// their constructors before the command runs.
    /// </summary>
    public int Sides { get; set; } = 5;

    #endregion

    #region Constructor

    protected NewPolygonCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;

        ShapeType = typeof(PolygonShape);
        ShapeRendererType = ShapeRendererType.Polygon;
    }

    #endregion

    #region Command Implementions

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override string TransactionName => Resources.NewPolygonCommandTransactionName;

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        var slide = ProjectProvider.CurrentSlideBase;

        if ((slide != null) && (ShapeType != null))
        {
            // Thumbnail refresh is suspended only when the event args ask for it.
            if (e.SuspendThumbnail)
            {
                slide.SuspendThumbnailUpdate();
            }

            // The group is opened but not closed here; it is handed to the caller through
            // e.UndoGroup. An empty TransactionName falls back to the generic insert-shape name.
            e.UndoGroup = CommandBase.UndoManager.BeginUndoGrouping(string.IsNullOrEmpty(TransactionName) ?
                        Resources.InsertShapeTransactioName : TransactionName);

            // The slide's shape collection is registered with the group before the shape is
            // created.
            e.UndoGroup.Add(slide.Shapes);

            // When there is no current slide or ShapeType is null, nothing runs, and e.Shape and
            // e.UndoGroup are left as they were.
            e.Shape = ShapeFactory.Create<PolygonShape>(shape =>
            {
                shape.Initialize(slide, Sides);
            });
        }
    }

    #endregion

    #region Methods

    protected override bool RenderersEqual(Type? rendererType, IShapeRenderer renderer)
    {
        // The && short-circuits, so the cast runs only after the base match succeeds. For example,
        // a 5-sided renderer does not match while Sides is 8.
        return (base.RenderersEqual(rendererType, renderer)) && ((IPolygonShapeRenderer)renderer).Sides == Sides;
    }

    protected override IShapeRenderer? CreateRendererInstanceForPictureShape(Type? rendererType, IShape? picture)
    {
        // A null type yields no renderer. Otherwise rendererType is not used further, and the
        // creator builds a polygon renderer for the picture with the current Sides.
        if (rendererType == null)
        {
            return null;
        }

        return ShapeRendererCreator.CreatePolygonShapeRendererForPictureShape(picture, Sides);
    }

    #endregion
}
