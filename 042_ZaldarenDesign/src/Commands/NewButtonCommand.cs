/*
 * Drawing-shape command for buttons. It uses the ButtonShape type and the Button renderer, with
 * the active next-button image as its icon.
 */
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class NewButtonCommand : NewDrawingShapeCommand
{
    internal NewButtonCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NextButtonActive);
        ShapeType = typeof(ButtonShape);
        ShapeRendererType = ShapeRendererType.Button;
        // Assigning Events replaces any flags set earlier rather than adding to them; the list
        // covers view, project and current slide changes.
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Design.Properties.Resources.AndButton;

    public override string ToolTipTitle => Design.Properties.Resources.NewButtonCommandToolTipTitle;

	protected override string TransactionName => Design.Properties.Resources.NewButtonCommandTransactionName;

	/// <summary>
	/// This override makes the enabled state depend only on EditingSlide, in place of the base
	/// update.
	/// </summary>
	protected override void OnUpdate()
	{
		Enabled = EditingSlide;
		Visible = true;
	}
}
