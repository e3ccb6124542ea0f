/*
 * Adds motion-path animations to the shapes chosen for animation on the current slide, and the
 * only entry point is a lazily built popup. When the popup reports freeform, scribble or curve,
 * the stage starts an interactive draw. The path type and the shape lists travel in a state object
 * that the stage hands back to AddShape as its callback. Every other choice builds its paths at
 * once, inside one undo group. The command is disabled unless the animation context says the shape
 * supports motion paths.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a ribbon command which when clicked on will add a motion path the shape currently in the focused in the stage.
/// </summary>
public sealed class RibbonShapeMotionPathAnimation : RibbonAnimationBase, IRibbonPopupCommand
{
    internal RibbonShapeMotionPathAnimation()
    {
        this.Image = StockResources.GetSharedImage(StockImages.CustomEntranceEffect);
        this.QuickAccessKey = "M";
    }

    #region Properties (4)

    /// <summary>
    /// Returns the Text of the control.
    /// </summary>
    public override string Text => Resources.RibbonShapeMotionPathAnimationText;

    /// <summary>
    /// Gets the tooltip title.
    /// </summary>
    /// <value>The tooltip title.</value>
    public override string ToolTipTitle => Resources.RibbonShapeMotionPathAnimationToolTipTitle;

    #endregion

    #region Methods (5)

    /// <summary>
    /// Empty because paths are added through the popup's MotionPathSelected event, not through a
    /// direct execute.
    /// </summary>
    protected override void OnExecute(params object[] values) { }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Combined with the base result, so motion-path support can only narrow what the base
        // allows, never enable a disabled command.
        this.Enabled = this.Enabled && AnimationContext.ShapeSupportsMotionPathAnimation;
    }

    /// <summary>
    /// Carries what AddShape needs once the stage draw completes. It holds the path type plus the
    /// shapes to animate and the selected shapes, as read from FormatterContext when the draw was
    /// started.
    /// </summary>
    private sealed class MotionPathState
    {
        public CustomMotionPathType CustomPathType { get; }

        public IReadOnlyList<IShape> ShapesToAnimate { get; }
        public IReadOnlyList<IShape> SelectedShapes { get; }

        public MotionPathState(CustomMotionPathType customPathType, IReadOnlyList<IShape> shapesToAnimate, IReadOnlyList<IShape> selectedShapes)
        {
            this.CustomPathType = customPathType;
            this.ShapesToAnimate = shapesToAnimate;
            this.SelectedShapes = selectedShapes;
        }
    }

    /// <summary>
    /// Adds a shape.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e"> CallBackData == CustomPathType
    /// </param>
    private void AddShape(object sender, StageOperationEventArgs e)
    {
        // Returns before any undo group is opened when there is no current slide base.
        if (ProjectProvider.CurrentSlideBase is not ISlideBase element) return;
        using (IUndoGroup undo = UndoManager.BeginUndoGrouping(
            Resources.CustomAnimationTransactionName))
        {
            // The state check sits inside the undo group, so a missing state returns after the
            // group opened but before the slide was added to it.
            if (e.CallBackData is not MotionPathState state) return;
            // The slide is added to the group before any path is created, so the new paths fall
            // under that single grouping.
            undo.Add(element);

            // Each shape gets its own path from the same drawn points e.Points, and e.Shape is
            // overwritten each time. With three shapes to animate, three paths are created and
            // e.Shape refers to the third. The last argument says whether that shape is among the
            // selected shapes.
            foreach (IShape shapeToAnimate in state.ShapesToAnimate)
                e.Shape = ShapeFactory.CreateShape<ICustomMotionPath>(shape =>
                {
                    shape.Initialize(shapeToAnimate, state.CustomPathType, e.Points, state.SelectedShapes.Contains(shapeToAnimate));
                });
        }
    }

    private void MotionPathSelected(object sender, MotionPathSelectedEventArgs e)
    {
        // Ignores popup choices while IsUpdating is set.
        if (IsUpdating) return;

        SlideView.Commit();

        // Drawn kinds map to stage draw styles: freeform to Freeform, scribble to Scribble, curve
        // to Segments. The path itself is created later in AddShape.
        switch (e.Animation)
        {
            case ShapeMotionAnimation.Freeform:
                Stage.StartAdd(StageDrawStyle.Freeform, AddShape, callBackData: new MotionPathState(CustomMotionPathType.Freeform, FormatterContext.ShapesToAnimate, FormatterContext.Shapes));
                break;
            case ShapeMotionAnimation.Scribble:
                Stage.StartAdd(StageDrawStyle.Scribble, AddShape, callBackData: new MotionPathState(CustomMotionPathType.Scribble, FormatterContext.ShapesToAnimate, FormatterContext.Shapes));
                break;
            case ShapeMotionAnimation.Curve:
                Stage.StartAdd(StageDrawStyle.Segments, AddShape, callBackData: new MotionPathState(CustomMotionPathType.Curve, FormatterContext.ShapesToAnimate, FormatterContext.Shapes));
                break;
            // Preset paths need no drawing, so they are built immediately for each shape, inside
            // one undo group with the slide recorded first.
            default:
                using (IUndoGroup undo = UndoManager.BeginUndoGrouping(Resources.CustomAnimationTransactionName))
                {
                    undo.Add(ProjectProvider.CurrentSlideBase);

                    // Line, arc and turn paths take the shape alone. Circle, square, equal
                    // triangle and trapezoid all use IShapeMotionPath and differ only by
                    // ShapeMotionPathType. Any other value creates nothing, though the group is
                    // still opened.
                    foreach (IShape shape in FormatterContext.ShapesToAnimate)
                        switch (e.Animation)
                        {
                            case ShapeMotionAnimation.Lines:
                                ShapeFactory.CreateShape<ILineMotionPath>(motionPath =>
                                    motionPath.Initialize(shape));
                                break;
                            case ShapeMotionAnimation.Arcs:
                                ShapeFactory.CreateShape<IArcMotionPath>(motionPath =>
                                    motionPath.Initialize(shape));
                                break;
                            case ShapeMotionAnimation.Turns:
                                ShapeFactory.CreateShape<ITurnMotionPath>(motionPath =>
                                    motionPath.Initialize(shape));
                                break;
                            case ShapeMotionAnimation.Circle:
                                ShapeFactory.CreateShape<IShapeMotionPath>(motionPath =>
                                    motionPath.Initialize(shape, ShapeMotionPathType.Circle));
                                break;
                            case ShapeMotionAnimation.Square:
                                ShapeFactory.CreateShape<IShapeMotionPath>(motionPath =>
                                    motionPath.Initialize(shape, ShapeMotionPathType.Square));
                                break;
                            case ShapeMotionAnimation.EqualTriangle:
                                ShapeFactory.CreateShape<IShapeMotionPath>(motionPath =>
                                    motionPath.Initialize(shape, ShapeMotionPathType.EqualTriangle));
                                break;
                            case ShapeMotionAnimation.Trapezoid:
                                ShapeFactory.CreateShape<IShapeMotionPath>(motionPath =>
                                    motionPath.Initialize(shape, ShapeMotionPathType.Trapezoid));
                                break;
                        }
                }
                // Runs after the undo group is closed so the stage's scroll area takes in the new paths.
                Stage?.CalcAutoScroll();
                break;
        }
        // Refreshes command state after every branch, including the drawn kinds whose paths only
        // arrive after the stage callback.
        this.Update();
    }

    #endregion

    #region IRibbonPopupCommand Members (1)

    /// <summary>
    /// Created on the first read of Popup and released in Dispose.
    /// </summary>
    private AddMotionPathAnimationRibbonPopup popup;

    /// <summary>
    /// Returns the popup provider for the command.
    /// </summary>
    /// <value>The popup provider.</value>
    public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
    {
        get
        {
            // Returning the existing popup keeps MotionPathSelected subscribed only once.
            if (popup is not null) return popup;
            popup = new AddMotionPathAnimationRibbonPopup();
            popup.MotionPathSelected += MotionPathSelected;
            return popup;
        }
    }

    /// <summary>
    /// The popup is released only on explicit disposal. Nulling it means a later read of Popup
    /// would build a fresh one.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing || popup == null) return;
        popup.Dispose();
        popup = null;
    }

    #endregion
}
