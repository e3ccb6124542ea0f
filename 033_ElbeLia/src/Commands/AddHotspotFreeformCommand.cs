/*
 * Lets the user draw a free-form hotspot on the stage and adds it as a choice to the slide's
 * hotspot interaction. OnExecute starts a freeform drawing operation whose completion calls
 * AddShape with the drawn points. The new choice's GUID is recorded in the shared last-inserted
 * value.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using ElbeLia.Commands;

namespace ElbeLia.Commands;

public sealed class AddHotspotFreeformCommand : BaseCommand
{
    internal AddHotspotFreeformCommand()
    {
        ShowF1 = false;
        Image = StockResources.GetSharedImage(StockImages.MarkerFreeFormHotspotXSmall);
    }

    public override string Text => Resources.AddFreeFormHspot;
    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        Stage?.StartAdd(StageDrawStyle.Freeform, AddShape);
    }

    /// <summary>
    /// Leaves e.Shape unset when there is no slide or no hotspot interaction.
    /// </summary>
    private void AddShape(object sender, StageOperationEventArgs e)
    {
        if (ProjectProvider.CurrentSlide == null)
        {
            return;
        }

        var currentInteraction = AddHotspotChoiceCommand.GetCurrentHotspotInteraction();
        if (currentInteraction != null)
        {
            // The undo group closes at the end of this block, so the insertion forms one undo
            // step.
            using (UndoManager.BeginUndoGrouping(Resources.InsertFreeform))
            {
                e.Shape = currentInteraction.AddFreeformChoice(e.Points) as IShape;
                // The as-cast yields null when the returned choice is not an IShape, and then the
                // GUID is left unchanged.
                if (e.Shape != null)
                {
                    AddHotspotChoiceCommand.LastInsertedChoiceGuid = e.Shape.Guid;
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
