/*
 * A fixed dialog that picks a whole number from 82 to 2734, either with the slider or with buttons
 * that step by one or by ten. Each change of the slider, from a drag or a button, updates the
 * label and raises ValueChanged.
 */
using System;
using System.Windows.Forms;

namespace ElbeLia.Controls;

public sealed partial class FramePicker : Form
{
    public event EventHandler ValueChanged;

        public FramePicker()
    {
        InitializeComponent();
        slider.SmallChange = 1;
        slider.LargeChange = 10;
        slider.Minimum = 82;
        slider.Maximum = 2734;
    }

    private void slider_ValueChanged(object sender, EventArgs e)
    {
        sliderValue.Text = Value.ToString();
        NotifyValueChanged();
    }

    private void NotifyValueChanged()
    {
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    public int Minimum
    {
        get => slider.Minimum;
        set => slider.Minimum = value;
    }

    public int Maximum
    {
        get => slider.Maximum;
        set => slider.Maximum = value;
    }

    public int Value
    {
        get => slider.Value;
        // The value is clamped to the range first, so stepping ten back from 85 gives 82 rather
        // than 75, because TrackBar throws when set outside Minimum and Maximum.
        set => slider.Value = Math.Max(slider.Minimum, Math.Min(slider.Maximum, value));
    }

    private void buttonBack_Click(object sender, EventArgs e)
    {
        Value--;
    }

    private void buttonBackTen_Click(object sender, EventArgs e)
    {
        Value -= 10;
    }

    private void buttonForward_Click(object sender, EventArgs e)
    {
        Value++;
    }

    private void buttonForwardTen_Click(object sender, EventArgs e)
    {
        Value += 10;
    }
}
