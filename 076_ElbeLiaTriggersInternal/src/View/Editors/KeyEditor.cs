/*
 * Edits a block's Keys value in place with the shared hot-key control. Show positions, fills and
 * focuses the control. When the control is hidden, its keys are written back to the block, and
 * then the commit callback runs, followed by the hide callback. Both callbacks are cleared after
 * use, so each fires at most once per Show.
 */
namespace ElbeLia.Triggers.Internal.View.Editors
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ElbeLia.Triggers.Internal.ViewModel;

    internal sealed class KeyEditor : ITriggerEditor
    {
        private readonly IValueBlock<Keys> keyBlock;
        private Action hideCallback;
        private Action commitCallback;

        public KeyEditor(ITriggersControlsProvider controlsProvider, IValueBlock<Keys> keyBlock)
        {
            this.keyBlock = keyBlock;
            this.HotKey = controlsProvider.HotKey;
        }

        private TriggersListHotKey HotKey { get; }

        public void Show(Rectangle bounds, Action hideCallback, Action commitCallback)
        {
            this.hideCallback = hideCallback;
            this.commitCallback = commitCallback;
            this.HotKey.Bounds = bounds;
            ((Control)this.HotKey).MinimumSize = bounds.Size;
            // Centres the control vertically on the row; e.g. a 30-pixel control over a 20-pixel
            // row moves up 5.
            this.HotKey.Top -= (this.HotKey.Height - bounds.Height) / 2;
            this.HotKey.Keys = this.keyBlock.Value;
            this.HotKey.VisibleChanged += this.HotKey_VisibleChanged;
            this.HotKey.Show();
            this.HotKey.BringToFront();
            this.HotKey.Focus();
        }

        private void HotKey_VisibleChanged(object sender, EventArgs e)
        {
            if (this.HotKey.Visible)
            {
                return;
            }
            this.keyBlock.Value = this.HotKey.Keys;
            this.commitCallback?.Invoke();
            this.commitCallback = null;
            // Detaching here leaves the shared control free for the next editor's handler.
            this.HotKey.VisibleChanged -= this.HotKey_VisibleChanged;
            if (this.hideCallback == null)
            {
                return;
            }
            this.hideCallback();
            this.hideCallback = null;
        }
    }
}
