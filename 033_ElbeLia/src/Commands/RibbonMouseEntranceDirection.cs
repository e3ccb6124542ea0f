/*
 * Combo box on the ribbon for picking the entrance direction of the animated mouse cursor. The
 * combo box is built on first access, bound to this command and subscribed to. A selection commits
 * the slide view and writes the direction to the animation context inside one undo group. OnUpdate
 * narrows the base enablement to cases where every shape to animate is a mouse cursor with a
 * movable start, then pushes the current direction back into the combo box.
 */
namespace ElbeLia.Commands;

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms.Commands;

/// <summary>
/// Ribbon drop-down command to change the cursor entrance behavior ie. the direction the cursor enters the screen
/// </summary>
public sealed class RibbonMouseEntranceDirection : RibbonAnimationBase, IRibbonWidgetCommand
{
    /// <summary>
    /// Null until ComboBox is first read; OnUpdate refreshes it only once it exists.
    /// </summary>
    private AnimationDirectionComboBox combobox;
    internal RibbonMouseEntranceDirection()
    {
        this.Image = StockResources.GetSharedImage(StockImages.ArrowRight16);
        this.QuickAccessKey = "D";
    }

    public override string Text => Resources.EnterFromColon;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The base OnUpdate runs first; the AND keeps the command disabled whenever the base
        // disabled it.
        this.Enabled = this.Enabled && MouseCanMoveStartPosition;
        if (this.combobox is not null)
        {
            // Pulls the context's current entrance direction into the combo box so it shows the
            // selected shapes' state.
            this.combobox.UpdateSelection(AnimationContext.ShapeEntranceDirection, true);
        }
    }

    /// <summary>
    /// Uses All over the shapes to animate: three cursors with one fixed start give false. An empty
    /// list returns false explicitly, where All alone would give true.
    /// </summary>
    private static bool MouseCanMoveStartPosition
    {
        get
        {
            IReadOnlyList<IShape> shapesToAnimate = FormatterContext.ShapesToAnimate;
            if (shapesToAnimate.Count > 0)
            {
                return shapesToAnimate.All(shape => shape is IMouseCursorShape { CanMoveStartPosition: true });
            }

            return false;
        }
    }

    /// <summary>
    /// Mouse entrance direction
    /// </summary>
    public static Direction MouseEntranceDirection
    {
        get
        {
            Direction direction = default;
            IReadOnlyList<IShape> shapesToAnimate = FormatterContext.ShapesToAnimate;
            if (shapesToAnimate.Count > 0)
            {
                // Only the first shape is read; a null entrance direction becomes
                // default(Direction), as does an empty list.
                direction = shapesToAnimate[0].Animations.EntranceDirection.GetValueOrDefault();
            }

            return direction;
        }
    }

    private void combobox_AnimationDirectionSelected(object sender, AnimationDirectionSelectedEventArgs e)
    {
        // Selections that arrive while the command is updating are not written back as user
        // changes.
        if (!this.IsUpdating)
        {
            // Pending slide view state is committed before the undo group opens, so it is not
            // recorded as part of the direction change.
            BaseCommand.SlideView.Commit(false, true);
            using (UndoManager.BeginUndoGrouping(Resources.AnimationScheme, null))
            {
                AnimationContext.ShapeEntranceDirection = e.Direction;
            }
        }
    }

    public AnimationDirectionComboBox ComboBox
    {
        get
        {
            if (this.combobox == null)
            {
                this.combobox = new AnimationDirectionComboBox(true, Resources.AndMiddle);
                this.combobox.Command = this;
                // The handler is attached once, when the combo box is created.
                this.combobox.AnimationDirectionSelected += this.combobox_AnimationDirectionSelected;
            }

            return this.combobox;
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase Widget => this.ComboBox;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Clearing the field lets a later read of ComboBox build and subscribe a fresh combo box.
        if (disposing && combobox != null)
        {
            combobox.Dispose();
            combobox = null;
        }
    }
}
