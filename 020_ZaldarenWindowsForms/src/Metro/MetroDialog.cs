/*
 * Base dialog form with a bottom panel that holds OK and Cancel buttons and an optional help link
 * label. The designer-style setup creates the controls, applies localized resources and maps Enter
 * and Esc to the two buttons. PositionControls then lays out the panel on every resize and when
 * the form is first shown. The panel look is drawn both inside the panel and across the form
 * border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroDialog : MetroForm
{
    /// <summary>
    /// 68 plus 1; PositionControls forces the panel back to this height each time it runs.
    /// </summary>
    public const int BottomPanelHeight = 68 + 1;
    public const int ButtonSpace = 11;
    public const int ButtonHeight = 36;

    /// <summary>
    /// Kept separately because a label's Visible reads false until its form is displayed, so it
    /// can't serve as the stored value.
    /// </summary>
    private bool showhelplink;

    private IContainer components;
    protected Panel bottomPanel;
    protected MetroButton cancelButton;
    protected MetroButton okButton;
    protected MetroLearnMoreLabel learnMoreLabel;

    public MetroDialog()
    {
        this.InitializeComponent();

        // Lets Cancel close the dialog without validating the focused control.
        this.cancelButton.CausesValidation = false;
        this.UpdateDefaultStartPositionIfHighDpi();
    }

    [Category("Help")]
    [Description("Show help link.")]
    [DefaultValue(false)]
    public bool ShowHelpLink
    {
        get { return this.showhelplink; }
        set
        {
            this.showhelplink = value;
            this.learnMoreLabel.Visible = value;
        }
    }

    [Category("Help")]
    [Description("Help link text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string HelpLinkText
    {
        get { return this.learnMoreLabel.Text; }
        set { this.learnMoreLabel.Text = value; }
    }

    protected override void PaintBorders(Graphics graphics, Rectangle bounds)
    {
        base.PaintBorders(graphics, bounds);

        // The bottom-panel look is added to the form border only while the panel is visible.
        if (this.bottomPanel.Visible)
        {
            MetroRenderer.DrawMetroBottomPanel(graphics, bounds, true);
        }
    }

    private void bottomPanel_Paint(object sender, PaintEventArgs e)
    {
        MetroRenderer.DrawMetroBottomPanel(e.Graphics, this.bottomPanel.ClientRectangle, false);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        this.PositionControls();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        this.PositionControls();

        // Reapplied once the form is shown, so the label follows ShowHelpLink after resources and
        // layout have been applied.
        this.learnMoreLabel.Visible = this.ShowHelpLink;
    }

    protected virtual void PositionControls()
    {
        this.bottomPanel.Height = BottomPanelHeight;
        // The vertical reference is the panel height plus 4, i.e. 73; with ButtonHeight 36, each
        // button's Top is (73 - 36) / 2 = 18 by integer division.
        int centerOfBottomPanel = this.bottomPanel.Height + 4;

        this.learnMoreLabel.Left = 18;
        this.learnMoreLabel.Top = (centerOfBottomPanel - this.learnMoreLabel.Height) / 2;

        foreach (MetroButton button in this.bottomPanel.Controls.OfType<MetroButton>())
        {
            button.Height = ButtonHeight;
            button.Top = (centerOfBottomPanel - button.Height) / 2;
        }

        // Cancel sits 18 px from the panel's right edge; OK goes 13 px to its left, or takes
        // Cancel's slot when Cancel is hidden.
        this.cancelButton.Left = this.bottomPanel.Right - this.cancelButton.Width - 18;

        if (this.cancelButton.Visible)
        {
            this.okButton.Left = this.cancelButton.Left - this.okButton.Width - 13;
        }
        else
        {
            this.okButton.Left = this.bottomPanel.Right - this.okButton.Width - 18;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container only during explicit disposal, never from a finalizer
        // pass.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Suspends layout while building, applies per-control resources, and wires AcceptButton and
    /// CancelButton, so Enter and Esc act through the buttons' OK and Cancel results.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(MetroDialog));
        this.bottomPanel = new Panel();
        this.cancelButton = new MetroButton();
        this.okButton = new MetroButton();
        this.learnMoreLabel = new MetroLearnMoreLabel();
        this.bottomPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // bottomPanel
        //
        this.bottomPanel.BackColor = SystemColors.Window;
        this.bottomPanel.Controls.Add(this.cancelButton);
        this.bottomPanel.Controls.Add(this.okButton);
        this.bottomPanel.Controls.Add(this.learnMoreLabel);
        resources.ApplyResources(this.bottomPanel, "bottomPanel");
        this.bottomPanel.Name = "bottomPanel";
        this.bottomPanel.Paint += new PaintEventHandler(this.bottomPanel_Paint);
        //
        // cancelButton
        //
        resources.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Name = "cancelButton";
        //
        // okButton
        //
        resources.ApplyResources(this.okButton, "okButton");
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Name = "okButton";
        //
        // learnMoreLabel
        //
        resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
        this.learnMoreLabel.Name = "learnMoreLabel";
        this.learnMoreLabel.TabStop = true;
        //
        // MetroDialog
        //
        this.AcceptButton = this.okButton;
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.cancelButton;
        this.Controls.Add(this.bottomPanel);
        this.Name = "MetroDialog";
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
