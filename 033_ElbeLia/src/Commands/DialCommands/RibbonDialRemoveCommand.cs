using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to remove the dial.
	/// </summary>
	public class RibbonDialRemoveCommand : DialConversionCommand
	{
		protected internal RibbonDialRemoveCommand()
		{
			// enabled if a project is loaded
			Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
			Enabled = false;
			Visible = true;
			Image = StockResources.GetSharedImage(StockImages.Toolbar24_Delete24New);
			QuickAccessKey = "R";
		}

		/// <inheritdoc />
		public override string Text => DesignResources.RemoveDial;

		/// <inheritdoc />
		public override string ToolTipTitle => DesignResources.RemoveDialToolTip;

		/// <inheritdoc />
		protected override bool PerformConversion(List<IDialConvertible> currentConvertibleShapes)
		{
			// Always reports success, so the base class marks the project dirty and resizes the
			// stage even for an empty list.
			RemoveDialDataFromShapes(currentConvertibleShapes);
			return true;
		}

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			Enabled = HasProject;
			// Visibility follows the selection, while Enabled only needs a project.
			Visible = CanShowCommand(GetSelectedShapesAsDialConvertibles());
		}

		/// <summary>
		/// Shared with the separator so both show and hide together. A null or empty list returns
		/// false.
		/// </summary>
		internal static bool CanShowCommand(List<IDialConvertible> currentlySelectedShapes)
		{
			// IN ALL CASES do not display this command if there are no shapes
			if (currentlySelectedShapes == null || !currentlySelectedShapes.Any())
				return false;

			// LOGIC - Show only if no shape is a built-in dial and at least one shape is a custom dial
			return currentlySelectedShapes.All(d => d.DialData.DialType != DialType.BuiltInDial)
			       && currentlySelectedShapes.Any(d => d.DialData.DialType == DialType.Dial);
		}
		
		private static void RemoveDialDataFromShapes(List<IDialConvertible> currentlySelectedShapes)
		{
			// UndoManager may be null. Using on null is allowed, so removal then runs without an
			// undo group.
			using (UndoManager?.BeginUndoGrouping(DesignResources.RemoveDial))
			{
				foreach (IDialConvertible convertedShape in currentlySelectedShapes)
				{
                    convertedShape.RemoveDial();
                }
			}
		}
	}
}
