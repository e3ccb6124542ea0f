using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Forms.ZoomPan;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls;
using Zaldaren.Windows.Forms;
using RibbonClasses = Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;

/// <summary>
/// Opens the output size form for the current story.
/// </summary>
public sealed class RibbonOutputSizeCommand : BaseCommand
{
    private RibbonOutputSizeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Output);
    }

    public override string Text
    {
        get { return ElbeLia.Properties.Resources.OutputSize; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object[] values)
    {
        var story = ProgramState.Story;
        if (story != null)
        {
            // Every change made while the form is open is collected into one undo group named
            // after the command.
            using (Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.OutputSize))
            {
                ElbeLia.Forms.ZoomPan.OutputSizeForm.Show(story);
            }
        }
    }

    /// <summary>
    /// Left empty, so Enabled and Visible come from the base class.
    /// </summary>
    protected override void OnUpdate()
    {
    }
}
