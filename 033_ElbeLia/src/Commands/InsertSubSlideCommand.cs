/*
 * Command that adds a new slide layer to the current slide. It creates a SubSlide over the slide's
 * sub-slide collection and makes it the selected time manager with the Add reason, all inside a
 * single undo group.
 */
using Zaldaren.Design.Commands;
using ElbeLia;
using Zaldaren.Resources;
using Zaldaren.Design;
namespace ElbeLia.Commands;

public sealed class InsertSubSlideCommand : BaseCommand
{
    internal InsertSubSlideCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SubSlideInsert);
        Events = ProjectEvent.None;
        QuickAccessKey = "SL";
        Events = ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;

    }

    public override string Text => Properties.Resources.AndSlideNewLineLayer;

    public override string ToolTipTitle => Properties.Resources.AddSlideLayerToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Does nothing when no slide is current.
        ISlide slide = ProgramState.CurrentSlide;
        if (slide != null)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.InsertSlideLayer, null))
            {
                // The undo group wraps only this call, so adding and selecting the layer undo as
                // one step.
                slide.SetSelectedTimeManager(new SubSlide(slide.SubSlides), Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.Add);
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;        
        // The button stays visible but is enabled only while a slide, and not a shape state, is
        // being edited.
        Enabled = EditingSlide && EditingShapeState == false;
    }
}
