/*
 * Opens the marker popup for the slide's labeled graphic interaction at the mouse position. It
 * also keeps its own last-inserted choice GUID, separate from the hotspot commands' value.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class AddLabeledGraphicChoiceCommand : BaseCommand
{
    internal AddLabeledGraphicChoiceCommand()
    {
        ShowF1 = false;
    }

    public override string Text => Properties.Resources.AddChoice;
    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Scans the current slide's shapes and returns the first labeled graphic interaction, or null
    /// when the slide has none.
    /// </summary>
    public static LabeledGraphicInteraction GetCurrentLabeledGraphicInteraction()
    {
        foreach (IShape shape in ProjectProvider.CurrentSlide.Shapes)
        {
            if (shape is LabeledGraphicInteraction marker)
            {
                return marker;
            }
        }

        return null;
    }

    /// <summary>
    /// Static and shared across instances, but this command never writes it.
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
            // The popup receives whatever the lookup finds, null included, and is disposed once
            // ShowStandalone returns.
            using (var popup = new MarkerRibbonPopup(GetCurrentLabeledGraphicInteraction()))
            {
                popup.ShowStandalone(Stage, Stage.PointToClient(System.Windows.Forms.Control.MousePosition), false);
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    private static Guid lastInsertedChoiceGuid = Guid.Empty;
}
