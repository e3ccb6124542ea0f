/*
 * A ribbon command that shows the selected shape's entrance animation and offers a popup to choose
 * another. Its label and icon come from AnimationItem.Entrance for the current value. Choosing an
 * animation commits the slide view, then sets the animation and refreshes
 * RibbonShapeEntranceOptions inside one undo group. It finally re-runs this command's update, so
 * the label and image follow the new choice.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEntranceAnimation : RibbonAnimationBase, IRibbonPopupCommand
{
    internal RibbonShapeEntranceAnimation()
    {
        this.Image = StockResources.GetSharedImage(StockImages.RocketTakeOff);
        this.QuickAccessKey = "N";
    }

    public override string Text
    {
        get
        {
            var result = AnimationItem.Text;
            // The text always ends with a separator. Text that already spans lines gets a trailing
            // space, and single-line text gets a newline.
            if (result.Contains(Environment.NewLine, StringComparison.Ordinal))
                result += " ";
            else
                result += Environment.NewLine;
            return result;
        }
    }
    public override string ToolTipTitle => Properties.Resources.RibbonShapeEntranceAnimationToolTipTitle;

    protected override void OnExecute(params object?[] values)
    { }

    /// <summary>
    /// A new AnimationItem is built on every access, so it always reflects the current
    /// AnimationContext value.
    /// </summary>
    private AnimationItem AnimationItem => AnimationItem.Entrance(AnimationContext.ShapeEntranceAnimation);

    protected override void OnUpdate()
    {
        base.OnUpdate();

        this.Enabled = this.Enabled && AnimationContext.ShapeSupportsEntranceAnimation;
        // The icon follows the current animation, and Refresh redraws the ribbon item.
        this.Image = AnimationItem.Image;
        this.Refresh();
    }

    private ShapeAnimationRibbonPopup? popup;
    private void popup_AnimationSelected(object sender, AnimationSelectedEventArgs e)
    {
        // Selections raised while the command is updating are ignored.
        if (!this.IsUpdating)
        {
            // SlideView.Commit runs before the undo group opens, outside the grouped change.
            SlideView.Commit();
            using (UndoManager.BeginUndoGrouping(Properties.Resources.AnimationScheme))
            {
                AnimationContext.ShapeEntranceAnimation = e.Animation;
                // The options command's Enabled depends on the chosen animation (None or Bounce),
                // so it is refreshed inside the same undo group.
                Command.GetCommand(nameof(RibbonShapeEntranceOptions)).Update();
            }
            this.Update();
        }
    }

    public IRibbonPopup Popup
    {
        get
        {
            if (this.popup is null)
            {
                // The popup is created with false, where the exit command passes true.
                this.popup = new ShapeAnimationRibbonPopup(false);
                this.popup.AnimationSelected += this.popup_AnimationSelected;
            }
            return this.popup;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }
    }
}
