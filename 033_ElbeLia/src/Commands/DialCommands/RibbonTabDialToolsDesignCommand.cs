/*
 * Contextual ribbon tab that shows only in Slide view while at least one selected shape has
 * DialType.Dial. Updates run on selection and history events. Visibility changes only when the
 * target state differs and a stage exists. Each change tells the main form that tab visibility
 * changed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Represents the dial tools design ribbon tab.
	/// </summary>
	public sealed class RibbonTabDialToolsDesignCommand : RibbonTabBaseCommand, ISecondaryEditingContextCommand
	{
		internal const string CommandName = @"RibbonTabDialToolsDesign";

		[ExcludeFromCodeCoverage]
		internal RibbonTabDialToolsDesignCommand()
		{
			QuickAccessKey = "JD";
			Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
		}

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties.Resources.StarDesignStarLargeResult; }
		}

		/// <inheritdoc />
		public bool TabIsContextual
		{
			get { return true; }
		}

		/// <inheritdoc />
		public int Index
		{
			// Fixed position among the contextual tabs.
			get { return 1001; }
		}

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			// For example, a selected dial in a view other than Slide gives false, which hides the
			// tab.
			var shouldBeVisible = DialIsSelected() && View == Zaldaren.Design.UI.ViewType.Slide;
			// Acts only on a change, and never with no stage, so the tab keeps its state then.
			if (shouldBeVisible != Visible && Stage != null)
			{
				Visible = shouldBeVisible;

				// Tells the main form only after Visible has flipped, not on every update.
				if (MainForm is exMainForm mf)
					mf.NotifyTabVisibilityChanged(true);
			}
		}

		private bool DialIsSelected()
		{
			// A null shape collection counts as no dial selected.
			if (FormatterContext.Shapes == null)
				return false;

			// Only DialType.Dial counts, so a selection of built-in dials alone does not show this
			// tab.
			return FormatterContext.Shapes.Any(s => s.DialData.DialType == Zaldaren.Enums.DialType.Dial);
		}
	}
}
