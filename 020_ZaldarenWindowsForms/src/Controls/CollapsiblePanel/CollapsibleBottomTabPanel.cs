/*
 * Adds a collapsible bottom panel that hosts a FloatableTabControl, with a collapse button and an
 * optional pin button overlaid at its top right. Clicking the collapse button toggles Collapsed,
 * and the overridden setter turns the arrow before the base class resizes the panel. Construction
 * and every resize reposition the buttons, with margins that depend on the collapsed state.
 * ToggleFocusPanelTab and TryOpenBottomPanel pass commands to the tab control to focus a tab, then
 * expand the panel, float the page or close its floating window. TabControl must be assigned
 * before those methods run because they dereference it directly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Controls.CollapsiblePanel;

public abstract class CollapsibleBottomTabPanel : CollapsiblePanel
{
    protected readonly Metro.MetroPanelCollapseButton collapseButton;
    protected readonly Metro.MetroPanelPinButton pinButton;

    public override bool Collapsed
    {
        set
        {
            // The base setter ignores an unchanged value, so this only skips the button update.
            if (Collapsed == value)
            {
                base.Collapsed = value;
                return;
            }

            if (collapseButton != null)
            {
                // The arrow points up while collapsed and down while expanded, and the button is
                // raised above the content.
                collapseButton.ArrowDirection = value ? ArrowDirection.Up : ArrowDirection.Down;
                collapseButton.BringToFront();
            }

            base.Collapsed = value;
        }
    }

    public FloatableTabControl TabControl  { get; set; }
    /// <summary>
    /// Distance from the right edge: 28 px when collapsed, and CollapsedSize + 35 = 59 px when
    /// expanded.
    /// </summary>
    protected virtual int CollapseButtonRightMargin => Collapsed ? 28 : CollapsedSize + 35;
    /// <summary>
    /// With CollapsedSize 24 this gives 16, so the pin's left edge lands 16 + 5 = 21 px left of the
    /// collapse button, leaving a 5 px gap between the two 16 px buttons.
    /// </summary>
    protected virtual int PinButtonRightSpacing => CollapsedSize - 8;
    protected CollapsibleBottomTabPanel() :
        this(CreateDefaultCollapseButton(), null)
    {
    }

    protected CollapsibleBottomTabPanel(
        Metro.MetroPanelCollapseButton collapseButton,
        Metro.MetroPanelPinButton pinButton)
    {
        // A null button throws here. Otherwise the button becomes a child control and each click
        // flips Collapsed.
        this.collapseButton = collapseButton ?? throw new ArgumentException("Collapse button is currently required.");
        Controls.Add(collapseButton);
        collapseButton.Click += (_, _) => Collapsed = !Collapsed;

        this.pinButton = pinButton;
        if (pinButton != null)
        {
            Controls.Add(pinButton);
        }

        // Places the buttons once before any resize happens.
        UpdateButtonLocation();
    }

    /// <summary>
    /// Redocks all floating windows to their original tab pages.
    /// Uses the TabControl's RedockAllWindows method which handles the actual implementation.
    /// </summary>
    public void RedockAllWindows()
    {
        TabControl.RedockAllWindows();
    }

    /// <summary>
    /// Toggles the focused state of a panel tab based on its status.
    /// </summary>
    /// <param name="tabCommand">The panel tab associated with the command to be toggled.</param>
    /// <param name="openFloated">Indicates whether the panel tab should be floated when opened.</param>
    public void ToggleFocusPanelTab(ICommand tabCommand, bool openFloated = true)
    {
        // Toggling the tab that already has focus in an open panel collapses the panel instead of
        // reopening it.
        if (!Collapsed && TabControl.GetFocusedCommand() == tabCommand)
        {
            Collapsed = true;
            return;
        }

        if (TryOpenBottomPanel(tabCommand, openFloated))
        {
            return;
        }

        // Reached when the panel did not open, for example because it was already expanded. If the
        // command's page is floating, its visibility is flipped and the floating window is closed.
        FloatableTabPage floatingTabPage = TabControl.GetFloatingTabPage(tabCommand);

        if (floatingTabPage != null)
        {
            tabCommand.Visible = !tabCommand.Visible;
            floatingTabPage.CloseFloatingWindow();
        }
    }

    /// <summary>
    /// Adds a command into a TabPage and opens a TabControl
    /// </summary>
    /// <param name="tabCommand">Command to be added into a TabPage.</param>
    public bool TryOpenBottomPanel(ICommand tabCommand, bool openFloated = true)
    {
        // FocusTab runs first and keeps its effect even when the panel is already expanded. The
        // method reports true only when focusing succeeded and the panel was collapsed.
        if (TabControl.FocusTab(tabCommand)
             && Collapsed)
        {
            if (openFloated)
            {
                // Finds the page bound to this command. If none is found, nothing floats, the
                // panel stays collapsed and the result is still true.
                var tabbedPage = TabControl?.TabPages
                    ?.GetTabPages()
                    ?.OfType<FloatableTabPage>()
                    .FirstOrDefault(tp => tp.Command == tabCommand);
                tabbedPage?.Float();
            }

            else
            {
                Collapsed = false;
            }

            return true;
        }

        return false;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        UpdateButtonLocation();
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);

        // Draws the application background over the base background for this panel inside its
        // form.
        Drawing.Painter.PaintAppBackground(
            e.Graphics,
            FindForm(),
            this,
            Rectangle.Empty);
    }

    protected static Metro.MetroPanelCollapseButton CreateCloseCollapseButton()
    {
        return AnchorButton(new Metro.MetroPanelCloseButton());
    }

    protected static Metro.MetroPanelPinButton CreateDefaultPinButton()
    {
        return AnchorButton(new Metro.MetroPanelPinButton());
    }

    private static Metro.MetroPanelCollapseButton CreateDefaultCollapseButton()
    {
        return AnchorButton(new Metro.MetroPanelCollapseButton());
    }

    /// <summary>
    /// Top and Right anchoring keeps the buttons on the right edge between the explicit
    /// repositioning done in OnResize.
    /// </summary>
    private static TButton AnchorButton<TButton>(TButton button) where TButton : Button
    {
        button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        return button;
    }

    private void UpdateButtonLocation()
    {
        if (collapseButton is null)
        {
            return;
        }

        var collapsed = Collapsed;
        var right = Width - CollapseButtonRightMargin;
        // Both buttons are 16×16. Their top is 2 px while collapsed and 7 px while expanded.
        var top = collapsed ? 2 : 7;
        collapseButton.SetBounds(right, top, 16, 16);
        collapseButton.Invalidate();

        if (pinButton is null)
        {
            return;
        }

        pinButton.SetBounds(right - PinButtonRightSpacing - 5, top, 16, 16);
        pinButton.Invalidate();
    }
}
