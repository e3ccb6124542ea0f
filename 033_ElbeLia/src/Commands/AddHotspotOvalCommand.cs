/*
 * Lets the user place an oval hotspot on the stage and registers it as a choice of the slide's
 * hotspot interaction. Stage completion calls AddShape, which forwards to OnAddShape. OnAddShape
 * opens an undo group, creates the shape through the factory, adds it to the interaction and
 * records its GUID.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using ElbeLia.Commands;

namespace ElbeLia.Commands;

public sealed class AddHotspotOvalCommand : BaseCommand
{
    internal AddHotspotOvalCommand()
    {
        ShowF1 = false;
        Image = StockResources.GetSharedImage(StockImages.HotspotOval16px);
    }

    public override string Text => Resources.AddOvalHotspot;
    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        Stage?.StartAdd(AddShape, null);
    }

    private void AddShape(object sender, StageOperationEventArgs e)
    {
        OnAddShape(e);
    }

    private void OnAddShape(StageOperationEventArgs e)
    {
        var slide = ProjectProvider.CurrentSlideBase;
        if (slide != null)
        {
            // Nothing is inserted when there is no current hotspot interaction.
            var hi = AddHotspotChoiceCommand.GetCurrentHotspotInteraction();
            if (hi == null)
            {
                return;
            }
            // The undo group is handed to the stage through the event args rather than disposed
            // here, so the stage decides when it closes.
            e.UndoGroup = UndoManager.BeginUndoGrouping(Resources.InsertHotSpot);

            e.Shape = ShapeFactory.Create<ClickableAreaOvalShape>(shape =>
            {
                // New choices take the interaction's current default for correctness.
                shape.Initialize(slide, hi.NewChoiceIsCorrect);
            });

            // The shape is added to the interaction before its GUID is recorded.
            hi.AddHotspotChoice(e.Shape);

            // Only a non-null shape updates the shared last-inserted GUID used by
            // AddHotspotChoiceCommand.
            if (e.Shape != null)
            {
                AddHotspotChoiceCommand.LastInsertedChoiceGuid = e.Shape.Guid;
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
