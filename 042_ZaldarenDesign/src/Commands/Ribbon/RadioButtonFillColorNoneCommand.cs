/*
 * Sets the fill of each selected radio-button shape to none as one undoable step. The ribbon
 * button shows as checked when the selection holds no radio button that has a fill. Execution
 * walks the current slide's selection and skips other kinds of shape. The update pass reads the
 * same selection, so the checked state matches what execution would leave behind.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RadioButtonFillColorNoneCommand : RibbonShapeBaseCommand
{
    internal RadioButtonFillColorNoneCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ColorNo);
    }

    public override string Text => Resources.NoFill;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Every shape added inside this using block belongs to one undo grouping, which ends when
        // the block disposes it.
        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.NoFillTransactionName))
        {
            foreach (var shape in ProjectProvider.CurrentSlideBase.SelectedShapes)
            {
                if (shape is IRadioButtonShape radioButtonShape)
                {
                    // The shape joins the undo group before its fill changes, so the group holds
                    // it ahead of the edit.
                    undoGroup.Add(shape);
                    radioButtonShape.ButtonAppearance.FillType = FillType.None;
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Checked requires a current slide; with no slide base it is checked. Otherwise All is
        // true unless some selected radio button has a fill, so an empty selection also counts as
        // checked. Example: a rectangle plus a radio button with FillType.None gives true, and
        // adding a filled radio button makes it false.
        Checked = ProjectProvider.CurrentSlide is not null && (ProjectProvider.CurrentSlideBase is null ||
                                               ProjectProvider.CurrentSlideBase.SelectedShapes.All(shape =>
                                                   shape is not IRadioButtonShape radioButtonShape ||
                                                   radioButtonShape.ButtonAppearance.FillType == FillType.None));
    }
}
