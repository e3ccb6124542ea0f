/*
 * Ribbon command that hosts the emphasis animation gallery widget and keeps the selected emphasis
 * animation in the shared ribbon animation context. The gallery is created lazily on first access.
 * Both its selection event and each command update go through one helper, which stores the
 * selection and refreshes the duration, delete and options commands. Updates respond to project,
 * history and shape selection changes.
 */
using System.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonEmphasisAnimationsGallery : BaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Null until Gallery is first read, and set back to null on dispose.
    /// </summary>
    private EmphasisAnimationsGallery gallery;

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    public WidgetBase Widget => Gallery;

    internal EmphasisAnimationsGallery Gallery
    {
        get
        {
            // Created once with this command attached and the selection handler wired, so later
            // reads return the same instance.
            if (gallery is null)
            {
                gallery = new EmphasisAnimationsGallery
                {
                    Command = this
                };

                gallery.EmphasisAnimationSelected += Gallery_EmphasisAnimationSelected;
            }

            return gallery;
        }
    }

    internal RibbonEmphasisAnimationsGallery()
    {
        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.HistoryChanged |
                 ProjectEvent.ShapeSelectionChanged;

        QuickAccessKey = "SA";
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Runs only when disposing explicitly. A gallery that was never created is skipped, and
        // the handler is removed before the gallery is disposed.
        if (disposing &&
            gallery != null)
        {
            gallery.EmphasisAnimationSelected -= Gallery_EmphasisAnimationSelected;
            gallery.Dispose();
            gallery = null;
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // An existing selection is kept. When none is stored, the first emphasis type common to
        // the selected shapes is taken, or null if there is none.
        SetSelectedAnimation(UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType ??
                             UI.Ribbon.AnimationContext
                                .GetCommonSelectedEmphasisAnimationTypes()
                                .FirstOrDefault());

        // Only a gallery that already exists is refreshed, so an update never builds the widget.
        gallery?.Update();
    }

    private void Gallery_EmphasisAnimationSelected(object sender, ShapeEmphasisAnimationSelectedEventArgs e)
    {
        SetSelectedAnimation(e.EmphasisType);
    }

    private static void SetSelectedAnimation(ShapeEmphasisAnimation? emphasisType)
    {
        // Returns early when the value is unchanged, so the three dependent commands are refreshed
        // only on a real change.
        if (UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType == emphasisType)
        {
            return;
        }

        UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType = emphasisType;

        Command.GetCommand<RibbonShapeEmphasisDuration>().Update();
        Command.GetCommand<RibbonShapeEmphasisDelete>().Update();
        Command.GetCommand<RibbonShapeEmphasisAnimationOptions>().Update();
    }
}
