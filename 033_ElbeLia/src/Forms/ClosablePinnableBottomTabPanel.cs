/*
 * Runs a bottom tab panel that can be collapsed and pinned, saves both states to Workspace, and
 * tells hosted WPF page controls when collapse or floating state changes. Setting Collapsed also
 * hides or shows the panel. When the value actually changes and tab pages exist, it records the
 * value and defers a notification to the next Application.Idle. There, each FloatableTabPage whose
 * control is an ElementHost with an IFloatableTabPageControl child receives the current Collapsed
 * value. The pin button toggles Pinned, which updates the button and Workspace together.
 * NotifyPageDockedOrFloated forwards one page's floating state through the same ElementHost
 * lookup.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;

namespace ElbeLia.Forms
{
    /// <summary>
    /// Provides a ClosablePinnableBottomTabPanel bang tab control panel.
    /// 
    /// This must match ClosablePinnableBottomTabControl
    /// </summary>
    internal sealed class ClosablePinnableBottomTabPanel : CollapsibleBottomTabPanel
    {
        public override bool Collapsed
        {
            set
            {
                // Compared before the base setter runs, because afterwards Collapsed already
                // equals value.
                var changed = Collapsed != value;
                base.Collapsed = value;
                Visible = !value;

                // With no tab pages there is nothing to notify, and the workspace value is left
                // unchanged as well.
                if (TabControl?.TabPages == null)
                    return;

                if (changed)
                {
                    Workspace.BottomClosablePinnablePanelCollapsed = value;
                    System.Windows.Forms.Application.Idle += OnApplicationIdle;
                }
            }
        }

        public bool Pinned
        {
            get => pinButton.IsPinned;
            set
            {
                pinButton.IsPinned = value;
                Workspace.BottomClosablePinnablePanelPinned = value;
            }
        }

        protected override int CollapseButtonRightMargin => 38;
        protected override int PinButtonRightSpacing => 37;

        public ClosablePinnableBottomTabPanel()
            : base(CreateCloseCollapseButton(), CreateDefaultPinButton())
        {
            //Pin button
            pinButton.Click += (_, _) => Pinned = !Pinned;
        }

        public void NotifyPageDockedOrFloated(FloatableTabPage floatableTabPage)
        {
            if (floatableTabPage.Control is System.Windows.Forms.Integration.ElementHost elementHost)
            {
                if (elementHost.Child is IFloatableTabPageControl floatableTabPageControl)
                {
                    floatableTabPageControl.NotifyFloatingChanged(floatableTabPage.IsFloating);
                }
            }
        }

        private void OnApplicationIdle(object sender, System.EventArgs e)
        {
            // Unsubscribes first so that each subscription added by the setter handles a single
            // idle pass.
            System.Windows.Forms.Application.Idle -= OnApplicationIdle;
            // ToList copies the pages first, so the loop does not enumerate the live collection
            // while handlers run.
            foreach (var page in TabControl.TabPages.OfType<FloatableTabPage>().ToList())
            {
                if (page.Control is System.Windows.Forms.Integration.ElementHost elementHost)
                {
                    if (elementHost.Child is IFloatableTabPageControl floatableTabPageControl)
                    {
                        // Reads Collapsed at idle time, so controls get the value in effect then,
                        // not the value at subscription.
                        floatableTabPageControl.NotifyCollapsedChanged(Collapsed);
                    }
                }
            }
        }
    }
}
