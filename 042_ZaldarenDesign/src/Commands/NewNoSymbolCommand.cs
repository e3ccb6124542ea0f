/*
 * Defines the command that inserts a "no" symbol shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and supplies only the image, the shape class, the renderer kind and the
 * localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewNoSymbolCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewNoSymbolCommand
		//*********************************
		internal NewNoSymbolCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the NoSymbolShape
			// class as a Type, and ShapeRendererType.NoSymbol selects its matching renderer kind.
			Image = Resources.StockResources.GetSharedImage(StockImages.NoSymbol);

			ShapeType = typeof(NoSymbolShape);
			ShapeRendererType = ShapeRendererType.NoSymbol;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewNoSymbolCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewNoSymbolCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction name comes from a resource separate from Text and ToolTipTitle.
			get { return Zaldaren.Design.Properties.Resources.NewNoSymbolCommandTransactionName; }
		}
	}
}
