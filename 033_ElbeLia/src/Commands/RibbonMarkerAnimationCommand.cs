/*
 * Ribbon widget command that hosts a marker-animation combo box and writes the chosen animation to
 * the formatter context as an undoable step. The combo box is created on first access to ComboBox
 * or Widget, linked back to this command and hooked to its selection event. OnUpdate enables the
 * command only for an open project with a current slide and no current shape state, then asks any
 * existing combo box to refresh its selection.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Ribbon.Widgets;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerAnimationCommand :
	Zaldaren.Design.Commands.BaseCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonWidgetCommand
{
	private MarkerAnimationComboBox combobox;
	public override string Text => ElbeLia.Properties.Resources.AnimateColon;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.AnimateMarkerToolTip;

	#region IToolbarCommand Members

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = HasProject && ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentShapeState == null;
		// Null-conditional because the combo box exists only after ComboBox or Widget has been
		// read.
		combobox?.UpdateSelection();
	}

	private void combobox_MarkerAnimationSelected(object sender, ElbeLia.Ribbon.Widgets.MarkerAnimationSelectedEventArgs e)
	{
		// An unchanged animation is skipped, so re-selecting the current value opens no undo
		// group.
		if (exFormatterContext.MarkerAnimation != e.Animation)
		{
			using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.MarkerAnimation))
			{
				exFormatterContext.MarkerAnimation = e.Animation;
			}
		}
	}

	#endregion
	public MarkerAnimationComboBox ComboBox
	{
		get
		{
			if (combobox == null)
			{
				combobox = new MarkerAnimationComboBox { Command = this };
				combobox.MarkerAnimationSelected += new MarkerAnimationSelectedEventHandler(combobox_MarkerAnimationSelected);
			}
			return combobox;
		}
	}
	internal RibbonMarkerAnimationCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Finish16);
		Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged | (ProjectEvent)64;
		Visible = true;
		Enabled = false;
		QuickAccessKey = "S";
	}

	public Zaldaren.Ribbon.Items.WidgetBase Widget
	{
		get { return ComboBox; }
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Base disposal runs first; the combo box is then released and the field cleared, so a
		// later access would rebuild and re-hook it.
		if (disposing && combobox != null)
		{
			combobox.Dispose();
			combobox = null;
		}
	}
}
