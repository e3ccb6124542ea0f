using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ComponentModel;

namespace Zaldaren.Audio.Design.Dialogs;

/// <summary>
/// The audio editor's progress window: a line of information and a bar, moved by percentages,
/// by positions, by counted steps against a maximum, or bouncing while the length is unknown.
/// </summary>
public class AudioProgressForm : Form
{
    private readonly Label labelInfo;
    private readonly ProgressBar progressBar;
    private int step;

    public AudioProgressForm()
    {
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ControlBox = false;
        ShowInTaskbar = false;
        MinimizeBox = false;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(320, 80);
        labelInfo = new Label { Location = new Point(12, 12), Size = new Size(296, 20), AutoEllipsis = true };
        progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(296, 20), Minimum = 0, Maximum = 100 };
        Controls.Add(labelInfo);
        Controls.Add(progressBar);
    }

    public string Info
    {
        get => labelInfo.Text;
        set => labelInfo.Text = value;
    }

    public int ProgressMax
    {
        get => progressBar.Maximum;
        set => progressBar.Maximum = Math.Max(1, value);
    }

    /// <summary>The bar's position as a percentage of the maximum.</summary>
    public int PercentageDone
    {
        get => progressBar.Value * 100 / Math.Max(1, progressBar.Maximum);
        set => SetPosition(value * progressBar.Maximum / 100);
    }

    public void SetPosition(int value)
    {
        progressBar.Style = ProgressBarStyle.Blocks;
        progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
    }

    /// <summary>Moves the bar to a position within the current step (steps of 100).</summary>
    public void UpdateProgress(int value) => SetPosition(step * 100 + value);

    public void Update(ProgressEventArgs e)
    {
        if (!string.IsNullOrEmpty(e.Message))
        {
            Info = e.Message;
        }
        if (e.UpperBound > 0)
        {
            ProgressMax = e.UpperBound;
        }
        SetPosition(e.Current);
    }

    public void ResetStep()
    {
        step = 0;
        SetPosition(0);
    }

    public void Step()
    {
        step++;
        SetPosition(step * 100);
    }

    public int GetStep() => step;

    public void StartBounce(int value)
    {
        progressBar.Style = ProgressBarStyle.Marquee;
        progressBar.MarqueeAnimationSpeed = Math.Max(1, value);
    }

    public void EndBounce() => progressBar.Style = ProgressBarStyle.Blocks;
}
