/*
 * Defines an abstract button-derived shape that, on initialization, takes its name from a resource
 * string and sizes itself to its content. It refuses delete, copy and cut, ignores any text set on
 * it and exports no text. When published it becomes a bwObjDropArea carrying a "hover" fill and
 * review colors. In the editor its layer uses a fixed handle set and the default cursor.
 */
using System;
using System.Drawing;

using System.Runtime.Serialization;
using System.Windows.Forms;

using Zaldaren.Windows.Forms;
using Zaldaren.DataModel;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Ai;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Drawing;
using Zaldaren.Text;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Commands;
using Zaldaren.Timeline.Model;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;

using Zaldaren.Globalization;

using Zaldaren.Model;
using Zaldaren.Design.Views.Animations.Timeline;

using static Zaldaren.Design.Slides;

using Zaldaren.Runtime.Serialization;

using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
	[Serializable]
	public abstract class WordBankDropSpot<TModel> : ButtonBase<TModel>, IWordBankDropSpotShape
		where TModel : WordBankDropSpotShapeModel, new()
	{
		protected WordBankDropSpot( TModel model ) : base( model )
		{
		}

		protected WordBankDropSpot( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
		
		protected override void InitializeShape()
		{
			base.InitializeShape();

			// Autofit is forced to AutofitSize after the base initialization, so it replaces
			// whatever value the base chose.
			Model.Name = Properties.Resources.WordBankDropSpot;
			Model.Autofit = Autofit.AutofitSize;
		}

		protected override Type LayerType
		{
			get
			{
				return typeof( WordBankDropSpotLayer );
			}
		}

		public override string DefaultText
		{
			get
			{
				return string.Empty;
			}
		}

		protected override StockImages TimeLayerIconType
		{
			get
			{
				return StockImages.FlashControlButton;
			}
		}

		public override bool CanDelete
		{
			get
			{
				// Delete, copy and cut are all refused, so these shapes can only be removed or
				// duplicated through code paths that ignore these flags.
				return false;
			}
		}

		public override bool CanCopy
		{
			get
			{
				return false;
			}
		}

		public override bool CanCut
		{
			get
			{
				return false;
			}
		}

		protected override void SetTextCore( string value )
		{
			// lets try not setting text ever.
		}

		protected override bwStageObject CreateStageObjectInstance( Player.IPlayerService service, bwSlideBase slide )
		{
			var stageobj = new bwObjDropArea( DrawingTheme );
			stageobj.Resume = true;

			var colors = new Publish.Player.PlayerColors( ThemeColors );
			// The hover fill is registered under the key "hover", built from the theme's
			// ControlHover color with a linear fill type.
			stageobj.AddColor( "hover", new bwFill( colors.ControlHover, 90, eFillType.linear ) );

			// Review colors are added after the hover entry, so the stage object carries both
			// color sets when it is returned.
			AddReviewColors( stageobj );
			return stageobj;
		}
		
		protected override bool ExportText
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeStageObject( bwStageObject stageobj, RectangleF bounds, Zaldaren.Player.IPlayerService service, bwSlideBase slide )
		{
			base.InitializeStageObject( stageobj, bounds, service, slide );
		}

		protected override ShapeLayer CreateLayerInstance()
		{
			ShapeLayer layer = base.CreateLayerInstance();

			// make sue default handles are shown.
			layer.SizeHandles = Handles.MoveableGrid | Handles.Selected;
			layer.Cursor = Cursors.Default;

			return layer;
		}

		// publics for the WordBankList shape.
		void IShape.AddHistory( string actionName )
		{
			// Explicit interface implementation, so callers holding only an IShape reach this
			// shape's own AddHistory.
			AddHistory( actionName );
		}
	}
}
