using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Model;

namespace Zaldaren.Design.Commands.Ribbon
{
	using Slides = Zaldaren.Design.Properties;

	/// <summary>
	/// Opens a dropdown - Callouts or Shapes, for ChangeShape of current selection.
	/// <para/>
	/// Will show the popup of the same kind as the active selection, ie if the active Shapes are Callouts,
	/// then show the 'Callouts popup', otherwise the 'Shapes popup'.
	/// </summary>
	abstract class ChangeShapeCommand : BaseCommand, IRibbonWidgetCommand
	{
		RibbonCustomButton button;
		IRibbonGalleryPopup calloutpopup;
		IRibbonGalleryPopup shapesPopup;

		protected ChangeShapeCommand() : base()
		{
			Image = StockResources.GetSharedImage(StockImages.ShapesPolygon);
			Events |= ProjectEvent.ShapeSelectionChanged;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (!disposing)
			{
				return;
			}

			calloutpopup?.Dispose();
			calloutpopup = null;

			shapesPopup?.Dispose();
			shapesPopup = null;

			button?.Dispose();
			button = null;
		}

		internal IRibbonGalleryPopup GetPopup()
		{
			// Builds a new popup on each call, separate from the cached popups this command
			// disposes.
			if (CalloutsState != BoolState.False)
			{
				// The active Shapes are not all Callouts, show the non-callout shapes popup.
				return CreateShapesPopup();
			}

			return CreateCalloutsPopup();
		}

		/// <summary>
		/// Callouts map to False and other shapes to True, so False means all callouts. Indeterminate stands for a
		/// mixed selection.
		/// </summary>
		static BoolState CalloutsState =>
			FormatterContext.ShapesToChange
				.Select(shape => shape is ICalloutSpecialBaseShape ? BoolState.False : BoolState.True)
				.GetConsistentValue(BoolState.Indeterminate);

		/// <summary>
		/// Needs slide editing, at least one shape to change, and a selection that is not mixed.
		/// </summary>
		internal static bool IsAvailable =>
			EditingSlide &&
			FormatterContext.ShapesToChange.Count > 0 &&
			// All shapes to change should, in theory, be one or another.
			CalloutsState != BoolState.Indeterminate;

		public override string Text => Slides.Resources.ChangeShape;
		public override string ToolTipTitle => Slides.Resources.ChangeShapeToolTipTitle;

		/// <summary>
		/// Executing does nothing; shapes are changed from the gallery, which is created with
		/// ShapeButtonAction.Change.
		/// </summary>
		protected sealed override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = IsAvailable;
		}

		/// <summary>
		/// Created once on first use and disposed with the command.
		/// </summary>
		public WidgetBase Widget => button ?? (button = new RibbonChangeShapeButton(this));

		IRibbonGalleryPopup ActivePopup
		{
			get
			{
				if (CalloutsState != BoolState.False) // If are not callouts, will change to Shape
				{
					return ShapesPopup;
				}

				// Callouts, so let change to 'any callout'.
				return CalloutsPopup;
			}
		}

		/// <summary>
		/// Each popup is created only when first needed, then reused until disposal.
		/// </summary>
		IRibbonGalleryPopup CalloutsPopup => calloutpopup ?? (calloutpopup = CreateCalloutsPopup());
		IRibbonGalleryPopup ShapesPopup => shapesPopup ?? (shapesPopup = CreateShapesPopup());

		class RibbonChangeShapeButton : RibbonCustomButton
		{
			readonly ChangeShapeCommand changeShapeCommand;
			public RibbonChangeShapeButton(ChangeShapeCommand changeShapeCommand)
			{
				this.changeShapeCommand = changeShapeCommand;
				Command = changeShapeCommand;
				DropDownStyle = DropDownStyle.Integral;
				Popup = changeShapeCommand.ActivePopup;
			}

			/// <summary>
			/// The selection may have changed since construction, so the popup kind is chosen again
			/// on every open.
			/// </summary>
			protected override WidgetBase OnActivateDropdown(bool keyboard)
			{
				// Set the Popup dynamically each time, since one never really shows both.
				Popup = changeShapeCommand.ActivePopup;
				return base.OnActivateDropdown(keyboard);
			}
		}


		static IRibbonGalleryPopup CreateCalloutsPopup() => new CalloutsRibbonPopup(ShapeButtonAction.Change);
		static IRibbonGalleryPopup CreateShapesPopup() => new ShapesRibbonPopup(ShapeButtonAction.Change);

	}
}
