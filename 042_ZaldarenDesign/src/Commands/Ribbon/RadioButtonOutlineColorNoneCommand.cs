/*
 * Removes the outline from each selected radio-button shape as one undoable step, named by the
 * tooltip title string. The ribbon button shows as checked when no selected radio button has a
 * line. Execution and the checked test read the same selection of the current slide, and both skip
 * shapes that are not radio buttons.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RadioButtonOutlineColorNoneCommand : RibbonShapeBaseCommand
{
    internal RadioButtonOutlineColorNoneCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ColorNo);
    }

    public override string Text => Resources.NoBorder;

    public override string ToolTipTitle => Resources.NoBorderToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.NoBorderToolTipTitle))
        {
            foreach (var shape in ProjectProvider.CurrentSlideBase.SelectedShapes)
            {
                if (shape is IRadioButtonShape radioButtonShape)
                {
                    // The shape is registered with the undo group before its line type is changed.
                    undoGroup.Add(shape);
                    radioButtonShape.ButtonAppearance.LineType = LineType.None;
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Checked requires a current slide. With no slide base it is checked, and otherwise it is
        // checked when every selected radio button has LineType.None. Example: one radio button
        // with a solid line among the selected shapes gives false; an empty selection gives true.
        Checked = ProjectProvider.CurrentSlide is not null && (ProjectProvider.CurrentSlideBase is null ||
                                               ProjectProvider.CurrentSlideBase.SelectedShapes.All(shape =>
                                                   shape is not IRadioButtonShape radioButtonShape ||
                                                   radioButtonShape.ButtonAppearance.LineType == LineType.None));
    }
}
