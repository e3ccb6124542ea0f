/*
 * Shared base for commands that insert a drawn shape. By default OnExecute commits the slide view
 * and asks the stage to start an add operation, and the stage then calls back AddShape or
 * CancelShape. Subclasses set ShapeType and ShapeRendererType in their constructors and name the
 * undo transaction. When called from a gallery button, the command can instead swap the renderer
 * of selected picture shapes or change existing shapes through the formatter context.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Undo;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class NewDrawingShapeCommand : BaseCommand
{
    #region Constructors

    protected NewDrawingShapeCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Stage callback that routes to the virtual OnAddShape, so a subclass override runs after the
    /// base creates the shape.
    /// </summary>
    internal void AddShape(object sender,
                           StageOperationEventArgs e) => OnAddShape(e);

    protected virtual void ApplyPlaceholderRenderer(IShape placeholderShape) =>
        placeholderShape.Renderer = ShapeRendererCreator.Create(RendererType, placeholderShape);

    protected virtual void OnAddShape(StageOperationEventArgs e)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;

        // Without a current slide or a shape type, nothing is created and e.Shape is left
        // untouched.
        if (slide != null && ShapeType != null)
        {
            if (e.SuspendThumbnail)
                slide.SuspendThumbnailUpdate();

            // The group is stored on e.UndoGroup and not disposed here, so it stays open for the
            // stage. A null or empty TransactionName falls back to the generic insert-shape name.
            e.UndoGroup = UndoManager.BeginUndoGrouping(string.IsNullOrEmpty(TransactionName)
                                                            ? Resources.InsertShapeTransactioName
                                                            : TransactionName);

            // The shape collection is added to the group before the shape is created, so it is
            // registered before the insertion changes it.
            e.UndoGroup.Add(slide.Shapes);

            e.Shape = CreateShape(slide);
        }
    }

    protected virtual IShape CreateShape(ISlideBase slide) => ShapeFactory.Create(ShapeType, shape => shape.Initialize(slide));

    private void CancelShape(object sender,
                             StageOperationCancelEventArgs e)
    {
        OnCancelShape(e);

        ISlideBase slide = ProjectProvider.CurrentSlideBase;

        // Thumbnail updates resume only when all three conditions hold, so a cancel without a
        // shape leaves them as they were.
        if (slide != null && ShapeType != null && e.Shape != null)
            slide.ResumeThumbnailUpdate();
    }

    protected virtual void OnCancelShape(StageOperationCancelEventArgs e)
    {
    }

    /// <summary>
    /// This is an exact type match, so a renderer of a derived type counts as different, and a null
    /// rendererType never matches.
    /// </summary>
    protected virtual bool RenderersEqual(Type rendererType,
                                          IShapeRenderer renderer) => rendererType == renderer.GetType();

    protected virtual IShapeRenderer CreateRendererInstanceForPictureShape(Type rendererType,
                                                                           IShape picture)
    {
        // A null type yields a null renderer, which OnExecute then assigns to the picture.
        if (rendererType == null)
            return null;

        IShapeRenderer renderer = ShapeRendererCreator.Create(rendererType, picture);

        return renderer;
    }

    protected override void OnExecute(params object[] values)
    {
        SlideView?.Commit();

        // Gallery actions are handled only when exactly one argument is passed; any other call
        // goes to the normal add below.
        if (values is {Length: 1})
        {
            if (values[0] is ShapeGalleryButton button)
            {
                if (button.Action == ShapeButtonAction.Picture)
                {
                    List<IShape> selection = new(FormatterContext.Shapes);

                    List<IShape> pictures = selection.FindAll(shape => shape is IPictureShape ||
                                                                       (shape is IPlaceholder ph &&
                                                                        ph.PlaceholderType == PlaceholderType.Picture));

                    int pictureCount = pictures.Count;

                    // With no pictures selected, a Picture action fails the Change test and falls
                    // through to the add operation at the end.
                    if (pictureCount > 0)
                    {
                        using (IUndoGroup _ = UndoManager.BeginUndoGrouping(Resources.ChangeShape))
                        {
                            foreach (IShape picture in pictures)
                            {
                                IShapeRenderer renderer = null;

                                // A picture with no renderer gets one only when RendererType is
                                // not null, and one with a renderer is replaced when the types
                                // differ. For example, an existing renderer with a null
                                // RendererType compares unequal, so the renderer is set to null.
                                if (picture.Renderer is null
                                        ? RendererType is not null
                                        : !RenderersEqual(RendererType, picture.Renderer))
                                {
                                    // The renderer is built for the editing-context shape when one
                                    // exists, otherwise for the picture itself. The picture joins
                                    // the undo group before its renderer changes.
                                    renderer = CreateRendererInstanceForPictureShape(RendererType, picture.EditingContextShape() ?? picture);

                                    _.Add(picture);

                                    picture.Renderer = renderer;
                                }
                            }
                        }

                        return;
                    }
                }

                if (button.Action == ShapeButtonAction.Change)
                {
                    // Change reuses AddShape to build the replacement and ApplyPlaceholderRenderer
                    // for placeholders. The flag passed is false here and true for callout
                    // buttons.
                    FormatterContext.ChangeShape(AddShape, false, ApplyPlaceholderRenderer);

                    return;
                }
            }
            else if (values[0] is CalloutGalleryButton calloutButton && calloutButton.Action == ShapeButtonAction.Change)
            {
                FormatterContext.ChangeShape(AddShape, true);

                return;
            }
        }

        // The add is queued through BeginInvoke rather than started inline, and it is skipped when
        // there is no stage.
        Stage?.BeginInvoke(() => Stage.StartAdd(AddShape, CancelShape));
    }

    protected override void OnUpdate()
    {
        // This needs only a shape container, not a current slide.
        Enabled = HasProject && ProjectProvider.CurrentShapeContainer != null;
        Visible = true;
    }

    #endregion

    #region Properties

    protected abstract string TransactionName { get; }

    protected Type ShapeType { get; set; }

    protected ShapeRendererType ShapeRendererType { get; set; }

    /// <summary>
    /// This is null when ShapeRendererType is None; otherwise it is the type that
    /// ShapeRendererCreator maps from that kind.
    /// </summary>
    protected Type RendererType => ShapeRendererType != ShapeRendererType.None
                                       ? ShapeRendererCreator.TypeFromShapeRendererType(ShapeRendererType)
                                       : null;

    #endregion
}
