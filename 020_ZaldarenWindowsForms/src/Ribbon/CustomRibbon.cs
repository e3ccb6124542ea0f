/*
 * Extends the base ribbon control with a drawn window caption, a custom File tab button and the
 * form's minimize, maximize, restore and close buttons, so the ribbon acts as its form's title
 * bar. Painting runs from OnPaint through the caption, File tab, secondary contextual tab and
 * separator painters, while OnPaintNonClient draws a second copy of the File tab in the non-client
 * pass. Mouse input moves FileTabState between Normal, Hot and Pressed and opens the application
 * menu through ShowFileMenu; non-client messages are hit-tested by InNcArea and routed to the
 * caption buttons, which post system commands to the form. Widgets are read by fixed positions in
 * RootWidget.Items, so the application menu, title bar and tab row indices must stay in place.
 * BeginUpdate and EndUpdate nest through a counter that SetBoundsCore also uses to size the chunk
 * area, and GetState and SetState round-trip tab visibility and the quick access toolbar as XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Resources.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using PopupWindow = Zaldaren.Ribbon.Controls.PopupWindow;
using CaptionButton = Zaldaren.Windows.Forms.VisualStyles.CaptionButton;
using CaptionButtonState = Zaldaren.Windows.Forms.VisualStyles.CaptionButtonState;

namespace Zaldaren.Windows.Forms.Ribbon
{
    /// <summary>
    /// The Nc-prefixed methods, ParentNcHitTest, Contains, IsActive and Maximized are the public
    /// entry points for non-client input and form state; nothing in this class sets IsActive or
    /// Maximized itself.
    /// </summary>
    public class CustomRibbon : Zaldaren.Ribbon.Controls.Ribbon, ICaptionButtonContainer, INonClientControl, Zaldaren.Drawing.IScalesChildControls
    {
        public event EventHandler BeforePopup;

        /// <summary>
        /// Sets PopUpOpen before raising BeforePopup, so handlers already see the flag as true;
        /// OnAfterPopup mirrors this by clearing the flag before raising AfterPopup.
        /// </summary>
        internal void OnBeforePopup(WidgetBase widget)
        {
            PopUpOpen = true;

            if (BeforePopup != null)
                BeforePopup(this, EventArgs.Empty);
        }

        public event EventHandler AfterPopup;

        internal void OnAfterPopup(WidgetBase widget)
        {
            PopUpOpen = false;

            if (AfterPopup != null)
                AfterPopup(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns without doing anything when there is no form or the form owns no PopupWindow, so
        /// user32.PressEsc is only called while at least one popup window is owned.
        /// </summary>
        public void CloseAllPopups()
        {
            var parentForm = FindForm();
            if (parentForm == null)
                return;

            if (!parentForm.OwnedForms.OfType<PopupWindow>().Any())
                return;

            Zaldaren.Runtime.InteropServices.user32.PressEsc();
        }

        /// <summary>
        /// Collects every PopupWindow owned by the form and hides, from the last owned to the
        /// first, only those whose root widget is a menuing Popup; windows hosting any other root
        /// widget stay open.
        /// </summary>
        public void HideAllPopups()
        {
            var popUpwindows = new List<PopupWindow>();

            var parentForm = FindForm();
            if (parentForm != null)
                popUpwindows.AddRange(parentForm.OwnedForms.OfType<PopupWindow>());

            var popupclosed = false;
            for (var index = (popUpwindows.Count - 1); index >= 0; index--)
            {
                var popupWindow = popUpwindows[index];

                if (popupWindow.HostControl?.RootWidget is Zaldaren.Ribbon.Items.Menuing.Popup popup)
                {
                    popup.HidePopup();
                    popupclosed = true;
                }
            }

            // WM_CANCELMODE is posted only when at least one popup was hidden; with a zero window
            // handle, PostMessage places the message in the calling thread's queue rather than at
            // a specific window.
            if (popupclosed)
                user32.PostMessage(IntPtr.Zero, Messages.WM_CANCELMODE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Holds the four caption buttons in the order the constructor adds them; painting, hit
        /// testing and hover tracking all iterate this list, and ParentNcHitTest takes the first
        /// visible match.
        /// </summary>
        private readonly List<CaptionButton> captionbuttons = new List<CaptionButton>();
        private bool popUpOpen;
        /// <summary>
        /// The stored File tab state; the FileTabState getter may report Pressed or Disabled
        /// instead of this value.
        /// </summary>
        private PushButtonState fileTabState = PushButtonState.Normal;
        private string formCaption = string.Empty;
        private readonly CaptionButton closebutton;
        private readonly CaptionButton maxbutton;
        private readonly CaptionButton minbutton;
        private readonly CaptionButton restorebutton;
        /// <summary>
        /// Pixel layout of the File tab: margins, padding, icon width and line spacing, corner
        /// radius and button height. FileTabBounds and GetFileTabButtonBounds combine these values.
        /// </summary>
        private const int FileTabLeftMargin = 4;
        private const int FileTabHorizontalPadding = 11;
        private const int FileTabIconWidth = 10;
        private const int FileTabIconGap = 5;
        private const int FileTabIconLineSpacing = 3;
        private const float FileTabCornerRadius = 3f;
        private const int FileTabTrailingSpacing = 7;
        private const int FileTabButtonHeight = 18;
        /// <summary>
        /// Cache for FileTabTextWidth: the width is measured again only when the File tab text
        /// differs from the text measured last.
        /// </summary>
        private string measuredFileTabText;
        private int measuredFileTabTextWidth;

        public bool ApplicationMenuEnabled { get; set; } = true;

        /// <summary>
        /// True while ShowFileMenu waits for ApplicationMenu.ShowStandalone to return; it stops
        /// OnApplicationMenuVisibilityChanged from invalidating the File tab during that call.
        /// </summary>
        private bool showingFileMenu;

        public bool PopUpOpen
        {
            get { return popUpOpen; }
            internal set { popUpOpen = value; }
        }

        /// <summary>
        /// The base ribbon paints first, then the caption, File tab, secondary contextual tabs and
        /// tab separator are drawn on top in that order.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintCaption(e.Graphics);
            PaintFileTab(e.Graphics, FileTabBounds);
            PaintSecondaryContextTabs(e.Graphics);
            PaintTabButtonSeparator(e.Graphics);
        }

        /// <summary>
        /// Hit test for non client area
        /// </summary>
        /// <param name="point">Point to test in client coordinates</param>
        /// <returns></returns>
        public bool Contains(Point point)
        {
            // Uses the same test as non-client hit testing, so this returns true where NcHitTest
            // would report HTTRANSPARENT.
            return InNcArea(point);
        }

        /// <summary>
        /// Width is padding + icon + gap + text + padding, plus the trailing spacing, at a fixed X
        /// of -3, Y of 30 and height of 22. For a 24 px text width this is 11 + 10 + 5 + 24 + 11 =
        /// 61, giving the rectangle (-3, 30, 68, 22).
        /// </summary>
        private Rectangle FileTabBounds
        {
            get
            {
                var width = FileTabHorizontalPadding + FileTabIconWidth + FileTabIconGap + FileTabTextWidth + FileTabHorizontalPadding;

                return new Rectangle(-3, 30, FileTabTrailingSpacing + width, 22);
            }
        }

        /// <summary>
        /// The first call always measures because the cache starts out null. Each measurement
        /// creates and disposes its own font, and NoPadding makes the width cover only the text.
        /// </summary>
        private int FileTabTextWidth
        {
            get
            {
                var text = FileTabText;
                if (text != measuredFileTabText)
                {
                    using (var font = CreateFileTabFont())
                    {
                        measuredFileTabTextWidth = TextRenderer.MeasureText(
                            text,
                            font,
                            Size.Empty,
                            TextFormatFlags.NoPadding | TextFormatFlags.SingleLine).Width;
                    }

                    measuredFileTabText = text;
                }

                return measuredFileTabTextWidth;
            }
        }

        /// <summary>
        /// Measures the upper-cased File text with default padding, keeps at least 48 px and adds
        /// 3; a 30 px measurement gives 51 and a 60 px one gives 63. LayoutFileTab stores the
        /// result as officeDiameter, which TabStripIndent returns when the File tab is hidden but
        /// the application menu is shown.
        /// </summary>
        private int QuickAccessToolBarIndent
        {
            get
            {
                using (var font = CreateFileTabFont())
                {
                    var text = FileTabText.ToUpper(CultureInfo.CurrentUICulture);
                    var minWidth = 48;

                    var sizeText = TextRenderer.MeasureText(text, font);
                    var maxWidth = Math.Max(minWidth, sizeText.Width);

                    return maxWidth + 3;
                }
            }
        }

        /// <summary>
        /// The File tab label comes from the resources, so its width depends on the UI language and
        /// is cached by FileTabTextWidth.
        /// </summary>
        private string FileTabText => Zaldaren.Resources.Properties.Resources.File;

        /// <summary>
        /// Returns a new font on each call; every caller here wraps it in a using block, so it is
        /// disposed after measuring or drawing.
        /// </summary>
        private Font CreateFileTabFont()
        {
            return new Zaldaren.Drawing.DeviceIndependentFont(
                MetroTheme.SemiBoldFontname,
                MetroTheme.RibbonFileTabFontSize,
                FontStyle.Regular,
                GraphicsUnit.Pixel,
                1,
                null,
                true);
        }

        /// <summary>
        /// Shrinks the tab bounds to the drawn button: X moves by 3 + 4 = 7, width loses 3 + 4 + 1
        /// = 8, and height is fixed at 18, so (-3, 30, 68, 22) becomes (4, 30, 60, 18). Painting,
        /// SetFileTabState and the menu anchor in ShowFileMenu all use this method, so the hit
        /// area, drawing and menu position agree.
        /// </summary>
        private static Rectangle GetFileTabButtonBounds(Rectangle fileTabBounds)
        {
            var leftInset = 3;

            return new Rectangle(
                fileTabBounds.X + leftInset + FileTabLeftMargin,
                fileTabBounds.Y,
                fileTabBounds.Width - leftInset - FileTabLeftMargin - 1,
                FileTabButtonHeight);
        }

        /// <summary>
        /// Nothing is drawn unless ShowFileTab holds. Normal keeps the default tool button colors;
        /// Hot and Pressed change only the fill and border, and only Disabled also dims the text.
        /// </summary>
        private void PaintFileTab(Graphics graphics, Rectangle bounds)
        {
            if (!ShowFileTab)
                return;

            var fillColor = MetroTheme.ColorTable.ToolButtonNormalColor;
            var borderColor = MetroTheme.ColorTable.ToolButtonBorderColor;
            var textColor = MetroTheme.ColorTable.ToolButtonTextColor;
            switch (FileTabState)
            {
                case System.Windows.Forms.VisualStyles.PushButtonState.Disabled:
                    fillColor = MetroTheme.ColorTable.ToolButtonDisabledColor;
                    borderColor = MetroTheme.ColorTable.ToolButtonBorderDisabledColor;
                    textColor = MetroTheme.ColorTable.ButtonTextDisabledColor;
                    break;
                case System.Windows.Forms.VisualStyles.PushButtonState.Pressed:
                    fillColor = MetroTheme.ColorTable.ToolButtonDownColor;
                    borderColor = MetroTheme.ColorTable.ToolButtonBorderDownColor;
                    break;
                case System.Windows.Forms.VisualStyles.PushButtonState.Hot:
                    fillColor = MetroTheme.ColorTable.ToolButtonHoverColor;
                    borderColor = MetroTheme.ColorTable.ToolButtonBorderHoverColor;
                    break;
            }

            var buttonBounds = GetFileTabButtonBounds(bounds);
            // Antialiasing is switched on only for the rounded rectangle, and the previous mode is
            // restored afterwards, so the icon lines, the text and any later painting on this
            // Graphics use the caller's mode.
            var oldSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = Zaldaren.Drawing.RectangleFExtensions.CreateRoundedRectanglePath(buttonBounds, FileTabCornerRadius))
            using (var fillBrush = new SolidBrush(fillColor))
            using (var borderPen = new Pen(borderColor))
            {
                graphics.FillPath(fillBrush, path);
                graphics.DrawPath(borderPen, path);
            }
            graphics.SmoothingMode = oldSmoothingMode;

            PaintFileTabIcon(graphics, buttonBounds, textColor);

            // The text starts after the left padding, icon and gap, 11 + 10 + 5 = 26 px in from
            // the button's left edge, and runs to its right edge; the bottom is pulled in by one
            // pixel before vertical centering.
            var rect = Rectangle.FromLTRB(
                buttonBounds.Left + FileTabHorizontalPadding + FileTabIconWidth + FileTabIconGap,
                buttonBounds.Top,
                buttonBounds.Right,
                buttonBounds.Bottom - 1);
            using (var font = CreateFileTabFont())
            {
                gdi32.DrawText(
                    graphics,
                    FileTabText,
                    font,
                    rect,
                    textColor,
                    TextFormatFlags.SingleLine |
                    TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Draws three one-pixel lines, 10 px wide, starting after the left padding and spaced 3 px
        /// around the vertical center. A button at Y 30 with height 18 has a center of 39, so the
        /// lines sit at 36, 39 and 42.
        /// </summary>
        private static void PaintFileTabIcon(Graphics graphics, Rectangle buttonBounds, Color color)
        {
            var left = buttonBounds.Left + FileTabHorizontalPadding;
            var centerY = buttonBounds.Top + (buttonBounds.Height / 2);
            var ySpacing = FileTabIconLineSpacing;

            using (var brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, left, centerY - ySpacing, FileTabIconWidth, 1);
                graphics.FillRectangle(brush, left, centerY, FileTabIconWidth, 1);
                graphics.FillRectangle(brush, left, centerY + ySpacing, FileTabIconWidth, 1);
            }
        }

        /// <summary>
        /// Fills a 34 px band across the full width with the ribbon background, then draws the File
        /// tab 3 px right and 3 px down from the bounds OnPaint uses.
        /// </summary>
        public void OnPaintNonClient(Graphics graphics, Rectangle bounds)
        {
            using (SolidBrush backColorBrush = new SolidBrush(MetroTheme.ColorTable.RibbonBackground))
            {
                graphics.FillRectangle(backColorBrush, 0, 0, bounds.Width, 34);
            }

            if (ShowFileTab)
            {
                var fileTabBounds = FileTabBounds;   
                fileTabBounds.Offset(3, 3);
                PaintFileTab(graphics, fileTabBounds);
            }
        }

        /// <summary>
        /// An open application menu popup always reads as Pressed, and a disabled application menu
        /// as Disabled, whatever the stored state. The setter compares against the stored field, so
        /// assigning the stored value does not repaint even when the getter reports something else.
        /// </summary>
        public PushButtonState FileTabState
        {
            get
            {
                if (ApplicationMenu != null && ApplicationMenu.PopupVisible)
                    return PushButtonState.Pressed;

                if (!ApplicationMenuEnabled)
                    return PushButtonState.Disabled;

                return fileTabState;
            }
            set
            {
                if (fileTabState == value)
                    return;
                
                fileTabState = value;
                InvalidateFileTab();
            }
        }

        /// <summary>
        /// Invalidates the File tab in the control, then asks the form to redraw at once, including
        /// its frame, so the copy drawn by OnPaintNonClient is refreshed as well; RDW_NOERASE skips
        /// erasing the background first.
        /// </summary>
        private void InvalidateFileTab()
        {
            if (!ShowFileTab)
                return;

            Invalidate(FileTabBounds);
            var hostForm = FindForm();
            if (hostForm != null)
            {
                user32.RedrawWindow(
                    hostForm.Handle,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    RedrawWindowFlag.RDW_INVALIDATE | RedrawWindowFlag.RDW_NOERASE | RedrawWindowFlag.RDW_UPDATENOW | RedrawWindowFlag.RDW_FRAME);
            }
        }

        /// <summary>
        /// Marks the tab Pressed, then shows the application menu 2 px below the button and takes
        /// what ShowStandalone returns. The finally block clears showingFileMenu even when showing
        /// the menu throws.
        /// </summary>
        private void ShowFileMenu(RibbonMainMenuItem subMenu)
        {
            FileTabState = PushButtonState.Pressed;
            showingFileMenu = true;
            WidgetBase selectedMenu;
            try
            {
                var fileTabButtonBounds = GetFileTabButtonBounds(FileTabBounds);
                selectedMenu = ApplicationMenu.ShowStandalone(
                    this,
                    new Point(
                        fileTabButtonBounds.Left,
                        fileTabButtonBounds.Bottom + 2),
                    false,
                    subMenu);
            }
            finally
            {
                showingFileMenu = false;
            }

            // If the control was disposed while the menu was shown, nothing further touches it.
            if (IsDisposed || Disposing)
                return;

            // When no widget came back and the left button is still held over the File tab, the
            // state stays Pressed; OnMouseDown and OpenFileMenu both refuse to open the menu in
            // that state. Otherwise it returns to Normal. The field is set directly and then
            // invalidated, because the setter would skip the repaint when the value is unchanged.
            var releasedOnFileTab = selectedMenu == null &&
                MouseButtons == MouseButtons.Left &&
                GetFileTabButtonBounds(FileTabBounds).Contains(PointToClient(Cursor.Position));
            fileTabState = releasedOnFileTab ? PushButtonState.Pressed : PushButtonState.Normal;
            InvalidateFileTab();
        }

        /// <summary>
        /// While ShowFileMenu is running it repaints the tab itself, so a visibility change
        /// invalidates the File tab only outside that call.
        /// </summary>
        protected internal override void OnApplicationMenuVisibilityChanged()
        {
            base.OnApplicationMenuVisibilityChanged();
            if (!showingFileMenu)
                InvalidateFileTab();
        }

        /// <summary>
        /// Maps a mouse event to a state: inside the button with the left button is Pressed, inside
        /// with any other button is Hot, and outside is Normal. Each assignment goes through the
        /// FileTabState setter, which repaints only when the stored value changes.
        /// </summary>
        private void SetFileTabState(MouseEventArgs e)
        {
            var bounds = GetFileTabButtonBounds(FileTabBounds);
            
            if (bounds.Contains(e.Location))
            {
                FileTabState = e.Button == MouseButtons.Left ? PushButtonState.Pressed : PushButtonState.Hot;
            }
            else
            {
                FileTabState = PushButtonState.Normal;
            }
        }

        /// <summary>
        /// Hover tracking on every move; moving with the left button held over the button also
        /// reports Pressed.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            SetFileTabState(mevent);
        }

        /// <summary>
        /// The menu opens only when the press lands on the button with the left mouse button, the
        /// only case in which SetFileTabState yields Pressed. Checking for Disabled or Pressed
        /// first keeps presses on a disabled tab from changing the stored state and stops a second
        /// open while the tab is pressed.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (ShowFileTab && (FileTabState != PushButtonState.Disabled && FileTabState != PushButtonState.Pressed))
            {
                SetFileTabState(e);

                if (FileTabState == PushButtonState.Pressed)
                    ShowFileMenu(null);
            }
        }

        /// <summary>
        /// Opens the menu from code under the same conditions as a click, optionally at subMenu;
        /// when the File tab is hidden, disabled or pressed, the call does nothing.
        /// </summary>
        public void OpenFileMenu(RibbonMainMenuItem subMenu = null)
        {
            if (ShowFileTab && (FileTabState != PushButtonState.Disabled && FileTabState != PushButtonState.Pressed))
                ShowFileMenu(subMenu);
        }

        /// <summary>
        /// The File tab sizes are written into the base fields before the base layout runs, so the
        /// base lays out with the current File text width.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            LayoutFileTab();
            base.OnLayout(levent);
        }

        private void LayoutFileTab()
        {
            // Initialize Ribbon
            officeDiameter = QuickAccessToolBarIndent;
            // Fixed title bar height; the tab strip is two pixels taller than the 22 px File tab,
            // 24 px in all.
            titlebarHeight = 28;
            tabstripHeight = FileTabBounds.Height + 2;
        }

        /// <summary>
        /// With the File tab shown, the tabs start after it: its width minus both left margins plus
        /// the trailing spacing, so a 68 px tab gives 68 - 8 + 7 = 67. Otherwise the indent is zero
        /// unless root widgets exist and the application menu is shown.
        /// </summary>
        protected internal override int TabStripIndent
        {
            get
            {
                if (ShowFileTab)
                {
                    return FileTabBounds.Width - 2 * FileTabLeftMargin + FileTabTrailingSpacing;
                }

                if (!HasRootWidgets || !ShowApplicationMenu)
                    return 0;

                return officeDiameter;
            }
        }

        /// <summary>
        /// The File tab takes the place of the application menu widget: it appears only when root
        /// widgets exist, an ApplicationMenu is set and ShowApplicationMenu is false.
        /// </summary>
        private bool ShowFileTab => HasRootWidgets && ApplicationMenu != null  && !ShowApplicationMenu;

        private bool HasRootWidgets => RootWidget != null && RootWidget.Items.Count > 0;

        public bool ShowArchitecture { get; set; }

        /// <summary>
        /// Leaving the control clears the hover or pressed look; while the menu popup is open, the
        /// getter still reports Pressed.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            FileTabState = PushButtonState.Normal;
        }

        /// <summary>
        /// Any exception thrown by the base handler or by updating the File tab state is caught and
        /// discarded, so a mouse-up never raises an exception to its caller.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                base.OnMouseUp(e);

                SetFileTabState(e);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies only with a RibbonManager. When the tabs are collapsed and the last clicked tab
        /// is popped up, it draws a line one pixel above the display area on both sides of that
        /// tab, leaving a gap under the tab itself.
        /// </summary>
        private void PaintTabButtonSeparator(Graphics graphics)
        {
            var manager = Manager as RibbonManager;
            if (manager == null)
                return;

            if (!showtabs && LastTabClicked != null)
            {
                if (manager.IsTabPoppedUp)
                {
                    var tabWidget = LastTabClicked.GetTabWidget();
                    if (tabWidget == null)
                        return;

                    using (Pen pen = new Pen(Manager.Renderer.ColorTable.SeparatorLight))
                    {
                        graphics.DrawLine(pen, 0, DisplayRectangle.Y - 1, tabWidget.Bounds.Left, DisplayRectangle.Y - 1);
                        graphics.DrawLine(pen, tabWidget.Bounds.Right,  DisplayRectangle.Y - 1, DisplayRectangle.Right, DisplayRectangle.Y - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Paints the window title, icon, and caption buttons.
        /// </summary>
        /// <param name="graphics">Graphics</param>
        private void PaintCaption(Graphics graphics)
        {
            PaintIcon(graphics);
            PaintTitleText(graphics);
            PaintCaptionButtons(graphics);
        }

        /// <summary>
        /// Paints the icon displayed at the left end of the caption.
        /// </summary>
        /// <param name="graphics">Graphics</param>
        private void PaintIcon(Graphics graphics)
        {
            // The window icon is drawn only when the application menu widget is hidden, the form
            // has ShowIcon set and the application has an icon; it goes at (6, 6), where
            // SysMenuBounds places the system menu hit area.
            if (ShowApplicationMenu)
                return;

            Form parentForm = FindForm();
            if (parentForm != null && parentForm.ShowIcon && ZaldarenApplication.Icon != null)
            {
                graphics.DrawIcon(ZaldarenApplication.Icon, 6, 6);
            }
        }

        /// <summary>
        /// Paints the caption buttons.
        /// </summary>
        /// <param name="graphics">Graphics</param>
        private void PaintCaptionButtons(Graphics graphics)
        {
            foreach (var button in captionbuttons)
            {
                button.Paint(graphics);
            }
        }

        /// <summary>
        /// Paints the window title.
        /// </summary>
        /// <param name="graphics">Graphics</param>
        private void PaintTitleText(Graphics graphics)
        {
            // When contextual tab titles are present, the caption area starts at the widget after
            // the quick access toolbar and ends where the first contextual title begins, so the
            // caption does not run into them.
            var titleBarBounds = TitleBar.Bounds;
            var ctts = ContextualTabTitles.ToList();
            
            if (ctts.Any())
            {
                titleBarBounds = TitleBarAfterQAT.Bounds;
                titleBarBounds.Width = ctts.First().Bounds.Left - titleBarBounds.Left;
            }
            
            // The architecture label is a fixed string measured once. When ShowArchitecture is
            // set, its width plus the icon width is reserved to the right of the caption.
            string architectureText = "x64";

            Size architectureTextSize = gdi32.CalcTextSize(graphics, architectureText, Font);

            if (!ctts.Any())
            {
                var widgetCenter = TitleBarAfterQAT.Bounds;

                // center using the title not the whole widget if the title is shorter than it's middle...
                var size = gdi32.CalcTextSize(graphics, FormCaption, Font);
                // The caption width includes the label and its spacing when the label is shown. If
                // centering that width in the current bounds would start left of the post-toolbar
                // widget plus 5 px, the bounds fall back to that widget.
                var actualWidth = size.Width + (ShowArchitecture ? architectureTextSize.Width + FileTabIconWidth : 0);
                
                if ((titleBarBounds.Left + ((titleBarBounds.Width - actualWidth) / 2)) < (widgetCenter.Left + 5))
                    titleBarBounds = widgetCenter;
            }
            
            if (ShowArchitecture)
                titleBarBounds.Width -= (architectureTextSize.Width + FileTabIconWidth);

            // The bounds lose 5 px on each side. The caption is drawn on one line, centered
            // horizontally and vertically, with an ellipsis when it is too wide, in the active or
            // inactive title color.
            titleBarBounds.Inflate(-5, 0);
            var color = IsActive ? WorkingRenderer.ColorTable.TitleBarText : WorkingRenderer.ColorTable.InactiveTitleBarText;
            gdi32.DrawText(graphics, FormCaption, Font, color, titleBarBounds,
                DrawTextFlags.DT_LEFT | DrawTextFlags.DT_CENTER | DrawTextFlags.DT_SINGLELINE |
                DrawTextFlags.DT_VCENTER | DrawTextFlags.DT_END_ELLIPSIS);

            // The label goes 5 px after the centered caption, whose width is capped to the bounds.
            // With bounds from 100 to 500 and an 80 px caption, x = 100 + (400 - 80) / 2 + 80 + 5
            // = 345.
            if (ShowArchitecture)
            {
                var bitColor = Color.FromArgb(194, 97, 155);

                // calculate the x position for the highlight text (using the caption)
                var captionSize = gdi32.CalcTextSize(graphics, FormCaption, Font);
                var width = Math.Min(captionSize.Width, titleBarBounds.Width);
                
                var x = titleBarBounds.Left +
                            ((titleBarBounds.Right - titleBarBounds.Left - width)/2) + width + 5;
                
                var highlightRect = new Rectangle(x, titleBarBounds.Top, architectureTextSize.Width, titleBarBounds.Height);
                gdi32.DrawText(graphics, architectureText, Font, bitColor, highlightRect,
                    DrawTextFlags.DT_LEFT | DrawTextFlags.DT_SINGLELINE |
                    DrawTextFlags.DT_VCENTER);
            }
        }
        
        /// <summary>
        /// For each tab flagged as a secondary editing context tab whose reference resolves, this
        /// draws guidelines from the top of the title bar down through the tab, and the context's
        /// title in the title bar strip above the tab, both in the context's color. Tabs whose
        /// reference matches no context are skipped.
        /// </summary>
        private void PaintSecondaryContextTabs(Graphics graphics)
        {
            var titleBar = TitleBar.Bounds;

            foreach (RibbonTab ribbonTab in Tabs)
            {
                if (ribbonTab.DisplayAsSecondaryEditingContextTab)
                {
                    var editingContext = FindEditingContext(ribbonTab.SecondaryEditingContextReference);

                    if (editingContext != null)
                    {
                        var bounds = ribbonTab.GetTabWidget().Bounds;
                        var titleBounds = bounds;

                        titleBounds.Y = titleBar.Top;
                        titleBounds.Height = titleBar.Height;

                        var rectangle = bounds;

                        rectangle.Y = titleBar.Top;
                        // With Y moved to the title bar top, adding the title bar height plus one
                        // makes the guideline rectangle reach one pixel past the tab's bottom when
                        // the tab sits directly under the title bar.
                        rectangle.Height += titleBar.Height + 1;  
                        
                        CustomRibbonRenderer.DrawContextualTabGuidelinesStatic(graphics, rectangle, editingContext.Color, true);
                        CustomRibbonRenderer.DrawContextualTabTitleStatic(graphics, titleBounds, editingContext.Color, editingContext.Text, Font, WorkingRenderer.ColorTable);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first editing context whose Reference matches ignoring case, or null when
        /// none matches.
        /// </summary>
        private EditingContext FindEditingContext(string reference)
        {
            foreach (EditingContext editingContext in EditingContexts)
            {
                if (string.Compare(reference, editingContext.Reference, StringComparison.OrdinalIgnoreCase) == 0)
                    return editingContext;
            }
            
            return null;
        }

        /// <summary>
        /// Right-aligns the caption buttons against the control's right edge: close first, maximize
        /// to its left, restore in the same slot as maximize, and minimize left of that. With a
        /// width of 800 and 46 px buttons, close sits at 754, maximize and restore at 708 and
        /// minimize at 662. The null check skips resizes that happen before closebutton is
        /// assigned.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (closebutton != null)
            {
                closebutton.Bounds.X = Width - closebutton.Bounds.Width;
                maxbutton.Bounds.X = closebutton.Bounds.X - maxbutton.Bounds.Width;
                restorebutton.Bounds.X = maxbutton.Bounds.X;
                minbutton.Bounds.X = maxbutton.Bounds.X - minbutton.Bounds.Width;
            }
        }

        /// <summary>
        /// A fixed 16 px square near the top left that hit-tests as the system menu.
        /// </summary>
        private Rectangle SysMenuBounds
        {
            get
            {
                return new Rectangle(5, 6, 16, 16);
            }
        }

        /// <summary>
        /// Hit tests a non-client area point and set the result.
        /// </summary>
        /// <param name="m">Message</param>
        private void NcHitTest(ref Message m)
        {
            // Runs after the base WndProc has set a result. Points in the caption area are changed
            // to HTTRANSPARENT, which passes the hit test to the window beneath in the same
            // thread.
            Point pt = PointToClient(gdi32.LParamToPoint(m.LParam));
            if (InNcArea(pt))
            {
                m.Result = new IntPtr((int)Zaldaren.Runtime.InteropServices.HitTestCode.HTTRANSPARENT);
            }
        }

        /// <summary>
        /// Hit tests a non-client area point and set the result in a parent message.
        /// </summary>
        /// <param name="m">Message</param>
        public void ParentNcHitTest(ref Message m)
        {
            // Converts the screen point from lParam to client coordinates. Inside the caption area
            // the system menu square is checked first, then the first visible caption button, and
            // anything else reports HTCAPTION so the window can be dragged there; points outside
            // the area leave m.Result untouched.
            Point pt = PointToClient(gdi32.LParamToPoint(m.LParam));
            if (InNcArea(pt))
            {
                if (SysMenuBounds.Contains(pt))
                {
                    m.Result = (IntPtr)Zaldaren.Runtime.InteropServices.HitTestCode.HTSYSMENU;
                    return;
                }

                foreach (var button in captionbuttons)
                {
                    if (button.Visible && button.Bounds.Contains(pt))
                    {
                        m.Result = new IntPtr((int)button.HitTestCode);
                        return;
                    }
                }
                m.Result = new IntPtr((int)Zaldaren.Runtime.InteropServices.HitTestCode.HTCAPTION);
            }
        }

        /// <summary>
        /// Handles mouse move in a non-client area.
        /// </summary>
        /// <param name="point"></param>
        public void NcMouseMove(Point point)
        {
            // The point arrives in screen coordinates and is converted for each button. The button
            // under the pointer becomes Hover unless it is already Hover or Pressed, so a press
            // survives movement within the button; any other non-Normal button drops to Normal.
            // Only buttons whose state changed are invalidated.
            foreach (var button in captionbuttons)
            {
                var pt = PointToClient(point);
                if (button.Visible && button.Bounds.Contains(pt))
                {
                    if (button.State != CaptionButtonState.Hover &&
                        button.State != CaptionButtonState.Pressed)
                    {
                        // mouse just moved over a button
                        button.State = CaptionButtonState.Hover;
                        Invalidate(button.Bounds);
                    }
                }
                else if (button.State != CaptionButtonState.Normal)
                {
                    // mouse moved off a button
                    button.State = CaptionButtonState.Normal;
                    Invalidate(button.Bounds);
                }
            }
        }

        /// <summary>
        /// Handles mouse leave in a non-client area.
        /// </summary>
        public void NcMouseLeave()
        {
            foreach (CaptionButton button in captionbuttons)
            {
                if (button.State != CaptionButtonState.Normal)
                {
                    // the mouse left the window
                    button.State = CaptionButtonState.Normal;
                    Invalidate(button.Bounds);
                }
            }
        }

        /// <summary>
        /// Both helpers set the state and repaint only that button's rectangle.
        /// </summary>
        private void ReleaseButton(CaptionButton button)
        {
            button.State = CaptionButtonState.Normal;
            Invalidate(button.Bounds);
        }

        private void PushButton(CaptionButton button)
        {
            button.State = CaptionButtonState.Pressed;
            Invalidate(button.Bounds);
        }

        /// <summary>
        /// Handles right button up in the non-client area.
        /// </summary>
        /// <param name="lparam">lParam</param>
        /// <param name="hittestcode">Hit test code from Zaldaren.Runtime.InteropServices.HitTestCode</param>
        /// <returns>Boolean indicating whether to call default procedure.</returns>
        public bool NcRButtonUp(IntPtr lparam, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode)
        {
            // display system popup menu when right clicking on caption
            if (hittestcode == Zaldaren.Runtime.InteropServices.HitTestCode.HTCAPTION ||
                hittestcode == Zaldaren.Runtime.InteropServices.HitTestCode.HTSYSMENU)
            {
                // Right-clicks on the caption or the system menu area ask the form to show its
                // system menu at the lParam point. True is returned for these codes even when no
                // form is found.
                var parentForm = FindForm();
                if (parentForm != null)
                 user32.SendMessage(parentForm.Handle, Zaldaren.Runtime.InteropServices.Messages.WM_POPUPSYSTEMMENU, IntPtr.Zero, lparam);
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles left button down in the non-client area.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hittestcode">Hit test code from Zaldaren.Runtime.InteropServices.HitTestCode</param>
        /// <returns>Boolean indicating whether to call default procedure.</returns>
        public bool NcLButtonDown(Point point, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode)
        {
            // Only the minimize, maximize and close codes are handled; the maximize code presses
            // restore or maximize depending on the Maximized flag. Any other code returns false.
            switch (hittestcode)
            {
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTMINBUTTON:
                    PushButton(minbutton);
                    break;
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTMAXBUTTON:
                    PushButton(Maximized ? restorebutton : maxbutton);
                    break;
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTCLOSE:
                    PushButton(closebutton);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Handles left button up in the non-client area.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hittestcode">Hit test code from Zaldaren.Runtime.InteropServices.HitTestCode</param>
        /// <returns>Boolean indicating whether to call default procedure.</returns>
        public bool NcLButtonUp(Point point, Zaldaren.Runtime.InteropServices.HitTestCode hittestcode)
        {
            // Each handled button is released first. The matching system command is then posted to
            // the form unless design mode is on or no form exists; the maximize code posts RESTORE
            // or MAXIMIZE depending on the Maximized flag.
            var parentForm = FindForm();

            switch (hittestcode)
            {
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTMINBUTTON:
                    ReleaseButton(minbutton);
                    // minimize if button is still up and design-time is off.
                    if (!Zaldaren.Configuration.IDE.DesignMode && parentForm != null)
                        user32.PostMessage(parentForm.Handle, Zaldaren.Runtime.InteropServices.Messages.WM_SYSCOMMAND,
                            (IntPtr)Zaldaren.Runtime.InteropServices.SC.MINIMIZE, IntPtr.Zero);
                    break;
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTMAXBUTTON:
                    if (Maximized)
                    {
                        ReleaseButton(restorebutton);
                        // restore if button is still up and design-time is off.
                        if (!Zaldaren.Configuration.IDE.DesignMode && parentForm != null)
                            user32.PostMessage(parentForm.Handle, Zaldaren.Runtime.InteropServices.Messages.WM_SYSCOMMAND,
                                (IntPtr)Zaldaren.Runtime.InteropServices.SC.RESTORE, IntPtr.Zero);
                    }
                    else
                    {
                        
                        ReleaseButton(maxbutton);
                        // maximize if button is still up and design-time is off.
                        if (!Zaldaren.Configuration.IDE.DesignMode && parentForm != null)
                            user32.PostMessage(parentForm.Handle, Zaldaren.Runtime.InteropServices.Messages.WM_SYSCOMMAND,
                                (IntPtr)Zaldaren.Runtime.InteropServices.SC.MAXIMIZE, IntPtr.Zero);
                    }
                    break;
                case Zaldaren.Runtime.InteropServices.HitTestCode.HTCLOSE:
                    ReleaseButton(closebutton);
                    // close window if button is still up
                    if (Zaldaren.Configuration.IDE.DesignMode == false && parentForm != null)
                        user32.PostMessage(parentForm.Handle, Zaldaren.Runtime.InteropServices.Messages.WM_SYSCOMMAND,
                            (IntPtr)Zaldaren.Runtime.InteropServices.SC.CLOSE, IntPtr.Zero);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Indicates whether the specified point in is the non-client area of the window.
        /// </summary>
        /// <param name="pt">Point, in window coordinates</param>
        /// <returns>Boolean indicating whether the specified point is in the non-client area of the window.</returns>
        private bool InNcArea(Point pt)
        {
            // Outside the post-toolbar title widget only the system menu square counts. Inside it,
            // a point counts unless its X falls in the column of a contextual tab title; only X is
            // compared. With a title spanning X 300 to 400, X 350 is not in the area, while X 400
            // is.
            if (!TitleBarAfterQAT.Bounds.Contains(pt))
                return SysMenuBounds.Contains(pt);

            var containsCTT = ContextualTabTitles.Any(ctt => pt.X >= ctt.Bounds.Left && pt.X < ctt.Bounds.Right);

            return SysMenuBounds.Contains(pt) || !containsCTT;
        }

        /// <summary>
        /// Updates the caption button visibility from the form styles.
        /// </summary>
        public void UpdateFormStyles()
        {
            // Reads the form's style bits once its handle exists. Close is shown with WS_SYSMENU;
            // minimize and maximize each need their own box style and a visible close button.
            // Restore is hidden here, and only the Maximized setter shows it.
            var parentForm = FindForm();

            if (parentForm != null && parentForm.IsHandleCreated)
            {
                const int GWL_STYLE = -16;
                var style = user32.GetWindowLongPtr(parentForm.Handle, GWL_STYLE);

                closebutton.Visible =
                    (style.ToInt64() &
                     (long)Zaldaren.Runtime.InteropServices.WindowStyles.WS_SYSMENU) != 0;
                minbutton.Visible = closebutton.Visible &&
                                    (style.ToInt64() &
                                     (long)Zaldaren.Runtime.InteropServices.WindowStyles.WS_MINIMIZEBOX) != 0;
                maxbutton.Visible = closebutton.Visible &&
                                    (style.ToInt64() &
                                     (long)Zaldaren.Runtime.InteropServices.WindowStyles.WS_MAXIMIZEBOX) != 0;
                restorebutton.Visible = false;
            }
            // Keeps this control reachable until the window style work above has finished.
            GC.KeepAlive(this);
        }

        public WidgetBase TitleBarAfterQAT
        {
            get
            {
                // The title widget is read at index 1 of TitleBar.Items, shifted by two to index 3
                // when a quick access toolbar is placed above.
                var quickAccessOffset = 1 + (ToolBar != null && (ToolBarPosition == QuickAccessPosition.Above) ? 2 : 0);
                var widgetBase = TitleBar.Items[quickAccessOffset]; // title bar after QAT;
                
                return widgetBase;
            }
        }
        
        public IEnumerable<WidgetBase> ContextualTabTitles
        {
            get
            {
                // Counts the primary tabs: those with no command or a visible one, no editing
                // context reference and no secondary display. The visible widgets of the tab row
                // (RootWidget.Items[2], then its Items[2]) are taken to list primary tabs first,
                // so skipping that count leaves the contextual tab titles; 4 primary tabs among 6
                // visible widgets leave the last 2.
                var primaryTabs = Tabs.Cast<RibbonTab>().Count(t => (t.Command == null || t.Command.Visible) && string.IsNullOrEmpty(t.EditingContextReference) && !t.DisplayAsSecondaryEditingContextTab);
                var ctts = ((((RootWidget.Items[2] as StripLayout).Items[2] as StripLayout).Items)).Cast<WidgetBase>().Where(w => w.Visible).Skip(primaryTabs);
                
                return ctts;
            }
        }

        /// <summary>
        /// Indicates whether the parent form is a tool window.
        /// </summary>
        public bool IsToolWindow
        {
            get { return false; }
        }

        private bool isActive;

        /// <summary>
        /// Indicates whether the parent form is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            // Repaints the whole control for the active or inactive title color and resets any
            // hovered or pressed caption button to Normal.
            set
            {
                isActive = value;
                Invalidate();

                // redraw the minimize, restore, and close buttons
                foreach (var button in captionbuttons)
                {
                    if (button.State != CaptionButtonState.Normal)
                    {
                        button.State = CaptionButtonState.Normal;
                        Invalidate(button.Bounds);
                    }
                }
            }
        }

        private bool maximized;

        /// <summary>
        /// Indicates whether the parent form is maximized.
        /// </summary>
        public bool Maximized
        {
            get
            {
                return maximized;
            }
            // Swaps which of maximize and restore is visible. Invalidating the maximize bounds
            // repaints both, because OnResize puts restore at the same X. Setting the current
            // value does nothing.
            set
            {
                if (maximized != value)
                {
                    maximized = value;
                    if (maximized)
                    {
                        maxbutton.Visible = false;
                        restorebutton.Visible = true;
                    }
                    else
                    {
                        maxbutton.Visible = true;
                        restorebutton.Visible = false;
                    }
                    Invalidate(maxbutton.Bounds);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to draw in the caption.
        /// </summary>
        [DefaultValue("")]
        public string FormCaption
        {
            get
            {
                return formCaption;
            }
            set
            {
                // Null becomes an empty string, so painting always has a string to measure; the
                // setter does not repaint.
                if (value == null)
                {
                    value = string.Empty;
                }
                formCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        public override Cursor Cursor
        {
            // Reports the wait cursor whenever the application-wide wait cursor is on, without
            // changing the stored cursor.
            get
            {
                if (Application.UseWaitCursor)
                    return Cursors.WaitCursor;

                return base.Cursor;
            }

            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// Processes windows messages.
        /// </summary>
        /// <param name="m">Message</param>
        protected override void WndProc(ref Message m)
        {
            // Before normal processing, a left press records the tab whose widget contains the
            // client point from lParam, so PaintTabButtonSeparator can draw around that tab later;
            // the first match wins.
            if (m.Msg == (int)Zaldaren.Runtime.InteropServices.Messages.WM_LBUTTONDOWN)
            {
                var mousePos = gdi32.LParamToPoint(m.LParam);
                foreach (RibbonTab tab in Tabs)
                {
                    var widget = tab.GetTabWidget();

                    if (widget != null)
                    {
                        if (widget.Bounds.Contains(mousePos))
                        {
                            LastTabClicked = tab;
                            break;
                        }
                    }
                }
            }

            // With UseWaitCursor set, WM_SETCURSOR is answered by showing the wait cursor and is
            // not passed on to the base.
            if (m.Msg == (int)Zaldaren.Runtime.InteropServices.Messages.WM_SETCURSOR && UseWaitCursor)
            {
                Cursor.Current = Cursors.WaitCursor;
                return;
            }

            base.WndProc(ref m);
            // The hit-test adjustment must come after base processing, because NcHitTest only
            // overrides the result the base produced.
            if (m.Msg == (int)Zaldaren.Runtime.InteropServices.Messages.WM_NCHITTEST)
                NcHitTest(ref m);

        }

        public event MouseEventHandler TabMouseDown;

        /// <summary>
        /// Raises TabMouseDown with the tab, not this ribbon, as the sender.
        /// </summary>
        internal void NotifyTabMouseDown(RibbonTab tab, MouseEventArgs e)
        {
            if (TabMouseDown != null)
                TabMouseDown(tab, e);
        }

        /// <summary>
        /// The application menu widget is read as RootWidget.Items[0]; this value also decides
        /// ShowFileTab, which shows the File tab only while it is false.
        /// </summary>
        public bool ShowApplicationMenu
        {
            get
            {
                return RootWidget.Items[0].Visible;
            }
            set
            {
                RootWidget.Items[0].Visible = value;
            }
        }

        /// <summary>
        /// The title bar is read as RootWidget.Items[1]; it is null when that item is not a
        /// StripLayout.
        /// </summary>
        public StripLayout TitleBar { get => RootWidget.Items[1] as StripLayout; }

        [DefaultValue(true)]
        public bool ShowTabs
        {
            get { return showtabs; }
            // The field is always updated, but Minimized is changed only when the ribbon has child
            // controls; the Minimized setter also ignores changes without them.
            set
            {
                showtabs = value;

                if (Controls.Count > 0)
                    Minimized = !showtabs;
            }
        }

        public new bool Minimized
        {
            get
            {
                return base.Minimized;
            }
            set
            {
                if (Controls.Count == 0)
                    return;

                base.Minimized = value;
            }
        }

        private bool showtabs = true;

        protected override bool ProcessMnemonic(char charCode)
        {
            // Mnemonics are processed only while the control is visible and the Alt key is held.
            return Visible && (((int)Control.ModifierKeys & (int)Keys.Alt) == (int)Keys.Alt) && base.ProcessMnemonic(charCode);
        }

        public bool Home { get; set; }

        private string homeRef = string.Empty;

        public string HomeReference { get { return homeRef; } set { homeRef = value; } }

        protected override void OnSelectedTabChanged(EventArgs e)
        {
            // With child controls present, showtabs follows whether a tab is selected, and the
            // manager's collapsed flag is set to the opposite. Home is cleared on every selection
            // change before the base raises its event.
            if (Controls.Count > 0)
            {
                showtabs = (SelectedTab != null);
                var mgr = Manager as RibbonManager;
                if (mgr != null)
                {
                    mgr.IsRibbonCollapsed = !showtabs;
                }
            }

            Home = false;
            base.OnSelectedTabChanged(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Minimizing is allowed only while at least one child control exists; the count here
            // already reflects the added or removed control.
            AllowMinimize = (Controls.Count > 0);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            AllowMinimize = (Controls.Count > 0);
        }

        #region Public block of properties mimicked from PowerPoint UI.

        /// <summary>
        /// Nesting depth of BeginUpdate calls.
        /// </summary>
        private int updatecount;

        /// <summary>
        /// Only the outermost call suspends each tab and the layout; nested calls just increase the
        /// count.
        /// </summary>
        public void BeginUpdate()
        {
            updatecount++;

            if (updatecount == 1)
            {
                foreach (var tab in InternalTabs)
                    tab.BeginUpdate();

                SuspendLayout();
            }
        }

        /// <summary>
        /// Extra EndUpdate calls keep the count at zero. When the outermost update ends, the tabs
        /// and the layout resume and SetBoundsCore runs again, so the chunk area size, held at zero
        /// during updates, is recomputed.
        /// </summary>
        public void EndUpdate()
        {
            updatecount--;
            if (updatecount < 0)
                updatecount = 0;

            if (updatecount == 0)
            {
                foreach (var tab in InternalTabs)
                    tab.EndUpdate();

                ResumeLayout();
                SetBoundsCore(0, 0, 0, 0, BoundsSpecified.All);
            }
        }

        /// <summary>
        /// During an update the chunk area size is taken as zero. If the size differs from
        /// ChunkAreaSize, only ChunkAreaSize is assigned and the requested bounds are not passed
        /// on; base bounds are applied only on a call where the size already matches.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            var chunkAreaSize = GetChunkAreaSize();

            if (updatecount != 0)
                chunkAreaSize = 0;

            if (ChunkAreaSize != chunkAreaSize)
            {
                ChunkAreaSize = chunkAreaSize;
            }
            else
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }
        }

        /// <summary>
        /// Scales the theme's ribbon height to the display and rounds up, so 92.4 becomes 93.
        /// </summary>
        protected virtual int GetChunkAreaSize()
        {
            var height = (int)Math.Ceiling(DisplayUnit.ScaleToDisplay(MetroTheme.RibbonHeight));
            return height;
        }

        /// <summary>
        /// Searches the child controls, not InternalTabs, comparing commands by reference; returns
        /// null when none matches.
        /// </summary>
        public RibbonTab FindTab(ICommand command)
        {
            foreach (RibbonTab tab in Controls)
            {
                if (tab.Command == command)
                    return tab;
            }

            return null;
        }

        /// <summary>
        /// Returns the backing list itself, so changes through it bypass AddTab's duplicate check
        /// and index assignment.
        /// </summary>
        public IList<RibbonTab> InternalTabs
        {
            get { return tabs; }
        }

        /// <summary>
        /// Adds a tab only once; repeated adds are ignored. A tab with Index -1 gets its position
        /// in the list, so the third tab added becomes 2, while a preset index is kept and drives
        /// SortTabs.
        /// </summary>
        public void AddTab(RibbonTab tab)
        {
            if (tab == null)
                throw new ArgumentNullException("tab");

            if (!tabs.Contains(tab))
            {
                tabs.Add(tab);

                if (tab.Index == -1)
                    tab.Index = tabs.Count - 1;
            }
        }

        private readonly List<RibbonTab> tabs = new List<RibbonTab>();

        /// <summary>
        /// Sorts by Index in ascending order; List.Sort is not stable, so tabs with equal indices
        /// may change their relative order.
        /// </summary>
        public void SortTabs()
        {
            tabs.Sort(CompareTabs);
        }

        private int CompareTabs(RibbonTab tab1, RibbonTab tab2)
        {
            return tab1.Index.CompareTo(tab2.Index);
        }

        /// <summary>
        /// Walks every chunk of every internal tab, depth first, and returns the first matching
        /// RibbonButton or null.
        /// </summary>
        public RibbonButton FindButton(ICommand command)
        {
            foreach (var tab in InternalTabs)
            {
                foreach (RibbonChunk chunk in tab.Chunks)
                {
                    var button = FindButton(chunk, command);
                    if (button != null)
                        return button;
                }
            }

            return null;
        }

        /// <summary>
        /// A button matches when the CommandAttribute name of its command's type equals that of the
        /// given command's type, so any instance of the same command type matches. Nested
        /// containers are searched before the next sibling.
        /// </summary>
        private static RibbonButton FindButton(ParentWidgetBase widgetBase, ICommand command)
        {
            foreach (WidgetBase widget in widgetBase.Items)
            {
                if (widget is RibbonButton button)
                {
                    if (button.Command != null && CommandAttribute.GetName(button.Command.GetType()) == CommandAttribute.GetName(command.GetType()))
                        return button;
                }

                if (widget is ParentWidgetBase)
                {
                    var foundButton = FindButton(widget as ParentWidgetBase, command);
                    if (foundButton != null)
                        return foundButton;
                }
            }

            return null;
        }

        public bool SelectTab(ICommand command)
        {
            if (Minimized)
                return false;

            var tab = FindTab(command);

            if (tab != null)
            {
                SelectedTab = tab;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a single ribbon element with showtabs and qatposition as 1 or 0, plus a qat child
        /// when a toolbar exists. Each toolbar item records a command name with visible and
        /// shortcut flags; shortcuts record their target's command. Items without a command name
        /// are left out.
        /// </summary>
        public string GetState()
        {
            using (var stringWriter = new System.IO.StringWriter())
            {
                var writer = new XmlTextWriter(stringWriter) { Formatting = Formatting.None };
                writer.WriteStartDocument();
                writer.WriteStartElement("ribbon");
                writer.WriteAttributeString("showtabs", ShowTabs ? "1" : "0");
                writer.WriteAttributeString("qatposition", ToolBarPosition == QuickAccessPosition.Above ? "1" : "0");

                if (ToolBar != null)
                {
                    writer.WriteStartElement("qat");

                    foreach (WidgetBase widget in (ToolBar as ParentWidgetBase).Items)
                    {
                        string name = null;
                        var shortcut = false;
                        CommandBase command = null;
                        ICommandControl container = null;
                        if (widget is RibbonButton)
                        {
                            container = widget as RibbonButton;
                        }
                        else if (widget is Zaldaren.Ribbon.Items.Shortcut)
                        {
                            container = (widget as Zaldaren.Ribbon.Items.Shortcut).Target as ICommandControl;
                            shortcut = true;
                        }

                        if (container != null)
                        {
                            command = container.Command as CommandBase;
                        }

                        if (command != null)
                            name = CommandAttribute.GetName(command.GetType());

                        if (!String.IsNullOrEmpty(name))
                        {
                            writer.WriteStartElement("item");
                            writer.WriteAttributeString("command", name);
                            writer.WriteAttributeString("visible", widget.Visible ? "1" : "0");
                            writer.WriteAttributeString("shortcut", shortcut ? "1" : "0");
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();

                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Reads what GetState writes. A null state throws and an empty string does nothing.
        /// XmlResolver is cleared so the document resolves no external resources. Missing
        /// qatposition reads as above, a missing visible as visible and a missing shortcut as not a
        /// shortcut.
        /// </summary>
        public void SetState(string state)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            if (state.Length > 0)
            {
                var document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(state);

                var ribbonNode = document.SelectSingleNode("ribbon");
                if (ribbonNode != null)
                {
                    // Sets the field directly, so unlike the ShowTabs setter this does not change
                    // Minimized.
                    this.showtabs = (Zaldaren.Xml.XmlHelper.GetAttribute(ribbonNode, "showtabs") == "1");
                    this.ToolBarPosition = Zaldaren.Xml.XmlHelper.GetAttribute(ribbonNode, "qatposition", "1") == "1"
                        ? QuickAccessPosition.Above
                        : QuickAccessPosition.Below;

                    var qatNode = ribbonNode.SelectSingleNode("qat");
                    if (qatNode != null)
                    {
                        (this.ToolBar as ParentWidgetBase).Items.Clear();

                        // The toolbar is cleared and rebuilt in document order. Items without a
                        // command name are skipped. Shortcut items are added only when FindButton
                        // finds a ribbon button for the command; other items become QatButtons
                        // with the saved visibility.
                        foreach (XmlNode itemNode in qatNode.ChildNodes)
                        {
                            var name = Zaldaren.Xml.XmlHelper.GetAttribute(itemNode, "command", String.Empty);
                            var visible = Zaldaren.Xml.XmlHelper.GetAttribute(itemNode, "visible", "1") == "1";
                            var shortcut = Zaldaren.Xml.XmlHelper.GetAttribute(itemNode, "shortcut", "0") == "1";

                            if (!String.IsNullOrEmpty(name))
                            {
                                var command = Instances.UICommands.GetCommand(name);

                                if (shortcut)
                                {
                                    var button = new Zaldaren.Ribbon.Items.Shortcut() { Target = FindButton(command) };
                                    if (button.Target != null)
                                        (ToolBar as ParentWidgetBase).Items.Add(button);
                                }
                                else
                                {
                                    var button = new QatButton()
                                    {
                                        Command = command,
                                        Visible = visible
                                    };

                                    (ToolBar as ParentWidgetBase).Items.Add(button);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Minimizing stays off until a child control is added. The four caption buttons are
        /// created in close, maximize, minimize, restore order, and the control follows theme color
        /// changes until Dispose.
        /// </summary>
        public CustomRibbon()
        {
            AllowMinimize = false;

            captionbuttons.Add(closebutton = new CaptionButton(this, CaptionButtonStyle.Close, true));
            captionbuttons.Add(maxbutton = new CaptionButton(this, CaptionButtonStyle.Maximize, true));
            captionbuttons.Add(minbutton = new CaptionButton(this, CaptionButtonStyle.Minimize, true));
            captionbuttons.Add(restorebutton = new CaptionButton(this, CaptionButtonStyle.Restore, true));

            Font = MetroTheme.DefaultFont;

            MetroTheme.ColorTableChanged += MetroThemeOnColorTableChanged;
        }

        /// <summary>
        /// The last tab the user clicked
        /// </summary>
        public RibbonTab LastTabClicked { get; private set; }

        /// <summary>
        /// Only on explicit disposal, unsubscribes from the theme event and disposes and clears the
        /// caption buttons before the base cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MetroTheme.ColorTableChanged -= MetroThemeOnColorTableChanged;

                captionbuttons.ForEach(captionButton => captionButton.Dispose());
                captionbuttons.Clear();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Invalidate followed by Update repaints with the new colors at once instead of waiting
        /// for the next paint message.
        /// </summary>
        private void MetroThemeOnColorTableChanged(object sender, EventArgs args)
        {
            Invalidate();
            Update();
        }
    }
}
