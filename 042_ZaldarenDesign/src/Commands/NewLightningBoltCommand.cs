/*
 * Defines the command that inserts a lightning bolt shape. It inherits its drawing behaviour from
 * NewDrawingShapeCommand and provides only the image, the shape class, the renderer kind and three
 * localized strings.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
	public sealed class NewLightningBoltCommand : NewDrawingShapeCommand
	{
		#region constructor
		//*********************************
		// NewLightningBoltCommand
		//*********************************
		internal NewLightningBoltCommand()
		{
			// The constructor only assigns inherited members. ShapeType gives the
			// LightningBoltShape class as a Type, and ShapeRendererType selects the matching
			// renderer kind.
			Image = Resources.StockResources.GetSharedImage(StockImages.LightningBolt);

			ShapeType = typeof(LightningBoltShape);
			ShapeRendererType = ShapeRendererType.LightningBolt;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewLightningBoltCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewLightningBoltCommandToolTipTitle; }
		}
		#endregion

		protected override string TransactionName
		{
			// The undo transaction is named from a resource distinct from Text and ToolTipTitle.
			get { return Zaldaren.Design.Properties.Resources.NewLightningBoltCommandTransactionName; }
		}
	}
}
