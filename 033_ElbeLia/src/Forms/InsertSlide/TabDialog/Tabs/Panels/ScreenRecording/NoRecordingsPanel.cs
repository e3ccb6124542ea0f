/*
 * Shows a centred panel with a description label and a create-recording button, whose text and
 * layout come from localized resources. The inner panel is centred again on every Resize of this
 * control. Callers subscribe to the button's Click through CreateRecordingClicked, which passes
 * each add and remove straight to the button.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.ComponentModel;
using System;
using System.Drawing;
using Zaldaren.Design.Shapes.Controls;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording;

public sealed class NoRecordingsPanel : BaseTab
{
    private IContainer? components = null;
    private PanelEx errorPanel;
    private MetroLabel labelDescription;
    private MetroButton buttonCreateRecording;

    #region Constructor and destructor

    public NoRecordingsPanel()
        : base()
    {
        this.InitializeComponent();

        // The image is assigned after InitializeComponent because the button does not exist before
        // that call.
        this.buttonCreateRecording.Image = StockResources.GetSharedImage(StockImages.HTMLCaptioningSettings16);
    }


    private void ImportCompletePanel_Resize(object? sender, EventArgs e)
    {
        this.LayoutControls();
    }

    private void LayoutControls()
    {
        this.CenterControl(this.errorPanel, this.Size);
    }

    private void CenterControl(Control control, Size size)
    {
        // Centres within the given size. For example, a width of 401 and a control width of 250
        // give 151 / 2 = 75.5, which Math.Round (to even) turns into 76. A control wider than the
        // area gets a negative Left.
        control.Left = (int)Math.Round((float)(size.Width - control.Width) / 2);
        // Top is measured from this control's client area, so no outer offset is added.
        control.Top = (int)Math.Round((float)(size.Height - control.Height) / 2);
    }

    /// <summary>
    /// Handlers attach to the button itself, so this control keeps no handler list of its own.
    /// </summary>
    public event EventHandler CreateRecordingClicked
    {
        add
        {
            this.buttonCreateRecording.Click += value;
        }
        remove
        {
            this.buttonCreateRecording.Click -= value;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }

            // Only the button's reference to the shared stock image is cleared; the image itself
            // is not disposed here.
            if (this.buttonCreateRecording != null && this.buttonCreateRecording.Image != null)
            {
                this.buttonCreateRecording.Image = null;
            }
        }
        base.Dispose(disposing);
    }

    #endregion

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(NoRecordingsPanel));
        this.errorPanel = new PanelEx();
        this.buttonCreateRecording = new MetroButton();
        this.labelDescription = new MetroLabel();
        this.errorPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // errorPanel
        //
        this.errorPanel.Controls.Add(this.buttonCreateRecording);
        this.errorPanel.Controls.Add(this.labelDescription);
        resources.ApplyResources(this.errorPanel, "errorPanel");
        this.errorPanel.Name = "errorPanel";
        //
        // buttonCreateRecording
        //
        this.buttonCreateRecording.Cursor = Cursors.Hand;
        resources.ApplyResources(this.buttonCreateRecording, "buttonCreateRecording");
        this.buttonCreateRecording.Name = "buttonCreateRecording";
        //
        // labelDescription
        //
        resources.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.Name = "labelDescription";
        //
        // NoRecordingsPanel
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(this.errorPanel);
        this.Name = "NoRecordingsPanel";
        this.Resize += this.ImportCompletePanel_Resize;
        this.errorPanel.ResumeLayout(false);
        this.errorPanel.PerformLayout();
        this.ResumeLayout(false);
    }
}
