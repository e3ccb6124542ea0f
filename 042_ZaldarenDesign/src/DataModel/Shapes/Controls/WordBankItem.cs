/*
 * Provides a sealed word bank item over WordBankItemShapeModel plus the generic base it derives
 * from: a fixed-position button shape whose text wraps and grows in height. It publishes as a
 * bwObjDragItem with a two-stop hover gradient, and its review state comes from scoring
 * correctness. A text change notifies a parent IWordBankList while the private textchanging flag
 * is set, and LegacyDefaultAutofit reads that flag. Editable drives the model flag, the handle set
 * and timeline visibility, and FixHandles reapplies the handles after deserialization. CompareTo
 * orders items by Top, then Left.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Publish.Player;

using Zaldaren.Text;

using Zaldaren.Globalization;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Model;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using HorizontalAlign = Zaldaren.DataModel.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.DataModel.Enums.VerticalAlign;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
	[Serializable]
	public sealed class WordBankItem : WordBankItem<WordBankItemShapeModel>
	{
		/// <summary>
		/// Creates a fresh default model so the item can be constructed without one.
		/// </summary>
		public WordBankItem()
			: base(new WordBankItemShapeModel())
		{
		}

		public WordBankItem( WordBankItemShapeModel model )
			: base( model )
		{
		}

		private WordBankItem( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}

	[Serializable]
	public abstract class WordBankItem<TModel> : ButtonBase<TModel>, IWordBankItemShape
		where TModel : WordBankItemShapeModel, new()
	{
		private static class SerializationConstants
		{
			/// <summary>
			/// Key of the legacy serialization entry read in LegacySetObjectData.
			/// </summary>
			public const string IsEditable = "editable";
		}

		public const int MaxSmallMarginHeight = 28;
		public const int SmallMargin = 10;
		public const int LargeMargin = 20;

		#region Constructor
		protected WordBankItem( TModel model ) : base( model )
		{
		}

		protected WordBankItem( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		protected override void InitializeShape()
		{
			base.InitializeShape();

			// New items start hidden from the timeline with side handles only, no autofit,
			// 20-pixel top and bottom margins and zero vertical text margins.
			ShowInTimeline = false;
			Layer.SizeHandles = (Handles)Handles.Sides;
			Model.Autofit = Autofit.None;
			Margins.Top = Margins.Bottom = LargeMargin;
			Model.TextMargins.Top = Model.TextMargins.Bottom = 0;
		}
		#endregion

		public override bool CanMove
		{
			get
			{
				return false;
			}
		}

		#region Autofit Properties

		protected override Autofit LegacyDefaultAutofit
		{
			get
			{
				// AutofitSize applies only while editing outside a parent notification; during
				// OnTextChanged's parent call, textchanging is true, so FixedSize is returned
				// instead.
				if (IsEditing && !textchanging)
					return Autofit.AutofitSize;

				return Autofit.FixedSize;
			}
		}

		protected override Autofit DefaultAutofit
		{
			get
			{
				return Autofit.GrowHeight;
			}
		}

		protected override bool GetWrapTextCore()
		{
			return true;
		}
		#endregion

		public override ThemeColor DefaultForeColor
		{
			get
			{
				// The getter always returns the fixed choice fore color, whatever was last passed
				// to the setter.
				return ThemeColor.FromColor( ZaldarenColors.ChoiceForeColor, 100000 );
			}
			set
			{
				base.DefaultForeColor = value;
			}
		}

		public override bool CanPublish
		{
			get
			{
				return true;
			}
		}

		protected override bwStageObject CreateStageObjectInstance( Player.IPlayerService service, bwSlideBase slide )
		{
			var stageobj = new bwObjDragItem( DrawingTheme );

			var colors = new Publish.Player.PlayerColors(ThemeColors);
			var fill = new bwFill();
			// The gradient runs from DragItemHover1 at stop 0 to DragItemHover2 at stop 100.
			fill.AddColorStop( colors.DragItemHover1, 0);
			fill.AddColorStop(colors.DragItemHover2, 100);
			stageobj.AddColor("hover",fill);

			// The scoring data's Correct flag picks the review state, so incorrect items publish
			// as ReviewData.InCorrect.
			stageobj.ReviewData = GetScoringDataInstance().Correct ? ReviewData.Correct : ReviewData.InCorrect;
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

		protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
		{
			var result = base.CreateStageObjectDataInstance(e);
			// The hotlink id is cleared on the base-built data.
			result.HotlinkId = string.Empty;
			return result;
		}

		protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine,
			bwStageObject stageObj)
		{
			// Show and hide follow the parent's timing, addressed by a path built from the
			// parent's key and this item's key. The hide action is added only when the parent ends
			// before the slide does; for example, a parent ending at the slide's full duration
			// gets no hide action.
			var itemId = this.UniqueKey;
			var start = parent.GetActualStartTime();
			var end = parent.GetActualEndTime();
			var path = PlayerUtils.BuildPath(parent.UniqueKey, itemId);

			timeLine.AddAction(start, PlayerUtils.GetShowAction(path, ""));
			if (end != Slide.Duration)
			{
				timeLine.AddAction(end, PlayerUtils.GetHideAction(path, ""));
			}
		}

		public override HorizontalAlign DefaultHorizontalAlign
		{
			get
			{
				return HorizontalAlign.Left;
			}
		}

		public override VerticalAlign DefaultVerticalAlign
		{
			get
			{
				return VerticalAlign.Middle;
			}
		}

		/// <summary>
		/// Gets the length in pixels needed to display the text of this item in a row without wrapping.
		/// </summary>
		public int OneLineWidth
		{
			get
			{
				// The editor is disposed by the using block. The result is the scaled natural text
				// width plus the outer and text margin widths; for example, 120 + 20 + 10 = 150.
				using (var documentSupport = new TextEditor(this))
				{
					documentSupport.LoadRtfOrState(DisplayText, null, null);
					documentSupport.Control.Document.Scale = this.DocumentScaleFactor;

					int width = documentSupport.Control.GetNaturalWidth( 1 );

					var rect = Rectangle.Round(Location);
					var margins = GetMargins( rect );
					var textMargins = GetTextMargins();

					return width + margins.Width + textMargins.Width;
				}
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged( e );
			// this is a hack to force the list of wordbankitems
			// to resize their width if any items updated based on the text query.
			var parent = this.Parent as IWordBankList;
			// The flag is reset in finally, so an exception from NotifyItemTextChanged cannot
			// leave autofit stuck at FixedSize.
			if( null != parent )
			{
				textchanging = true;
				try
				{
					parent.NotifyItemTextChanged();
				}
				finally
				{
					textchanging = false;
				}

			}
		}

		private bool textchanging;

		public bool Editable
		{
			get
			{
				return Model.IsEditable;
			}

			set
			{
				// Work is done only on a real change: handles are rebuilt first, then timeline
				// visibility mirrors the new flag.
				if( Model.IsEditable != value )
				{
					Model.IsEditable = value;
					FixHandles();
					ShowInTimeline = Model.IsEditable;

				}
			}
		}

		private void FixHandles()
		{
			if( Editable )
			{
				// Editable items get the default handles plus the movable grid; non-editable items
				// keep the side-only set used at initialization.
				Layer.SizeHandles = (Handles)( (int)ShapeLayer.DefaultHandles | (int)Handles.MoveableGrid );
			}
			else
			{
				Layer.SizeHandles = (Handles)Handles.Sides;
			}
		}

		protected override Type LayerType
		{
			get
			{
				return typeof( WordBankItemLayer );
			}
		}

		protected override bool LegacySetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
		{
			// Returns true as soon as the base or the "editable" read reports true; otherwise
			// false.
			if( base.LegacySetObjectData( entry, c, context ) )
			{
				return true;
			}

			if( Serialization.GetBoolean( entry, c, SerializationConstants.IsEditable, Model.IsEditable ) )
			{
				return true;
			}

			return false;
		}

		#region IComparable Members

		public int CompareTo( object obj )
		{
			int result = 0;

			IWordBankItemShape wbs1 = (IWordBankItemShape)this;
			IWordBankItemShape wbs2 = obj as IWordBankItemShape;

			// Top decides first, then Left; for example, two items at Top 10 with Left 50 and Left
			// 20 give 1 for the first.
			if( wbs1.Top < wbs2.Top )
				result = -1;
			else if( wbs1.Top > wbs2.Top )
				result = 1;
			else if( wbs1.Left < wbs2.Left )
				result = -1;
			else if( wbs1.Left > wbs2.Left )
				result = 1;
			else
				result = 0;

			return result;
		}

		#endregion

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization( sender );

			// no handles in serializations
			if( HasLayer )
			{
				// The HasLayer guard skips this when no layer exists; otherwise the handle set is
				// rebuilt from Editable.
				FixHandles();
			}
		}

		void IShape.AddHistory( string actionName )
		{
			// Explicit IShape implementation forwarding to this shape's AddHistory.
			AddHistory( actionName );
		}
	}
}
