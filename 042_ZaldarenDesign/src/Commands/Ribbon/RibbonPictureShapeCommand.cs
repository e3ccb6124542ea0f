/*
 * Provides the ribbon button that opens a shape picker for the selected picture. Executing the
 * command does nothing; the work happens in the popup, which is built on first use. The button is
 * enabled only while a slide is being edited and either a picture or a picture placeholder is
 * selected.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureShapeCommand : BaseCommand, IRibbonPopupCommand
{
	private RibbonPopup popup;

	/// <summary>
	/// True only when the first selected shape is a placeholder of the picture type. An empty
	/// selection, or any other first shape, gives false.
	/// </summary>
	private bool EditingPicturePlaceholder
	{
		get
		{
			if (FormatterContext.Shapes.Count > 0)
			{
				if (FormatterContext.Shapes[0] is IPlaceholder placeholder)
				{
					return placeholder.PlaceholderType == PlaceholderType.Picture;
				}
				return false;
			}
			return false;
		}
	}

	public override string Text => Zaldaren.Design.Properties.Resources.PictureShape;

	public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.PictureShapeToolTipTitle;

	/// <summary>
	/// Created on first read with the picture action and kept until Dispose.
	/// </summary>
	public IRibbonPopup Popup => popup ?? (popup = new ShapesRibbonPopup(ShapeButtonAction.Picture));

	private RibbonPictureShapeCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.ImageFile);
		base.Events |= ProjectEvent.ShapeSelectionChanged;
	}

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.EditingSlide && (FormatterContext.Picture != null || EditingPicturePlaceholder);
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && popup != null)
		{
			popup.Dispose();
			popup = null;
		}
	}
}
