/*
 * Edits a story's output width and height, with an optional lock that keeps the height-to-width
 * ratio. Setting Story loads both sizes and the ratio, then turns the lock on. Each spin handler
 * sets a flag so the other handler does not echo the change back. Show writes the new size back
 * only when the dialog returns OK.
 */
using Zaldaren.Windows.Forms;
namespace ElbeLia.Forms.ZoomPan;

using System;
using System.Windows.Forms;

using Design;
using Zaldaren.Design;



public sealed partial class OutputSizeForm : BaseDialogForm
{
    private float ratio;
    private bool widthchanging;
    private bool heightchanging;
    private Story story;

    public OutputSizeForm()
    {
        InitializeComponent();
        spinButtonHeight.ValueChanged += spinButtonHeight_ValueChanged;
        spinButtonWidth.ValueChanged += spinButtonWidth_ValueChanged;
    }

    private void spinButtonWidth_ValueChanged(object sender, EventArgs e)
    {
        if (!checkBoxLock.Checked || heightchanging)
        {
            return;
        }

        widthchanging = true;
        try
        {
            // With a 1920x1080 story the ratio is 0.5625, so typing width 1280 sets the height to
            // 720.
            spinButtonHeight.Value = spinButtonWidth.Value * ratio;
        }
        finally
        {
            widthchanging = false;
        }
    }

    private void spinButtonHeight_ValueChanged(object sender, EventArgs e)
    {
        if (!checkBoxLock.Checked || widthchanging)
        {
            return;
        }

        heightchanging = true;
        try
        {
            spinButtonWidth.Value = spinButtonHeight.Value / ratio;
        }
        finally
        {
            heightchanging = false;
        }
    }

    private Story Story
    {
        get => story;
        set
        {
            story = value;

            // These values go in while the lock is still unchecked, so both handlers return early
            // and never use the old ratio.
            spinButtonHeight.Value = ((Project)story).OutputSize.Height;
            spinButtonWidth.Value = ((Project)story).OutputSize.Width;

            // The float cast keeps integer division from truncating the ratio to zero.
            ratio = ((Project)story).OutputSize.Height /
                    (float)((Project)story).OutputSize.Width;

            checkBoxLock.Checked = true;
        }
    }

    public static DialogResult Show(Story s)
    {
        using var f = new OutputSizeForm();

        f.Story = s;
        DialogResult result = f.ShowDialog();
        // The spin values are cast to int, which drops any fraction left by the ratio arithmetic.
        if (result == DialogResult.OK)
        {
            ((Project)s).OutputSize = new((int)f.spinButtonWidth.Value, (int)f.spinButtonHeight.Value);
        }

        return result;
    }
}
