/*
 * Builds the ribbon's top strip and keeps its MDI controls in step with the hosting form. Items
 * are added in this order: an indent shim, an MDI system-menu button, the tab strip, the ribbon's
 * tab-strip command area, a help button and a minimize/restore/close group. When the ribbon's
 * parent changes, the RibbonForm setter moves the MdiChildActivate subscription to the new form
 * and passes that form to an MdiWindowManagement helper. That helper's state-changed event picks
 * the visible maximized MDI child. The ActiveMdiChild setter then shows or hides the system
 * buttons and copies the child's control-box flags and icon onto them, while the three buttons
 * send their window commands to the form's active MDI child.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Control = System.Windows.Forms.Control;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
    internal class CoreStrip : StripLayout
    {
        private Zaldaren.Ribbon.Controls.Ribbon ribbon;
        private Button helpButton;
        private StripLayout tabStripCommands;
        private RibbonTabStrip tabStrip;
        private MdiWindowManagement mdi;
        private RibbonForm ribbonForm;
        private Form activeMdiChild;
        private MdiSystemButton systemButton;
        private StripLayout systemButtonStrip;
        private SystemButton minimizeButton;
        private SystemButton maximizeButton;
        private SystemButton closeButton;

        public CoreStrip(Zaldaren.Ribbon.Controls.Ribbon ribbon)
        {
            this.ribbon = ribbon;
            // Keeps RibbonForm in step with whatever control currently hosts the ribbon.
            ribbon.ParentChanged += new EventHandler(OnRibbonParentChanged);
            // SandRibbonLanguage's StringsChanged event is referenced through the class rather
            // than an instance, and Dispose removes this same handler.
            SandRibbonLanguage.StringsChanged += new EventHandler(OnSandRibbonLanguageChanged);
            systemButton = new MdiSystemButton();
            // Stays hidden until the ActiveMdiChild setter receives a non-null child.
            systemButton.Visible = false;
            systemButton.Margin = new WidgetEdges(0, 1, 0, 1);

            systemButtonStrip = new StripLayout();
            systemButtonStrip.ItemSpacing = 0;
            systemButtonStrip.Margin = new WidgetEdges(0, 1, 0, 1);
            systemButtonStrip.Visible = false;
            minimizeButton = new SystemButton(GlyphType.Minimize);
            minimizeButton.Activate += new EventHandler(OnMinimizeButtonActivate);
            minimizeButton.SystemHighlight = false;

            // This button carries the Restore glyph, and ApplyLanguageStrings gives it the restore
            // tooltip, while its click sends a maximize message.
            maximizeButton = new SystemButton(GlyphType.Restore);
            maximizeButton.Activate += new EventHandler(OnMaximizeButtonActivate);
            maximizeButton.SystemHighlight = false;

            closeButton = new SystemButton(GlyphType.Close);
            closeButton.Activate += new EventHandler(OnCloseButtonActivate);
            closeButton.SystemHighlight = false;
            systemButtonStrip.Items.AddRange(new WidgetBase[] { minimizeButton, maximizeButton, closeButton });

            helpButton = new Button();
            // Loads the help icon from a resource embedded in the assembly that defines
            // RibbonRoot.
            helpButton.Image = Image.FromStream(typeof(RibbonRoot).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.help.png"));
            helpButton.Padding = new WidgetEdges(3, 3, 3, 3);
            helpButton.Margin = new WidgetEdges(0, 1, 0, 1);
            helpButton.Activate += new EventHandler(OnHelpButtonActivate);
            helpButton.ToolTip = new SuperToolTip("Help");
            // The same StripLayout instance is stored on the ribbon, so items the ribbon places in
            // TabStripCommands appear inside this strip.
            tabStripCommands = ribbon.TabStripCommands = new StripLayout();
            tabStrip = new RibbonTabStrip();
            // The shim's width comes from a delegate, so it reads the ribbon's current
            // TabStripIndent each time rather than once. For example, an indent of 20 reserves 24
            // pixels.
            this.Items.AddRange(new WidgetBase[] { new ShimItem(delegate { return this.ribbon.TabStripIndent + 4; }), systemButton, tabStrip, tabStripCommands, helpButton, systemButtonStrip });
            ItemSpacing = 0;

            mdi = new MdiWindowManagement(ribbon);
            mdi.MdiWindowStateChanged += new EventHandler(OnMdiWindowStateChanged);
            // Sets the tooltips once here; later changes arrive through
            // OnSandRibbonLanguageChanged.
            ApplyLanguageStrings();
        }

        private void ApplyLanguageStrings(
            )
        {
            minimizeButton.ToolTip = new SuperToolTip(SandRibbonLanguage.MinimizeWindowText);
            maximizeButton.ToolTip = new SuperToolTip(SandRibbonLanguage.RestoreWindowText);
            closeButton.ToolTip = new SuperToolTip(SandRibbonLanguage.CloseWindowText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate built from the same method and target compares equal, so this
                // removes the handler added in the constructor.
                SandRibbonLanguage.StringsChanged -= new EventHandler(OnSandRibbonLanguageChanged);
            }
            base.Dispose(disposing);
        }

        private void OnSandRibbonLanguageChanged(object sender, EventArgs e)
        {
            ApplyLanguageStrings();
        }

        private void OnCloseButtonActivate(object sender, EventArgs e)
        {
            // Does nothing when the ribbon is not hosted in a RibbonForm or no MDI child is
            // active. The minimize and maximize handlers below follow the same rule.
            if (RibbonForm != null && RibbonForm.ActiveMdiChild != null)
            {
                RibbonForm.SendCloseMessage(RibbonForm.ActiveMdiChild);
            }
        }

        private void OnMaximizeButtonActivate(object sender, EventArgs e)
        {
            if (RibbonForm != null && RibbonForm.ActiveMdiChild != null)
            {
                RibbonForm.SendMaximizeMessage(RibbonForm.ActiveMdiChild);
            }
        }

        private void OnMinimizeButtonActivate(object sender, EventArgs e)
        {
            if (RibbonForm != null && RibbonForm.ActiveMdiChild != null)
            {
                RibbonForm.SendMinimizeMessage(RibbonForm.ActiveMdiChild);
            }
        }

        /// <summary>
        /// Returns the first child in MdiChildren order that is both visible and maximized, or null
        /// if there is none.
        /// </summary>
        private Form GetMaximizedMdiChild(Form form)
        {
            foreach (Form child in form.MdiChildren)
            {
                if (child.Visible && child.WindowState == FormWindowState.Maximized)
                {
                    return child;
                }
            }
            return null;
        }

        private void OnMdiWindowStateChanged(object sender, EventArgs e)
        {
            // A null result hides the system button and the button strip through the setter.
            ActiveMdiChild = GetMaximizedMdiChild(RibbonForm);
        }

        private void OnMdiChildActivate(object sender, EventArgs e)
        {
            // Activation is followed only while a child is already tracked. Switching between
            // maximized children keeps the buttons on the active one, but with nothing tracked,
            // activating a child leaves the buttons hidden.
            if (ActiveMdiChild != null)
            {
                ActiveMdiChild = RibbonForm.ActiveMdiChild;
            }
        }

        private Form ActiveMdiChild
        {
            get { return activeMdiChild; }
            set
            {
                // Assigning the same child again is ignored, so StyleChanged is never subscribed
                // twice to one form.
                if (value != activeMdiChild)
                {
                    if (activeMdiChild != null)
                    {
                        activeMdiChild.StyleChanged -= new EventHandler(OnMdiChildStyleChanged);
                    }
                    activeMdiChild = value;
                    if (activeMdiChild != null)
                    {
                        activeMdiChild.StyleChanged += new EventHandler(OnMdiChildStyleChanged);
                        // Passes false because the lines below set the strip's visibility
                        // themselves.
                        ApplyMdiChildPropertiesToSystemButtons(false);
                    }
                    systemButton.Visible = value != null;
                    // The system button appears for any tracked child, but the
                    // minimize/restore/close strip appears only if that child has a ControlBox.
                    systemButtonStrip.Visible = value != null && value.ControlBox;
                    if (value != null)
                    {
                        ShowActiveMdiChildTools();
                    }
                }
            }
        }

        private void OnMdiChildStyleChanged(object sender, EventArgs e)
        {
            // A style change can toggle ControlBox, so strip visibility is reapplied as well.
            ApplyMdiChildPropertiesToSystemButtons(true);
        }

        private void ApplyMdiChildPropertiesToSystemButtons(bool applyStripVisibilityToo)
        {
            // Each button needs ControlBox plus its own flag. For example, ControlBox true and
            // MinimizeBox false disables minimize but leaves close enabled.
            minimizeButton.Enabled = ActiveMdiChild.ControlBox && ActiveMdiChild.MinimizeBox;
            maximizeButton.Enabled = ActiveMdiChild.ControlBox && ActiveMdiChild.MaximizeBox;
            closeButton.Enabled = ActiveMdiChild.ControlBox;
            if (applyStripVisibilityToo)
            {
                systemButtonStrip.Visible = ActiveMdiChild.ControlBox;
            }
        }

        private void ShowActiveMdiChildTools()
        {
            try
            {
                // Requests a 16x16 version of the child's icon, and the temporary Icon is disposed
                // after conversion. Any exception here is swallowed, so the button keeps its
                // previous image.
                using (Icon icon = new Icon(ActiveMdiChild.Icon, new Size(16, 16)))
                {
                    systemButton.Image = icon.ToBitmap();
                }
            }
            catch { }
            // The form is assigned even when the icon could not be built.
            systemButton.Form = ActiveMdiChild;
        }

        private void OnRibbonParentChanged(object sender, EventArgs e)
        {
            // Becomes null when the new parent is not a RibbonForm, which detaches the handlers
            // from the previous form.
            RibbonForm = ribbon.Parent as RibbonForm;
        }

        private void OnHelpButtonActivate(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates.
            ribbon.OnHelpRequested(new HelpEventArgs(Cursor.Position));
        }

        protected override void DrawBackground(RenderingContext context)
        {
            // With no selected tab, and either no toolbar or the toolbar placed above, the
            // background is drawn 2 pixels taller than Bounds. For example, a height of 24 is
            // painted as 26.
            if (ribbon.SelectedTab == null && (ribbon.ToolBar == null || ribbon.ToolBarPosition == QuickAccessPosition.Above))
            {
                context.Renderer.DrawRibbonTabStripBackground(context, new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height + 2));
            }
            else
            {
                context.Renderer.DrawRibbonTabStripBackground(context, Bounds);
            }
        }

        public Button HelpButton
        {
            get { return helpButton; }
        }

        public RibbonTabStrip TabStrip
        {
            get { return tabStrip; }
        }

        public StripLayout SystemButtonStrip
        {
            get { return systemButtonStrip; }
        }


        private RibbonForm RibbonForm
        {
            get { return ribbonForm; }
            set
            {
                // The MdiChildActivate subscription and mdi.OwnerForm both move to the new form in
                // a single step.
                if (value != ribbonForm)
                {
                    if (ribbonForm != null)
                    {
                        ribbonForm.MdiChildActivate -= new EventHandler(OnMdiChildActivate);
                    }
                    ribbonForm = value;
                    mdi.OwnerForm = value;
                    if (ribbonForm != null)
                    {
                        ribbonForm.MdiChildActivate += new EventHandler(OnMdiChildActivate);
                    }
                }
            }
        }
    }
}
