using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;
using System.Drawing;
using Zaldaren.Ribbon.Items;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to choose how the dial rotation indicator is displayed.
	/// </summary>
	public class RibbonDialIndicatorPaintModeCommand : BaseCommand, IRibbonWidgetCommand
	{
		/// <summary>
		/// Created lazily by ComboBox and released in Dispose. It stays null until the widget is
		/// first requested.
		/// </summary>
		private DialRotationIndicatorPaintModeComboBox combobox;

		internal RibbonDialIndicatorPaintModeCommand()
		{
			Image = null;
			// Unlike the spinner commands, this list does not include
			// ModifyNotVariableControlShapes.
			Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
			Enabled = false;
			Visible = true;
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		public override string Text
		{
			get { return DesignResources.ShowRotationIndicatorColon; }
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		protected override void OnExecute(params object[] values) {}

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			// update the combobox as required
			Enabled = HasProject;
			if (combobox != null)
			{
				// Brackets the programmatic selection change. The finally block runs EndUpdate
				// even on the early return.
				combobox.BeginUpdate();
				try
				{
					// disable if we don't have a project
					if (!Enabled)
					{
						// Clears the selection when there is no project, so no stale mode is
						// shown.
						combobox.SelectedItem =  null;
						return;
					}

					// select the appropriate item
					combobox.UpdateSelection(exFormatterContext.DialRotationIndicatorPaintMode);
				}
				finally
				{
					combobox.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets the combobox associated with this command.
		/// </summary>
		public DialRotationIndicatorPaintModeComboBox ComboBox => combobox ?? (combobox = CreateComboBox());

		/// <summary>
		/// Creates a combobox instance and associates this instance.
		/// </summary>
		private DialRotationIndicatorPaintModeComboBox CreateComboBox()
		{
			var cmd = new DialRotationIndicatorPaintModeComboBox
			{
				Command = this
			};

			// Re-selecting the current mode returns early, so no empty undo group is recorded.
			cmd.IndicatorPaintModeSelected += (s,e) =>
			{
				// no change
				if (exFormatterContext.DialRotationIndicatorPaintMode == e)
					return;

				// Each mode change is a single undo step.
				using (UndoManager.BeginUndoGrouping(DesignResources.DialRotationIndicatorPaintMode))
				{
					exFormatterContext.DialRotationIndicatorPaintMode = e;
				}
			};

			return cmd;
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		public WidgetBase Widget => ComboBox;

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		protected override void Dispose(bool disposing)
		{
			// Clearing the field means a later ComboBox access would build a new combobox.
			base.Dispose(disposing);

			if (disposing && combobox != null)
			{
				combobox.Dispose();
				combobox = null;
			}
		}
	}
}
