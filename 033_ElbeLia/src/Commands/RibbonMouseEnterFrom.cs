/*
 * Drop-down ribbon command that opens a popup for choosing the side from which the mouse cursor
 * enters the slide. It is enabled only when the formatter context holds exactly one slide
 * containing at least one mouse cursor shape whose start position can move, and this is re-checked
 * on each current-slide change. The popup is built on first access and disposed with the command.
 */
namespace ElbeLia.Commands;

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shapes;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Ribbon drop-down command to change the cursor animation behavior ie. whether the cursor
/// is animated from the side when entering the slide
/// </summary>
public sealed class RibbonMouseEnterFrom : BaseCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;

    internal RibbonMouseEnterFrom()
    {
        this.Image = SR.GetSharedImage(ElbeLia.Shared.SharedImages.MouseEntryAnimation);
        this.Events = ProjectEvent.CurrentSlideChanged;
        this.QuickAccessKey = "ME";
    }

    public override string Text => Resources.EnterFromNewLine;

    public override string ToolTipTitle => Resources.MouseEnterFromToolTip;

    /// <summary>
    /// Nothing runs here; the choice is made in the popup.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Example: with two slides in the context this is false even if both hold movable cursors;
    /// with one slide, a single movable cursor among many other shapes is enough because Any is
    /// used.
    /// </summary>
    private static bool MouseCanMoveStartPosition
    {
        get
        {
            IReadOnlyList<ISlideBase> slides = Zaldaren.Design.UI.Ribbon.FormatterContext.Slides;
            if (slides.Count == 1)
            {
                var shapes = slides[0].Shapes;
                // A null shape collection is treated as having no movable cursor.
                if (shapes is not null)
                {
                    // The as-cast yields null for non-cursor shapes, and the property pattern
                    // fails on null, so other shape types are skipped.
                    return shapes.Any(shape => shape as IMouseCursorShape is { CanMoveStartPosition: true });
                }

                return false;
            }

            return false;
        }
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = MouseCanMoveStartPosition;
    }

    public IRibbonPopup Popup
    {
        // Created on first read and then reused.
        get { return this.popup ?? (this.popup = new MouseEntranceDirectionPopup()); }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Clearing the field after disposal lets a later read of Popup create a new popup.
        if (disposing && this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }
    }
}
