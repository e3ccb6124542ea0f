/*
 * Extends the stage's right-click popup with extra items, calling each base method first so the
 * added items follow the base items. It puts a Zoom entry with six speed commands among the
 * clipboard items, uses table shape items for the shape menu, and adds an AI picture edit entry
 * and a slide fine-tuning entry.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using ElbeLia.Commands;
using ElbeLia.Commands.Ai;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Configuration;
using System.Collections.Generic;

namespace ElbeLia.Controls;

public sealed class exStageContextPopup : StageContextPopup
{
    protected override void AddClipboardItems()
    {
        base.AddClipboardItems();
        // The returned item is used as the parent, so the speed items appear as a nested menu
        // under Zoom.
        var zoomMenu = AddItem(Command.GetCommand<ZoomContextMenuCommand>(), Resources.Zoom, false);

        var slowestZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuVerySlowCommand>(), string.Empty, false);
        var slowerZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuSlowCommand>(), string.Empty, false);
        var slowZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuMediumCommand>(), string.Empty, false);
        var fasterZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuFastCommand>(), string.Empty, false);
        var fastestZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuVeryFastCommand>(), string.Empty, false);
        var noZoomMenuItem = new RibbonMenuItem(Command.GetCommand<ZoomContextMenuInstantaneousCommand>(), string.Empty, false);

        // List order is menu order, from very slow to instantaneous.
        zoomMenu.Items.Add(new RibbonMenu
        {
            Items =
            {
                slowestZoomMenuItem,
                slowerZoomMenuItem,
                slowZoomMenuItem,
                fasterZoomMenuItem,
                fastestZoomMenuItem,
                noZoomMenuItem
            }
        });
    }

    protected override IEnumerable<RibbonMenuItem> GetShapeMenuItems()
    {
        // Base is not called, so the shape menu holds only the table shape items.
        return TableShapeMenuItemBuilder.GetMenuItems();
    }

    protected override void AddEditMenuItems(IChangePicture changeablePicture, string menuGroup)
    {
        base.AddEditMenuItems(changeablePicture, menuGroup);

        // Both checks must pass; because && short-circuits, HasEditablePicture runs only when the
        // subscription feature is available.
        if (Features.AiAssistantSubscription.IsAvailable()
            && EditPictureWithAiCommand.HasEditablePicture(changeablePicture))
        {
            AddItem(Command.GetCommand<EditPictureWithAiCommand>(), menuGroup, false);
        }
    }

    protected override void AddSlideItems()
    {
        base.AddSlideItems();
        // Goes into the Slide group after the base slide items.
        AddItem(Command.GetCommand<ActionFineTuningCommand>(), Resources.Slide, false);
    }
}
