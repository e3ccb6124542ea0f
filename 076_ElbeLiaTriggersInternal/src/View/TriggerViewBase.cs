/*
 * Builds a scrolling WinForms panel that holds one instance each of five inline editor controls:
 * combo box, URL control, text box, hot key and numeric up-down. It exposes them through
 * properties to a TriggerEditorFactory that is given this panel. Each editor is added both to the
 * panel's child controls and to a shared list, so HideControls can hide all of them at once. The
 * constructor and a mouse press on the panel both call it. The background follows the theme's
 * window colour or disabled colour as the Enabled state changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.View;

internal abstract class TriggerViewBase: MetroScrollBarPanel, ITriggersControlsProvider {
	private TriggersListComboBox comboBox;
	private TriggersListUrlControl urlControl;
	private TriggersListTextBox textBox;
	private TriggersListHotKey hotKey;
	private TriggersListNumericUpDown upDown;

	/// <summary>
	/// Every editor created in the constructor is added here so that HideControls covers it; a new
	/// editor that is not appended here stays visible after a click on the panel.
	/// </summary>
	protected readonly List<Control> editorControls;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int DisplayWidth => this.ClientSize.Width;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TriggersListComboBox ComboBox => this.comboBox;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TriggersListUrlControl UrlControl => this.urlControl;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TriggersListTextBox TextBox => this.textBox;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TriggersListHotKey HotKey => this.hotKey;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TriggersListNumericUpDown UpDown => this.upDown;

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ITriggerEditorFactory EditorFactory { get; }

	protected TriggerViewBase() {
		// The factory receives this panel while the editor fields are still null; the lines below
		// assign them.
		this.EditorFactory = new TriggerEditorFactory(this);
		this.editorControls = new List<Control>();

		//ComboBox
		this.comboBox = new TriggersListComboBox();
		this.Controls.Add(this.comboBox);
		this.editorControls.Add(this.comboBox);

		//Url Control
		this.urlControl = new TriggersListUrlControl();
		this.Controls.Add(this.urlControl);
		this.editorControls.Add(this.urlControl);

		//Text Box
		this.textBox = new TriggersListTextBox();
		this.Controls.Add(this.textBox);
		editorControls.Add(this.textBox);

		//Hot Key
		this.hotKey = new TriggersListHotKey();
		this.Controls.Add(this.hotKey);
		editorControls.Add(this.hotKey);

		//Up Down
		this.upDown = new TriggersListNumericUpDown { Increment = 0.25 };
		this.Controls.Add(this.upDown);
		editorControls.Add(this.upDown);

		// Every editor starts hidden, so none shows until something explicitly shows it.
		this.HideControls();

		BackColor = MetroTheme.ColorTable.WindowColor;
	}

	public void HideControls() {
		foreach (Control control in editorControls) {
			control.Hide();
		}
	}

	protected override void Dispose(bool disposing) {
		base.Dispose(disposing);

		// When disposing is false, only the base class cleanup runs, and the editor fields are
		// left as they are.
		if (!disposing) {
			return;
		}

		comboBox?.Dispose();
		this.comboBox = null;

		urlControl?.Dispose();
		this.urlControl = null;

		textBox?.Dispose();
		this.textBox = null;

		hotKey?.Dispose();
		this.hotKey = null;

		this.upDown?.Dispose();
		this.upDown = null;
	}

	/// <summary>
	/// Any press on the panel background hides whichever inline editor is showing.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e) {
		base.OnMouseDown(e);
		this.HideControls();
	}

	protected override void OnEnabledChanged(EventArgs e) {
		base.OnEnabledChanged(e);

		this.BackColor = Enabled ? MetroTheme.ColorTable.WindowColor : MetroTheme.ColorTable.ControlDisabledBackColor;
	}

	protected virtual void OnDebugRenderingSettingsChanged() { }
}
