/*
 * Provides a panel that paints nothing itself and lies over the video player's bounds. While the
 * player is in edit mode, it passes mouse input to an overlay panel. Initialize must be called
 * before the mouse handlers do anything: until both the player and the overlay panel are set,
 * every handler returns right after the base call. Mouse down pauses the player and calls
 * ShowOverlay(false) before forwarding, while move and up only forward. ReSize copies the player's
 * ControlBounds once, so it has to be called again whenever those bounds change.
 */
using Zaldaren.Video.Design.Interfaces;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Video.Design.CustomControls
{
    [ToolboxItem(false)]
    public sealed class TransparentPanel : Panel
    {
        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion Component Designer generated code

        #region Public

        public void Initialize(IVideoPlayer parentVideoPlayer, OverlayPanel overlayPanel)
        {
            this.parentVideoPlayer = parentVideoPlayer;
            this.overlayPanel = overlayPanel;
            this.ReSize(parentVideoPlayer);
        }

        public void ReSize(IVideoPlayer parentVideoPlayer)
        {
            // Example: ControlBounds of (10, 20, 640, 360) gives a Size of 640 by 360 at Location
            // (10, 20).
            base.Size = new Size(parentVideoPlayer.ControlBounds.Width, parentVideoPlayer.ControlBounds.Height);
            base.Location = parentVideoPlayer.ControlBounds.Location;
        }

        #endregion

        #region Protected

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The WS_EX_TRANSPARENT extended style makes the window paint after the siblings
                // beneath it, so they show through wherever this panel draws nothing.
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT 
                return cp;
            }
        }

        /// <summary>
        /// Leaving this empty skips the default background fill. Together with the transparent
        /// style, this keeps the content below visible.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pEventArgs)
        {
            // we want the panel to be transparent ... that is, not paint the background.
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (this.parentVideoPlayer == null || this.overlayPanel == null) { return; }

            if (this.parentVideoPlayer.EditMode)
            {
                this.parentVideoPlayer.Pause();
                this.parentVideoPlayer.ShowOverlay(false);
                this.overlayPanel.HandleMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.parentVideoPlayer == null || this.overlayPanel == null) { return; }

            if (this.parentVideoPlayer.EditMode)
            {
                this.overlayPanel.HandleMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.parentVideoPlayer == null || this.overlayPanel == null) { return; }

            if (this.parentVideoPlayer.EditMode)
            {
                this.overlayPanel.HandleMouseUp(e);
            }
        }

        #endregion

        #region Fields



        IVideoPlayer parentVideoPlayer = null;
        OverlayPanel overlayPanel = null;

        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
