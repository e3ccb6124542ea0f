/*
 * Modal dialog that hosts insert-slide tabs. For each tab, LoadTabs puts the UI in panelContainer,
 * the button set in panelButtons and a TabBox in panelTabs, all hidden and disabled at first.
 * Setting SelectedTab (from a TabBox click, SelectTab or OnShown) activates, shows and enables the
 * new tab's UI and buttons, and then hides the previous tab's. Static fields keep the bounds and
 * screen from the last successful close, so the next instance reopens there unless that screen no
 * longer exists. When the dialog closes, each tab can veto through OnClosing, and Finish records
 * the result in SlideCreateInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Design;
using System.Collections.Generic;
using Button = Zaldaren.Windows.Forms.Metro.MetroButton;
using ElbeLia.Slides;

namespace ElbeLia.Forms.InsertSlide.TabDialog
{
    [ToolboxItem(false)]
    public sealed class InsertSlidesTabDialog : MetroForm
    {
        #region Fields

        private readonly System.ComponentModel.Container components;
        internal Zaldaren.Windows.Forms.BufferedPanel panelContainer;
        private Zaldaren.Windows.Forms.PanelEx panelTabs;
        private Zaldaren.Windows.Forms.PanelEx panelButtons;
        private Zaldaren.Windows.Forms.PanelEx panelCancelButton;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonCancel;
        private TabCollection tablist;
        private IInsertSlideTab initialInsertSlideTab;
        private readonly IInsertSlideTabs insertSlideTabs;
        private const int TabUIPadding = 11;
        private const int TabUIPaddingRightBottomAdjustment = 2;
        /// <summary>
        /// One instance per dialog. Finish fills it in, and callers read it after the dialog has
        /// closed.
        /// </summary>
        private readonly SlideCreateInfo slideCreateInfo = new SlideCreateInfo();

        #endregion

        #region Constructor

        #region private static System.Drawing.Rectangle lastOpenPosition = Rectangle.Empty;

        /// <summary>
        /// Static, so it is shared by every instance in the process. It stays Empty until some
        /// instance closes without being cancelled.
        /// </summary>
        private static System.Drawing.Rectangle lastOpenPosition = Rectangle.Empty;
        #endregion

        #region private static System.Drawing.Rectangle lastOpenScreenBounds = Rectangle.Empty;

        private static System.Drawing.Rectangle lastOpenScreenBounds = Rectangle.Empty;
        #endregion

        #region private InsertSlidesTabDialog

        /// <summary>
        /// Initializes the dialog
        /// </summary>
        private InsertSlidesTabDialog()
        {
            this.AllowDoubleClicks = false;

            SetStyle(ControlStyles.OptimizedDoubleBuffer |
                 ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.ResizeRedraw, true);

            // Let VS.NET Create Controls
            InitializeComponent();

            Icon = ZaldarenApplication.Icon;

            // Paint Events
            panelContainer.Paint += new PaintEventHandler(panelContainer_Paint);
            // Widths are in pixels. For example, a 75-pixel Cancel button gives a panel 15 + 7 +
            // 75 + 2 = 99 wide.
            panelCancelButton.Width = 15 + 7 + buttonCancel.Width + 2;
            panelButtons.Paint += new PaintEventHandler(panelButtons_Paint);
            // Runs after InitializeComponent, so the remembered bounds replace the values that the
            // resources applied.
            SetOpenLocation();
        }

        /// <summary>
        /// Restores the remembered size once more after the base load has run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Cause the window to resize to last size if it is available.

            if (!OpenInCenter)
            {
                this.Size = LastOpenPosition.Size;
            }
        }

        /// <summary>
        /// Draws a 2-pixel tick (x 1 to 3) at the bottom edge of each tab box, in window
        /// coordinates.
        /// </summary>
        protected override void PaintBorders(Graphics graphics, Rectangle bounds)
        {
            base.PaintBorders(graphics, bounds);

            // Draw Border Lines

            using (Pen borderPen = new Pen(MetroTheme.ColorTable.WindowBorderColor))
            {
                // Paint our Tab boxes

                foreach (Control c in this.panelTabs.Controls)
                {
                    // Converts the box's bottom edge to screen coordinates and subtracts the
                    // form's Top. For example, a bottom at screen y 400 with Top 300 gives y = 99.
                    int y = c.PointToScreen(new Point(0, c.Height)).Y - Top - 1;
                    graphics.DrawLine(borderPen, 1, y, 3, y);
                }
            }
        }

        /// <summary>
        /// Centers the dialog on the first open or when the old screen has gone. Otherwise it
        /// places the dialog at exactly the last saved location and size.
        /// </summary>
        private void SetOpenLocation()
        {
            if (OpenInCenter)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                StartPosition = FormStartPosition.Manual;
                Rectangle rect = LastOpenPosition;
                Location = rect.Location;
                Size = rect.Size;
            }
        }

        private static Rectangle LastOpenPosition
        {
            get
            {
                return lastOpenPosition;
            }
            set
            {
                lastOpenPosition = value;
            }
        }

        private static Rectangle LastOpenScreenBounds
        {
            get
            {
                return lastOpenScreenBounds;
            }
            set
            {
                lastOpenScreenBounds = value;
            }
        }


        /// <summary>
        /// True if either remembered rectangle is still Empty, or if no current screen has bounds
        /// equal to the saved screen bounds (for example, after a monitor is removed or its
        /// resolution changes).
        /// </summary>
        private static bool OpenInCenter
        {
            get
            {
                Rectangle lastScreen = LastOpenScreenBounds;
                Rectangle lastPosition = LastOpenPosition;

                return lastScreen == Rectangle.Empty ||
                       lastPosition == Rectangle.Empty ||
                       FindScreen(lastScreen) == null;
            }
        }


        /// <summary>
        /// Matches only on exact equality of bounds and returns null when no screen matches.
        /// </summary>
        private static Screen FindScreen(Rectangle bounds)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.Bounds.Equals(bounds))
                {
                    return screen;
                }
            }

            return null;
        }

        private void panelContainer_Paint(object sender, PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(MetroTheme.ColorTable.WindowColor))
                e.Graphics.FillRectangle(brush, panelContainer.ClientRectangle);
        }

        private void panelButtons_Paint(object sender, PaintEventArgs e)
        {
            MetroRenderer.DrawMetroBottomPanel(e.Graphics, panelButtons.ClientRectangle, false);
        }

        public Delegate AfterCloseAction { get; set; }

        public object[] AfterCloseArgs { get; set; }

        /// <summary>
        /// The base call runs first and raises FormClosing for handlers. Then the tabs are polled
        /// in collection order.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool cancel = false;

            foreach (IInsertSlideTab tab in this.insertSlideTabs.Tabs)
            {
                cancel = !tab.OnClosing();

                if (cancel)
                    break;
            }

            // Keeps a cancel that the base or a handler set, even when every tab agreed to close.
            e.Cancel = e.Cancel || cancel;

            if (!e.Cancel)
            {
                // Saves the position only for a close that really happens, so a vetoed close
                // leaves the old bounds in place.
                LastOpenPosition = new Rectangle(Location, Size);
                LastOpenScreenBounds = Screen.FromControl(this).Bounds;
            }
        }


        #endregion

        #region public InsertSlidesTabDialog( IInsertSlideTabs insertSlideTabs, IInsertSlideTab initialInsertSlideTab )
        /// <summary>
        /// The private constructor runs first and builds the controls. The tab collection has to be
        /// assigned before LoadTabs, which reads it.
        /// </summary>
        public InsertSlidesTabDialog(IInsertSlideTabs insertSlideTabs, IInsertSlideTab initialInsertSlideTab)
            : this()
        {
            InitializeDialog();

            this.insertSlideTabs = insertSlideTabs;
            LoadTabs();
            this.initialInsertSlideTab = initialInsertSlideTab;
            // Hides the tab strip at once. HideTabs widens the content and button panels by 154
            // pixels to fill the space.
            TabsVisible = false;
        }


        /// <summary>
        /// Selects the initial tab only once the form is visible, so Activating and Activated run
        /// on a shown dialog.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.initialInsertSlideTab != null)
                this.SelectTab(this.initialInsertSlideTab);

            // Runs after OnLoad, so this fixed 890 by 690 size replaces any size restored from the
            // last open position.
            this.Size = new Size(890, 690);
        }

        #endregion

        #endregion

        #region Properties

        #region public SlideCreateInfo SlideCreateInfo
        public SlideCreateInfo SlideCreateInfo
        {
            get
            {
                return this.slideCreateInfo;
            }
        }
        #endregion

        private void InitializeDialog()
        {
            Icon = ZaldarenApplication.Icon;
        }

        #region Button Set

        #region private ButtonSetBase Buttons
        /// <summary>
        /// Controls[0] is the front-most child in WinForms z-order. SelectedTab brings the active
        /// tab's button set to the front, so this returns that set. It returns null when the panel
        /// is empty or the front child is not a ButtonSetBase.
        /// </summary>
        private ButtonSetBase Buttons
        {
            get
            {
                if (this.panelButtons != null && this.panelButtons.Controls.Count > 0)
                    return this.panelButtons.Controls[0] as ButtonSetBase;
                else
                    return null;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// The getter reads the panel's Visible flag, but the setter always moves the panels. The
        /// 154-pixel shifts are relative, so each call expects the strip to be in the opposite
        /// state.
        /// </summary>
        public bool TabsVisible
        {
            get
            {
                return this.panelTabs.Visible;
            }
            set
            {
                if (value)
                    ShowTabs();
                else
                    HideTabs();
            }
        }

        /// <summary>
        /// Moves the content and button panels left to x 10 and widens each by 154 pixels, the
        /// width the tab strip took. Layout is suspended so they reflow once.
        /// </summary>
        private void HideTabs()
        {
            this.SuspendLayout();
            this.panelTabs.Hide();
            this.panelContainer.Left = 10;
            this.panelContainer.Width += 154;
            this.panelButtons.Left = 10;
            this.panelButtons.Width += 154;
            this.ResumeLayout();
        }

        /// <summary>
        /// Does the reverse of HideTabs: it moves both panels to x 164 and narrows each by 154
        /// before showing the strip.
        /// </summary>
        private void ShowTabs()
        {
            this.SuspendLayout();
            this.panelContainer.Left = 154 + 10;
            this.panelContainer.Width -= 154;
            this.panelButtons.Left = 154 + 10;
            this.panelButtons.Width -= 154;
            this.panelTabs.Show();
            this.ResumeLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes every hosted tab UI, then each tab that implements IDisposable, and then
            // empties both the tab collection and the container. This runs whatever the value of
            // disposing.
            foreach (Control uiControl in this.panelContainer.Controls)
                uiControl.Dispose();

            foreach (IInsertSlideTab tab in this.insertSlideTabs.Tabs)
            {
                IDisposable disposableTab = tab as IDisposable;

                if (disposableTab != null)
                    disposableTab.Dispose();
            }
            this.insertSlideTabs.Tabs.Clear();
            this.panelContainer.Controls.Clear();

            if (disposing && this.components != null)
                this.components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertSlidesTabDialog));
            this.panelButtons = new Zaldaren.Windows.Forms.PanelEx();
            this.panelCancelButton = new Zaldaren.Windows.Forms.PanelEx();
            this.buttonCancel = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.panelTabs = new Zaldaren.Windows.Forms.PanelEx();
            this.panelContainer = new Zaldaren.Windows.Forms.BufferedPanel();
            this.panelButtons.SuspendLayout();
            this.panelCancelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Controls.Add(this.panelCancelButton);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.TabStop = true;
            // 
            // panelCancelButton
            // 
            this.panelCancelButton.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelCancelButton, "panelCancelButton");
            this.panelCancelButton.Name = "panelCancelButton";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelTabs
            // 
            this.panelTabs.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelTabs, "panelTabs");
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.TabStop = true;
            this.panelTabs.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTabs_Paint);
            // 
            // panelContainer
            // 
            this.panelContainer.AllowHitTest = true;
            this.panelContainer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // InsertSlidesTabDialog
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.panelTabs);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "InsertSlidesTabDialog";
            this.panelButtons.ResumeLayout(false);
            this.panelCancelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Close goes through OnFormClosing, so any tab can still keep the dialog open.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region bool IsValid
        /// <summary>
        /// Gets or sets whether or not we are in a "valid" state
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid
        {
            // Passes through to the front-most button set. The getter reports false when there is
            // none, and the setter does nothing in that case.
            get
            {
                return Buttons != null ? Buttons.IsValid : false;
            }
            set
            {
                if (Buttons != null)
                    Buttons.IsValid = value;
            }
        }
        #endregion

        #region public void SetCancelButtonText( string text )
        public void SetCancelButtonText(string text)
        {
            this.buttonCancel.Text = text;
        }
        #endregion

        #region public void EnableCancel( )
        public void EnableCancel()
        {
            this.buttonCancel.Enabled = true;
        }
        #endregion

        #region public void DisableCancel( )
        public void DisableCancel()
        {
            this.buttonCancel.Enabled = false;
        }
        #endregion

        #region private void LoadTabs
        /// <summary>
        /// Keeps the tab collection in tablist, then adds each tab's UI and buttons hidden and
        /// disabled, so that only SelectedTab makes one visible.
        /// </summary>
        private void LoadTabs()
        {
            this.tablist = this.insertSlideTabs.Tabs;

            foreach (IInsertSlideTab tab in this.tablist)
            {
                this.panelContainer.Controls.Add(tab.UI);
                tab.UI.Enabled = false;
                tab.UI.Hide();

                this.panelButtons.Controls.Add(tab.Buttons);
                tab.Buttons.Dock = DockStyle.Fill;
                tab.Buttons.Enabled = false;
                tab.Buttons.LayoutControls();
                tab.Buttons.Hide();

                // How much taller should we make form
                int height = tab.UI.Height;
                // Grows the form so the tallest tab UI fits. For example, a 500-pixel UI in a
                // 420-pixel container adds 80 to the form height.
                if (height > this.panelContainer.Height)
                {
                    int fudge = height - this.panelContainer.Height;
                    this.Height += fudge;
                }

                // Every box starts at TabHeight, and only the first box added gets one extra
                // pixel.
                TabBox box = new TabBox(tab, this);

                // Fudge on pix
                if (this.panelTabs.Controls.Count == 0)
                    box.Height += 1;

                this.panelTabs.Controls.Add(box);
            }

            // Bring to front
            foreach (Control c in panelTabs.Controls)
                c.BringToFront();

            // Gives focus to whichever button set is currently front-most, if any.
            if (this.Buttons != null)
                this.Buttons.SetFocus();
        }
        #endregion

        #region public int TabHeight
        int tabheight = 61;
        /// <summary>
        /// Default 61. A change resizes every box to the new value and then adds one pixel to the
        /// last control in the strip. For example, setting 70 gives 70 for each box and 71 for that
        /// last one.
        /// </summary>
        [DefaultValue(61)]
        public int TabHeight
        {
            get
            {
                return this.tabheight;
            }
            set
            {
                if (this.tabheight != value)
                {
                    this.tabheight = value;

                    // resize the tabs
                    if (this.panelTabs.Controls.Count > 0)
                    {
                        foreach (Control c in this.panelTabs.Controls)
                            c.Height = this.tabheight;

                        this.panelTabs.Controls[this.panelTabs.Controls.Count - 1].Height += 1;
                    }
                }
            }
        }
        #endregion

        #region public void SelectTab( IInsertSlideTab insertSlideTab )
        /// <summary>
        /// Finds the box by reference to its tab and selects it. Nothing changes when no box holds
        /// that tab.
        /// </summary>
        public void SelectTab(IInsertSlideTab insertSlideTab)
        {
            foreach (TabBox tab in this.panelTabs.Controls)
            {
                if (tab.InsertSlideTab == insertSlideTab)
                {
                    this.SelectedTab = tab;
                    break;
                }
            }
        }
        #endregion

        #region protected override void OnHandleCreated( EventArgs e)

        /// <summary>
        /// Initializes the form after the handle is created. 
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Call the base form's OnHandleCreated.
            base.OnHandleCreated(e);

            // Add the property to the current form and pass the current handle to be used to identify that it is
            // the main form of the application.
            user32.SetProp(this.Handle, "Storyline.FindProject", this.Handle);

            // Allow the message that finds the form's handle to be received for a form that is not elevated.
            user32.ChangeWindowMessageFilter(this.Handle, 74u, MessageFilterFlags.Allow);
        }
        #endregion

        #region protected override void OnPaint( PaintEventArgs e)
        /// <summary>
        /// Draws a vertical border line along the right edge of the tab strip.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            using (Pen borderPen = new Pen(MetroTheme.ColorTable.WindowBorderColor))
            {
                g.DrawLine(borderPen, this.panelTabs.Right - 1, this.panelTabs.Top, this.panelTabs.Right - 1, this.panelTabs.Bottom);
            }
        }
        #endregion

        #region private void panelTabs_Paint( object sender, PaintEventArgs e)
        private void panelTabs_Paint(object sender, PaintEventArgs e)
        {
        }
        #endregion

        #region public bool TabsEnabled
        public bool TabsEnabled
        {
            get
            {
                return this.panelTabs.Enabled;
            }
            set
            {
                this.panelTabs.Enabled = value;
            }
        }
        #endregion

        #region public bool AllowDoubleClicks

        /// <summary>
        /// <b>True</b> to cause our dialog to close even if our tabs are simply double clicked.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowDoubleClicks { get; set; }

        #endregion

        #region internal TabBox SelectedTab
        TabBox selectedtab;

        /// <summary>
        /// Setting the same box again does nothing. Otherwise the new tab is shown before the old
        /// one is hidden, and both boxes are invalidated so they repaint their selected state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal TabBox SelectedTab
        {
            get
            {
                return selectedtab;
            }
            set
            {
                // Detect State Change...
                if (this.selectedtab != value)
                {
                    TabBox oldSelectedTab = selectedtab;
                    this.selectedtab = value;

                    if (selectedtab != null)
                    {
                        // Activating runs before the UI is shown. Activated runs after both the UI
                        // and its buttons are visible and in front.
                        selectedtab.Invalidate();

                        // Activate it...
                        selectedtab.InsertSlideTab.Activating();

                        UserControl ui = selectedtab.InsertSlideTab.UI;
                        ui.Enabled = true;
                        ui.Dock = DockStyle.Fill;
                        // Keeps any padding the UI set itself and fills in the defaults only for
                        // sides that are zero.
                        ui.Padding = GetPaddingForTabUI(ui);
                        ui.Show();
                        ui.BringToFront();

                        Control buttons = selectedtab.InsertSlideTab.Buttons;
                        buttons.Enabled = true;
                        buttons.Dock = DockStyle.Fill;
                        buttons.Show();
                        buttons.BringToFront();

                        selectedtab.InsertSlideTab.Activated();

                        // Reads validity from the tab UI as a BaseTab. The buttons were just
                        // brought to the front, so the IsValid setter reaches the new tab's button
                        // set.
                        this.IsValid = ((BaseTab)ui).IsValid;
                    }

                    // The old tab is disabled as well as hidden, so its controls stop taking
                    // input.
                    if (oldSelectedTab != null)
                    {
                        oldSelectedTab.Invalidate();

                        oldSelectedTab.InsertSlideTab.UI.Enabled = false;
                        oldSelectedTab.InsertSlideTab.UI.Hide();

                        oldSelectedTab.InsertSlideTab.Buttons.Enabled = false;
                        oldSelectedTab.InsertSlideTab.Buttons.Hide();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sides with a positive padding keep it, and the others get 11 on the left and bottom and
        /// 9 on the top and right. For example, a UI padding of (0, 5, 0, 0) becomes (11, 5, 9,
        /// 11).
        /// </summary>
        private Padding GetPaddingForTabUI(Control tabUI)
        {
            const int defaultLeftPadding = InsertSlidesTabDialog.TabUIPadding;
            const int defaultTopPadding = InsertSlidesTabDialog.TabUIPadding - 2;
            const int defaultRightPadding = InsertSlidesTabDialog.TabUIPadding - 2;
            const int defaultBottomPadding = InsertSlidesTabDialog.TabUIPadding;

            int left = tabUI.Padding.Left > 0 ? tabUI.Padding.Left : defaultLeftPadding;
            int top = tabUI.Padding.Top > 0 ? tabUI.Padding.Top : defaultTopPadding;
            int right = tabUI.Padding.Right > 0 ? tabUI.Padding.Right : defaultRightPadding;
            int bottom = tabUI.Padding.Bottom > 0 ? tabUI.Padding.Bottom : defaultBottomPadding;

            return new Padding(left, top, right, bottom);
        }

        #region public void Finish( DialogResult dialogResult )
        /// <summary>
        /// Stores the result and the created slides, story flag and scene in SlideCreateInfo before
        /// closing, so the data is set even if the caller reads it straight after. The close still
        /// runs the tabs' OnClosing, which can cancel it.
        /// </summary>
        public void Finish(DialogResult dialogResult, bool isNewStory, List<ISlide> slides, IScene createdScene)
        {
            this.DialogResult = dialogResult;
            this.SlideCreateInfo.IsNewStory = isNewStory;
            this.SlideCreateInfo.CreatedSlides = slides;
            this.SlideCreateInfo.CreatedScene = createdScene;

            this.Close();
        }
        #endregion

        /// <summary>
        /// Uses the selected tab's content id when it has a value, and otherwise falls back to the
        /// form's own id.
        /// </summary>
        protected override InProductContentId? InProductContentId
        {
            get
            {
                if (this.SelectedTab != null)
                {
                    if (this.SelectedTab.InsertSlideTab != null)
                    {
                        if (this.SelectedTab.InsertSlideTab.InProductContentId.HasValue)
                            return this.SelectedTab.InsertSlideTab.InProductContentId;
                    }
                }

                return base.InProductContentId;
            }
        }
        #endregion
    }
}
