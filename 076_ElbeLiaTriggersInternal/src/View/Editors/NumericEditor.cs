/*
 * Edits a numeric block in place with the shared up-down control. Show copies the block's limits,
 * value, increment and decimal places into the control, centres it on the row and focuses it. When
 * the control is hidden, its value goes back into the block. Then the commit callback and the hide
 * callback each run once and are cleared, and the handler is detached.
 */
namespace ElbeLia.Triggers.Internal.View.Editors
{
    using System;
    using System.Drawing;
    using ElbeLia.Triggers.Internal.ViewModel;

    internal sealed class NumericEditor : ITriggerEditor
    {
        private Action hideCallback;
        private Action commitCallback;
        private readonly INumericEditorBlock numericBlock;

        public NumericEditor(ITriggersControlsProvider controlsProvider, INumericEditorBlock numericBlock)
        {
            this.UpDown = controlsProvider.UpDown;
            this.numericBlock = numericBlock;
        }

        private TriggersListNumericUpDown UpDown { get; }

        public void Show(Rectangle bounds, Action hideCallback, Action commitCallback)
        {
            this.hideCallback = hideCallback;
            this.commitCallback = commitCallback;

            // Height is requested as 30 pixels; the shift below uses whatever height the control
            // actually takes, e.g. 30 over a 20-pixel row moves it up 5.
            this.UpDown.Size = new Size(bounds.Width, 30);
            this.UpDown.Location = bounds.Location;
            this.UpDown.Top -= (this.UpDown.Height - bounds.Height) / 2;

            // Subscribing on each Show and unsubscribing on hide keeps a single handler on the
            // shared control.
            this.UpDown.VisibleChanged += this.UpDown_VisibleChanged;
            this.UpDown.Minimum = this.numericBlock.Minimum;
            this.UpDown.Maximum = this.numericBlock.Maximum;
            // Value is set after Minimum and Maximum: the shared control clamps it to the limits
            // it holds, which before these lines are those of the previously edited block.
            this.UpDown.Value = this.numericBlock.Value;
            this.UpDown.Increment = this.numericBlock.Increment;
            this.UpDown.DecimalPlaces = this.numericBlock.DecimalPlaces;
            this.UpDown.Show();
            this.UpDown.BringToFront();
            this.UpDown.Focus();
        }

        private void UpDown_VisibleChanged(object sender, EventArgs e)
        {
            if (this.UpDown.Visible)
            {
                return;
            }
            // The value written back comes from the control, so it lies within the Minimum and
            // Maximum copied in Show.
            this.numericBlock.Value = this.UpDown.Value;
            this.commitCallback?.Invoke();
            this.commitCallback = null;
            this.UpDown.VisibleChanged -= this.UpDown_VisibleChanged;
            if (this.hideCallback == null)
            {
                return;
            }
            this.hideCallback();
            this.hideCallback = null;
        }
    }
}
