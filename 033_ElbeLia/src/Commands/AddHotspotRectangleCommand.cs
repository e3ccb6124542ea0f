/*
 * Lets the user place a rectangular hotspot on the stage and registers it as a choice of the
 * slide's hotspot interaction. Stage completion calls AddShape, which forwards to OnAddShape. That
 * method creates the shape through the factory inside an undo group, adds it to the interaction
 * and records its GUID.
 */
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

public sealed class AddHotspotRectangleCommand : BaseCommand
{
    internal AddHotspotRectangleCommand()
    {
        ShowF1 = false;
        Image = StockResources.GetSharedImage(StockImages.HotspotRectangle16px);
    }

    public override string Text => Resources.AddRectangleHotspot;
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
            // Nothing is inserted when the slide has no hotspot interaction.
            var hi = AddHotspotChoiceCommand.GetCurrentHotspotInteraction();
            if (hi == null)
            {
                return;
            }

            // The group is stored on the event args instead of a using block, leaving its closing
            // to the stage operation.
            e.UndoGroup = UndoManager.BeginUndoGrouping(Resources.InsertHotSpot);
            e.Shape = ShapeFactory.Create<ClickableAreaRectangleShape>(shape =>
            {
                // The correctness flag is read from the interaction when the shape is created, not
                // at execution time.
                shape.Initialize(slide, hi.NewChoiceIsCorrect);
            });

            // Registration happens before the GUID is saved, matching the oval command's order.
            hi.AddHotspotChoice(e.Shape);

            // A null shape leaves the last-inserted GUID from any earlier insertion in place.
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
