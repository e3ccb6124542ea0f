/*
 * Shows a spinning wait image above either the progress panel (bar plus status label) or a single
 * busy label, as ShowProgress selects. SetStatusMessage and UpdateProgress can be called from any
 * thread, because off the UI thread they re-post themselves. Resizing the control or the busy
 * label re-centres all three parts and then staggers them vertically.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms;

public sealed partial class ProgressPanel : System.Windows.Forms.UserControl
{
    public delegate void SetStatusTextHandler(string text);
    public delegate void UpdateProgressHandler(int percent);

        
    public ProgressPanel()
    {
        this.InitializeComponent();
        this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                      | ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.BackColor = Color.Transparent;
        this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            
        this.labelStatus.Text = string.Empty;
        this.labelBusyStatus.Text = string.Empty;
        this.progressBar.Minimum = 0;
        this.progressBar.Maximum = 100;
        this.progressBar.Value = 0;

        this.ShowProgress = true;
        this.pictureBoxWaiting.Image = StockResources.GetSharedImage(StockImages.SpinningWait);
    }

    public void SetStatusMessage(string text)
    {
        // BeginInvoke does not wait, so a worker thread carries on while the update runs later on
        // the UI thread.
        if (this.InvokeRequired)
        {
            object[] args = new object[] { text };
            this.BeginInvoke(new SetStatusTextHandler(SetStatusMessage), args);
            return;
        }

        // The text goes to whichever label is visible now, so text set before ShowProgress is
        // switched stays in the label that becomes hidden.
        if (ShowProgress)
            this.labelStatus.Text = text;
        else
            this.labelBusyStatus.Text = text;
    }

    public void UpdateProgress(int percent)
    {
        if (this.InvokeRequired)
        {
            object[] args = new object[] { percent };
            this.BeginInvoke(new UpdateProgressHandler(UpdateProgress), args);
            return;
        }

        // Zero takes the ResetProgress path instead of being assigned to Value.
        percent = percent.Constrain(0, 100);
        if (percent == 0)
        {
            this.progressBar.ResetProgress();
        }
        else
        {
            this.progressBar.Value =  percent;
        }
        this.progressBar.Invalidate();
    }


    private void LayoutControls()
    {
        var rect = this.Size;
        var waiting = this.pictureBoxWaiting;
        CenterControl(waiting, rect);
        CenterControl(this.labelBusyStatus, rect);
        CenterControl(this.panelProgress, rect);

        // After centring, the image moves up 20 pixels, the busy label down 20 and the panel down
        // 40, so the parts stack instead of overlapping.
        waiting.Top = waiting.Top - 20;
        this.panelProgress.Top = this.panelProgress.Top + 40;
        this.labelBusyStatus.Top = this.labelBusyStatus.Top + 20;

    }

    private void ImportProgress_Resize(object sender, System.EventArgs e)
    {
        this.LayoutControls();
    }

    private void labelBusyStatus_Resize(object sender, System.EventArgs e)
    {
        this.LayoutControls();
    }

    private static void CenterControl(System.Windows.Forms.Control control, Size size)
    {
        // The integer gap is halved as a float and then rounded, so for a width of 536 and a
        // control width of 337, 199 / 2 = 99.5 rounds to 100.
        control.Left = (int)System.Math.Round((double)((size.Width - control.Width) / 2f));
        control.Top = (int)System.Math.Round((double)((size.Height - control.Height) / 2f));
    }

}
