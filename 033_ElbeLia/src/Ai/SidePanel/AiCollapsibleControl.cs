/*
 * Docks a collapsible container on the right and builds its side panel host, keeping a reference
 * to the most recent host. When the hosted panel is the chat panel, its completion event is
 * relayed as this control's ChatCompleted. IsControlOpen walks up from the host to the first Form
 * and reports whether every control on that path is visible. Dialog mode lends the host's panel to
 * a dialog and puts it back in the host if it comes back with no parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Ai.SidePanel
{
    public sealed class AiCollapsibleControl : CollapsibleControl
    {
        private AiSidePanelHost host;

        public event EventHandler ChatCompleted;
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowChatCompletedIndicator { get; set; }
        
        public bool IsControlOpen
        {
            get
            {
                // Walks up through the parents: a hidden control anywhere on the path gives false,
                // and so does a chain that ends without a Form. With no host yet, the loop never
                // runs and the result is false.
                Control current = host;
                while (current != null)
                {
                    if (!current.Visible)
                    {
                        return false;
                    }

                    if (current is Form)
                    {
                        return true;
                    }

                    current = current.Parent;
                }

                return false;
            }
        }

        public AiCollapsibleControl()
        {
            Font = new DeviceIndependentFont(MetroTheme.Fontname, 9f);
            Dock = DockStyle.Right;
        }

        protected override SidePanelHost CreateSidePanelHost(SidePanelBase control, bool canFloat, int dockHeight)
        {
            // Only the chat panel is subscribed; for any other panel type, no completion is
            // relayed.
            if (control is AiChatSidePanel chatPane)
            {
                chatPane.ChatCompleted += ChatControl_ChatCompleted;
            }

            // Each call replaces the stored host, so IsControlOpen and dialog mode always use the
            // latest one.
            host = new AiSidePanelHost(control, canFloat, dockHeight);
            return host;
        }

        /// <summary>
        /// Dialog mode: shows the panel in a dialog over <paramref name="parentWindow"/> until it
        /// closes, then puts it back in its host.
        /// </summary>
        internal async Task ShowDialogModeAsync(string title, AiHostApi api, Form parentWindow)
        {
            // If there is no host yet, or the host has no control, nothing is shown.
            if (host?.Control is not { } control)
            {
                return;
            }

            // ConfigureAwait(true) resumes on the UI thread, which the Controls.Add call below
            // needs.
            await AiPanelDialog.ShowDialogModeAsync(control, title, api, parentWindow).ConfigureAwait(true);
            // A panel that the dialog has already parented elsewhere is left where it is; only a
            // detached panel is re-added to fill the host.
            if (control.Parent is null)
            {
                host.Controls.Add(control);
                control.Dock = DockStyle.Fill;
            }
        }

        internal void CloseDialogMode() => AiPanelDialog.CloseDialogMode();

        private void ChatControl_ChatCompleted(object sender, EventArgs e)
        {
            ChatCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
