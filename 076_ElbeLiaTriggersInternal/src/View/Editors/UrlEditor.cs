/*
 * Edits a URL string block with the shared URL control. The control is laid over the row at the
 * row's width and a requested height of 30 pixels, centred vertically. Unlike the other editors,
 * it does not take focus on Show. When the control is hidden, its Url is stored in the block, the
 * commit callback runs once, the handler is detached and the hide callback runs once.
 */
namespace ElbeLia.Triggers.Internal.View.Editors
{
    using System;
    using System.Drawing;
    using ElbeLia.Triggers.Internal.ViewModel;

    internal sealed class UrlEditor : ITriggerEditor
    {
        private Action hideCallback;
        private Action commitCallback;
        private readonly IValueBlock<string> textBlock;

        public UrlEditor(ITriggersControlsProvider controlsProvider, IValueBlock<string> textBlock)
        {
            this.textBlock = textBlock;
            this.UrlControl = controlsProvider.UrlControl;
        }

        private TriggersListUrlControl UrlControl { get; }

        public void Show(Rectangle bounds, Action hideCallback, Action commitCallback)
        {
            this.hideCallback = hideCallback;
            this.commitCallback = commitCallback;

            this.UrlControl.Size = new Size(bounds.Width,30);
            this.UrlControl.Location = bounds.Location;
            this.UrlControl.Top -= (this.UrlControl.Height - bounds.Height) / 2;
            // The block's value is loaded before the handler is attached and the control is shown,
            // so the control opens with the current URL.
            this.UrlControl.Url = this.textBlock.Value;
            this.UrlControl.VisibleChanged += this.UrlControl_VisibleChanged;
            this.UrlControl.Show();
            this.UrlControl.BringToFront();
        }

        private void UrlControl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.UrlControl.Visible)
            {
                return;
            }
            this.textBlock.Value = this.UrlControl.Url;
            this.commitCallback?.Invoke();
            this.commitCallback = null;
            this.UrlControl.VisibleChanged -= this.UrlControl_VisibleChanged;
            if (this.hideCallback == null)
            {
                return;
            }
            this.hideCallback();
            this.hideCallback = null;
        }
    }
}
