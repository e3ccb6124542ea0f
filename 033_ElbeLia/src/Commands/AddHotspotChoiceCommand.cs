/*
 * Shows the hotspot choice context menu at the mouse position and holds the GUID of the most
 * recently inserted hotspot choice. The rectangle, oval and freeform commands write that GUID
 * through the static property. Executing this command can copy it onto a hotspot interaction
 * passed as the first argument.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class AddHotspotChoiceCommand : BaseCommand
{
    internal AddHotspotChoiceCommand()
    {
        ShowF1 = false;
    }

    public override string Text => string.Empty;
    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Returns the first free-form hotspot interaction among the current slide's shapes, or null if
    /// there is none.
    /// </summary>
    public static IFreeFormHotspotInteractionShape GetCurrentHotspotInteraction()
    {
        foreach (IShape shape in ProjectProvider.CurrentSlide.Shapes)
        {
            if (shape is IFreeFormHotspotInteractionShape hotspotInteraction)
            {
                return hotspotInteraction;
            }
        }

        return null;
    }

    /// <summary>
    /// Static, so the value is shared by every command instance and persists across slides.
    /// </summary>
    public static Guid LastInsertedChoiceGuid
    {
        get => lastInsertedChoiceGuid;
        set => lastInsertedChoiceGuid = value;
    }

    protected override void OnExecute(params object[] values)
    {
        if (Project != null && ProjectProvider.CurrentSlide != null)
        {
            using (var popup = new HotspotChoiceContextMenu())
            {
                // The popup is shown modelessly at the cursor, converted to stage coordinates, and
                // disposed when the block ends.
                popup.ShowStandalone(Stage, Stage.PointToClient(System.Windows.Forms.Control.MousePosition));
            }
        }

        // The popup step above runs even when no arguments are supplied; only the GUID transfer
        // needs them.
        if (CommandBase.IsNullOrEmpty(values))
        {
            return;
        }

        if (values[0] is IFreeFormHotspotInteractionShape hotspot)
        {
            hotspot.LastInsertedChoiceGuid = LastInsertedChoiceGuid;
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    private static Guid lastInsertedChoiceGuid = Guid.Empty;
}
