/*
 * Covers the video player's control area with a see-through panel that passes its mouse input to
 * an OverlayPanel. Initialize must run before any mouse event, since the handlers use both stored
 * references. ReSize copies the player's control size and location, and can be called again when
 * the player changes.
 */
using System.Windows.Forms;
using Zaldaren.Video.Design.CustomControls;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public partial class TransparentPanel : Panel
    {
        private Video parentVideoPlayer;
        private OverlayPanel overlayPanel;

        public void Initialize(Video parentVideoPlayer, OverlayPanel overlayPanel)
        {
            this.parentVideoPlayer = parentVideoPlayer;
            this.overlayPanel = overlayPanel;

            ReSize(parentVideoPlayer);
        }

        public void ReSize(Video parentVideoPlayer)
        {
            Size = new Size(parentVideoPlayer.ControlWidth, parentVideoPlayer.ControlHeight);
            Location = parentVideoPlayer.ControlLocation;
        }

        #region Override routines to get transparent behavior

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds extended window style bit 32 so that the panel counts as transparent.
                cp.ExStyle |= 32;
                return cp;
            }
        }

        /// <summary>
        /// The background is left unpainted so that what lies beneath the panel stays visible.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pEventArgs)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            
            // Pressing the mouse pauses playback and hides the player's own overlay before the
            // overlay panel handles the press.
            parentVideoPlayer.Pause();
            parentVideoPlayer.ShowOverlay(false);

            overlayPanel.HandleMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            overlayPanel.HandleMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            overlayPanel.HandleMouseUp(e);
        }

        #endregion
    }
}
