/*
 * Hosts a set of side panels that share one fill area, with a tab strip above them and an optional
 * bottom control below a splitter. Only the selected panel is shown. UpdateTabs re-picks the
 * selection each time panels report a change, and it hides the whole host when no panel command is
 * visible. Resizing to ClosedWidth or less collapses the host so that only the tab strip shows,
 * and the display events report this. The last open width is kept so the host can be reopened at
 * that width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    public sealed class SidePanelHost : BaseUserControl, ITabStripHost
    {
        /// <summary>
        /// Width at or below which OnSizeChanged treats the host as collapsed; being static, it
        /// applies to every host.
        /// </summary>
        public static int ClosedWidth = 30;
        internal int tabpanelheight = 21;
        /// <summary>
        /// Bottom-panel heights at or below this are not remembered, so a collapsed or hidden
        /// bottom panel does not overwrite the height to restore.
        /// </summary>
        private int minbottomheight = 100;
        private bool dockedleft;
        private bool displayed = true;              // On or off
        /// <summary>
        /// Last width seen while the host was open and wider than ClosedWidth.
        /// </summary>
        private int lastwidth = 300;
        private readonly List<ITabStripTab> panels;
        private int bottomheight;
        /// <summary>
        /// Tabs that have already been auto-selected once on first becoming visible.
        /// </summary>
        private readonly List<ITabStripTab> havebeenshown;
        /// <summary>
        /// Snapshot of the tabs that were visible at the previous UpdateTabs.
        /// </summary>
        private readonly List<ITabStripTab> lastvisibletabs;
        /// <summary>
        /// Tab that was selected when it became hidden, kept so it can be reselected when it
        /// becomes visible again.
        /// </summary>
        private ITabStripTab lastselectedwhenhidden;
        private ITabStripTab selectedpanel;
        private bool tabsvisible;
        /// <summary>
        /// Set while display-change handlers run, so resizes they cause are not recorded as
        /// lastwidth.
        /// </summary>
        private bool notifyingdisplaychange;

        public SidePanelHost()
        {
            // Must run first, because the child controls used below are created there.
            this.InitializeComponent();
            this.panels = new List<ITabStripTab>();
            this.havebeenshown = new List<ITabStripTab>();
            this.lastvisibletabs = new List<ITabStripTab>();
            this.panelMain.AutoScroll = true;
            this.panelTabs.Height = this.tabpanelheight;
            this.panelTabs.Host = this;
            // The bottom panel and splitter stay hidden until AddBottomControl supplies content.
            this.panelBottom.Hide();
            this.splitter.Hide();

            // In WinForms, MinSize limits the bottom panel's height and MinExtra limits what stays
            // for the fill area while dragging.
            this.splitter.MinSize = 100;
            this.splitter.MinExtra = 150;

            this.panelMain.MinimumSize = new Size(0, 280);
            this.panelMain.BackColor = this.panelTabs.ColorDarkLines;
        }

        public bool DockedLeft
        {
            get { return this.dockedleft; }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Walks up every ancestor; the first one docked left marks this host as left-docked,
            // and nothing sets it back to false.
            for (System.Windows.Forms.Control p = this.Parent; p != null; p = p.Parent)
            {
                if (p.Dock == DockStyle.Left)
                {
                    this.dockedleft = true;
                    Padding pa = new Padding(5, 0, 0, 5);
                    this.Padding = pa;
                    break;
                }
            }

            this.UpdatePadding();
        }

        private void UpdatePadding()
        {
            if (this.DockedLeft)
            {
                Padding pm = new Padding(0, 0, 0, 0);
                this.panelMain.Padding = pm;
                Padding pa = new Padding(0, 0, 2, 0);
                this.Padding = pa;
                Padding pb = new Padding(0, 4, 0, 0);
                this.panelBottom.Padding = pb;
            }
            else
            {
                Padding pm = new Padding(1, 0, 1, 1);
                this.panelMain.Padding = pm;
                Padding pa = new Padding(2, 0, 5, 5);
                this.Padding = pa;
                Padding pb = new Padding(0, 4, 0, 0);
                this.panelBottom.Padding = pb;
            }
        }

        internal List<ITabStripTab> Panels
        {
            get { return this.panels; }
        }

        public void AddPanel(ITabStripTab panel)
        {
            this.panels.Add(panel);
            Control c = (Control)panel;
            // Each panel fills panelMain and overlaps the others, so visibility alone decides
            // which one shows.
            this.panelMain.Controls.Add(c);
            c.Dock = DockStyle.Fill;
            // A newly added panel is selected at once, which hides every other panel.
            this.SelectedPanel = panel;
        }

        public void AddBottomControl(Control control)
        {
            this.panelBottom.Controls.Add(control);
            // bottomheight takes the control's height here even if it is 100 or less, unlike
            // panelBottom_SizeChanged.
            this.panelBottom.Height = control.Height;
            this.bottomheight = control.Height;
            control.Dock = DockStyle.Fill;
            // The splitter and bottom panel then follow the control's visibility, as handled in
            // control_VisibleChanged.
            control.VisibleChanged += this.control_VisibleChanged;

            this.panelBottom.SizeChanged += this.panelBottom_SizeChanged;
            this.panelBottom.Show();
            this.splitter.Show();
        }

        public Panel BottomPanel
        {
            get { return this.panelBottom; }
        }

        private void panelBottom_SizeChanged(object sender, EventArgs e)
        {
            if (this.panelBottom.Height > this.minbottomheight)
            {
                // Remembered so control_VisibleChanged can restore this height after the panel was
                // set to 0.
                this.bottomheight = this.panelBottom.Height;
            }
        }

        private void control_VisibleChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            this.splitter.Visible = c.Visible;
            if (this.splitter.Visible)
            {
                this.panelBottom.Height = this.bottomheight;
            }
            else
            {
                this.panelBottom.Height = 0;
            }
        }

        public void SetEditingContext(string editingContextReference, bool selectPanel)
        {
            foreach (BaseSidePanel p in this.panels)
            {
                // The comparison ignores case. Each matching panel triggers its own UpdateTabs,
                // which may still pick a different panel than the one just selected.
                if (p.EditingContext.ToLowerInvariant() == editingContextReference.ToLowerInvariant())
                {
                    if (selectPanel)
                    {
                        this.SelectedPanel = p;
                    }

                    this.UpdateTabs();
                }
            }
        }

        public void NotifyPanelUpdated(BaseSidePanel panel)
        {
            this.OnPanelUpdated(panel);
        }

        private void OnPanelUpdated(BaseSidePanel panel)
        {
            this.UpdateTabs();
        }

        private ITabStripTab GetFirstTimeVisibleTab()
        {
            // Returns the first visible tab, in panel order, that has not been seen before, and
            // records only that one; others are picked up by later calls.
            ITabStripTab first = null;
            foreach (ITabStripTab p in this.panels)
            {
                if (p.TabVisible && !this.havebeenshown.Contains(p))
                {
                    this.havebeenshown.Add(p);
                    first = p;
                    break;
                }
            }

            return first;
        }

        private ITabStripTab GetNewlyVisibleTab()
        {
            ITabStripTab newvisible = null;

            // list that wont change
            var tmp = new System.Collections.ArrayList(this.lastvisibletabs);
            this.lastvisibletabs.Clear();
            foreach (ITabStripTab p in this.panels)
            {
                if (p.TabVisible)
                {
                    if (!tmp.Contains(p))
                    {
                        newvisible = p;
                    }

                    this.lastvisibletabs.Add(p);
                }
            }

            return newvisible;
        }

        private void UpdateTabs()
        {
            // Priority: a tab visible for the first time, then the hidden-then-restored tab, then
            // a replacement for a selection that just became hidden.
            var savedselected = this.SelectedPanel;
            var first = this.GetFirstTimeVisibleTab();
            // Called even when first is set, so the visibility snapshot stays current.
            var newvisible = this.GetNewlyVisibleTab();
            if (first != null)
            {
                this.SelectedPanel = first;
            }
            else if (newvisible != null && newvisible == this.lastselectedwhenhidden)
            {
                this.SelectedPanel = newvisible;
            }
            else
            {
                // Example: tabs A, B, C with B selected. B hides while nothing is stored, so B is
                // stored and oldindex 1 selects A. When B shows again, it is newly visible and
                // equals the stored tab, so it is reselected.
                if (savedselected != null && savedselected.TabVisible == false)
                {
                    var iscurrentstored = false;
                    if (this.lastselectedwhenhidden != null &&
                        this.lastselectedwhenhidden.TabVisible)
                    {
                        // If an earlier hidden-selected tab is visible again, it takes over and no
                        // neighbour is chosen.
                        this.SelectedTab = this.lastselectedwhenhidden;
                        iscurrentstored = true;
                    }

                    this.lastselectedwhenhidden = savedselected;
                    if (!iscurrentstored)
                    {
                        var oldindex = this.panels.IndexOf(savedselected);
                        // The neighbour before is preferred. Index 0 falls back to the next tab,
                        // and with a single panel nothing is reselected.
                        if (oldindex > 0)
                        {
                            this.SelectedPanel = this.panels[oldindex - 1];
                        }
                        else if (oldindex < (this.panels.Count - 1))
                        {
                            this.SelectedPanel = this.panels[oldindex + 1];
                        }
                    }
                }
                else if (this.lastselectedwhenhidden != null)
                {
                    if (this.lastselectedwhenhidden.TabVisible)
                    {
                        // The stored tab is forgotten once it is visible and was not reselected
                        // above.
                        this.lastselectedwhenhidden = null;
                    }
                }
            }

            this.panelTabs.UpdateTabs();

            // The host shows only if at least one panel command is visible, and each panel's
            // Enabled follows its command.
            this.tabsvisible = false;
            foreach (BaseSidePanel p in this.panels)
            {
                if (p.Command.Visible)
                {
                    this.tabsvisible = true;
                }

                p.Enabled = p.Command.Enabled;
            }

            this.Visible = this.tabsvisible;
        }

        public bool TabsVisible
        {
            get { return this.tabsvisible; }
        }

        public bool Displayed
        {
            get { return this.displayed; }

            set
            {
                if (this.displayed != value)
                {
                    this.displayed = value;
                    this.UpdateDisplayUI();
                    this.NotifyDisplayChanged(this.displayed);
                }
            }
        }

        public int LastWidth
        {
            get { return this.lastwidth; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.UseWaitCursor = false;
            // Recorded only while open, and before Displayed is updated below. A resize from
            // collapsed to open therefore records nothing until the next resize.
            if (!this.notifyingdisplaychange && this.Displayed && this.Width > ClosedWidth)
            {
                this.lastwidth = this.Width;
            }

            // Keeps a 4-pixel gap under panelMain. For example, with main bottom 280 and bottom
            // panel spanning 270 to 350, the height becomes 350 - 280 - 4 = 66.
            if (this.panelBottom.Top < (this.panelMain.Bottom + 4))
            {
                this.panelBottom.Height = this.panelBottom.Bottom - this.panelMain.Bottom - 4;
            }

            // The Displayed setter acts only on a change, so ordinary resizes do not raise
            // SidePanelDisplayChanged.
            if (this.Width > ClosedWidth)
            {
                this.Displayed = true;
            }
            else
            {
                this.Displayed = false;
            }
        }

        private void UpdateDisplayUI()
        {
            if (this.Displayed)
            {
                this.panelTabs.Dock = DockStyle.Top;
                this.panelTabs.SendToBack();
                this.panelMain.Show();
                this.panelBottom.Show();
            }
            else
            {
                // When collapsed, the tab strip fills the whole narrow host and sits in front of
                // the hidden panels.
                this.panelTabs.Dock = DockStyle.Fill;
                this.panelTabs.BringToFront();
                this.panelMain.Hide();
                this.panelBottom.Hide();
            }
        }

        public event SidePanelDisplayChangeEventHandler SidePanelDisplayChangeRequested;

        public event SidePanelDisplayChangeEventHandler SidePanelDisplayChanged;

        /// <summary>
        /// The selected panel is the hosted panel that was last set. Setting it shows only that
        /// panel, and null hides them all.
        /// </summary>
        private ITabStripTab SelectedPanel
        {
            get
            {
                // Returns the stored panel only while it is still in panels; otherwise null.
                foreach (BaseSidePanel p in this.panels)
                {
                    if (p == this.selectedpanel)
                    {
                        return p;
                    }
                }

                return null;
            }

            set
            {
                this.selectedpanel = value;
                foreach (BaseSidePanel p in this.panels)
                {
                    var c = (Control)p;
                    // Only the panel equal to value stays visible, so a value not in panels hides
                    // them all.
                    c.Visible = c == value;
                }

                this.panelTabs.UpdateTabs();
            }
        }

        public void SetSelectedTab(int striptype)
        {
            foreach (BaseSidePanel p in this.panels)
            {
                // Does nothing while collapsed. Otherwise the first panel with a matching
                // TabStripType wins.
                if (p.TabStripType == striptype && this.Displayed)
                {
                    this.SelectedTab = p;
                    return;
                }
            }
        }

        public ITabStripTab SelectedTab
        {
            get { return this.SelectedPanel; }

            set
            {
                this.SelectedPanel = value;
            }
        }

        public List<ITabStripTab> Tabs
        {
            get { return this.Panels; }
        }

        public void NotifyDisplayChangeRequested()
        {
            if (this.SidePanelDisplayChangeRequested != null)
            {
                // Handlers are asked for the opposite of the current state; finally clears the
                // flag even if a handler throws.
                this.notifyingdisplaychange = true;
                try
                {
                    this.SidePanelDisplayChangeRequested(this, new SidePanelDisplayChangeEventArgs(!this.Displayed));
                }
                finally
                {
                    this.notifyingdisplaychange = false;
                }
            }
        }

        private void NotifyDisplayChanged(bool displayed)
        {
            this.OnDisplayChanged(new SidePanelDisplayChangeEventArgs(displayed));
        }

        private void OnDisplayChanged(SidePanelDisplayChangeEventArgs e)
        {
            if (this.SidePanelDisplayChanged != null)
            {
                this.SidePanelDisplayChanged(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                foreach (BaseSidePanel n in this.Panels)
                {
                    n.Dispose();
                }

                if (this.panelBottom.Controls.Count > 0)
                {
                    foreach (Control v in this.panelBottom.Controls)
                    {
                        v.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TabStrip panelTabs;
        private Panel panelMain;
        private Panel panelBottom;
        private Splitter splitter;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTabs = new TabStrip();
            this.panelMain = new Panel();
            this.panelBottom = new Panel();
            this.splitter = new Splitter();
            this.SuspendLayout();

            // panelTabs
            //
            this.panelTabs.Dock = DockStyle.Top;
            this.panelTabs.Host = null;
            this.panelTabs.Location = new Point(0, 0);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.ShowCloseArrow = true;
            this.panelTabs.Size = new Size(208, 21);
            this.panelTabs.TabIndex = 0;

            // panelMain
            //
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(0, 21);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(208, 254);
            this.panelMain.TabIndex = 1;

            // panelBottom
            //
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 278);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(208, 74);
            this.panelBottom.TabIndex = 2;

            // splitter
            //
            this.splitter.Dock = DockStyle.Bottom;
            this.splitter.Location = new Point(0, 275);
            this.splitter.Name = "splitter";
            this.splitter.Size = new Size(208, 3);
            this.splitter.TabIndex = 3;
            this.splitter.TabStop = false;

            // SidePanelHost
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTabs);
            this.Name = "SidePanelHost";
            this.Size = new Size(208, 352);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
