/*
 * Edits a string block in place with the shared text box. Show places the box over the row,
 * centres it vertically, loads the value and focuses it. When the box is hidden, its text is
 * stored in the block, and the commit and hide callbacks each run once and are cleared. The
 * handler is also detached, so the shared box is ready for the next editor.
 */
namespace ElbeLia.Triggers.Internal.View.Editors
{
    using System;
    using System.Drawing;
    using ElbeLia.Triggers.Internal.ViewModel;

    internal sealed class TextEditor : ITriggerEditor
    {
        private Action hideCallback;
        private Action commitCallback;
        private readonly IValueBlock<string> textBlock;

        public TextEditor(ITriggersControlsProvider controlsProvider, IValueBlock<string> textBlock)
        {
            this.textBlock = textBlock;
            this.TextBox = controlsProvider.TextBox;
        }

        private TriggersListTextBox TextBox { get; }

        public void Show(Rectangle bounds, Action hideCallback, Action commitCallback)
        {
            this.hideCallback = hideCallback;
            this.commitCallback = commitCallback;
            this.TextBox.Bounds = bounds;
            // Centres the box vertically when its height differs from the row; e.g. a 24-pixel box
            // over a 20-pixel row moves up 2.
            this.TextBox.Top -= (this.TextBox.Height - bounds.Height) / 2;
            this.TextBox.Text = this.textBlock.Value;
            this.TextBox.VisibleChanged += this.TextBox_VisibleChanged;
            this.TextBox.Show();
            this.TextBox.BringToFront();
            this.TextBox.Focus();
        }

        private void TextBox_VisibleChanged(object sender, EventArgs e)
        {
            if (this.TextBox.Visible)
            {
                return;
            }
            // Text is read at hide time, so whatever was typed up to then is what the block
            // receives.
            this.textBlock.Value = this.TextBox.Text;
            this.commitCallback?.Invoke();
            this.commitCallback = null;
            this.TextBox.VisibleChanged -= this.TextBox_VisibleChanged;
            if (this.hideCallback == null)
            {
                return;
            }
            this.hideCallback();
            this.hideCallback = null;
        }
    }
}
