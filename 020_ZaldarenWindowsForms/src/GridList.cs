/*
 * Displays either a single bound group or a whole project of groups as a vertical stack of row
 * controls: group headers and item rows sit inside a scrolling list panel, with a column header on
 * top and a scrollbar on the right. UpdateGrid disposes and rebuilds every row from the bound
 * data, then restores the selection by item ID. Rows call back into NotifyFocus, ShowTextBox,
 * ShowComboBox and ShowSpinner to edit a cell in place, and one shared text box, combo box and
 * spinner write their values back to the item when hidden. Keyboard, mouse, tab and drag handling
 * share one set of selection fields (selectedRow, shiftSelectedRow, focusedControl,
 * lastSelectedItem). Drag and drop and the Move methods reorder rows by Index, clear links broken
 * by the move, raise ItemsMoved or GroupMoved and rebuild. The updating, suspend, Freeze,
 * committing and performingtab flags stop nested rebuilds and editor closes from interfering with
 * each other.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;
using Zaldaren.Win32;
using Zaldaren.Windows.Forms.Metro;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Rows are children of the internal list control, not of this control, and the three editors
    /// are parented to a row or header only while they are in use.
    /// </summary>
    public class GridList : ContainerControl
    {
        /// <summary>
        /// Nesting counter for BeginUpdate and EndUpdate; it is separate from the updating flag
        /// that UpdateGrid sets, which is exposed as UpdatingGrid.
        /// </summary>
        int updatecount = 0; 
        /// <summary>
        /// True only inside Commit, so that HideTextBox also runs the empty-row delete check when
        /// it closes a visible editor as part of a commit.
        /// </summary>
        private bool committing;

        public const int CheckBoxLeft = 33;

        private ConstantFontTextBox textBox;
        /// <summary>
        /// The item, group header or row last passed to NotifyFocus; NotifyFocus compares new
        /// senders with it to decide whether focus actually moved, and SelectedColumn reads its
        /// column.
        /// </summary>
        internal object focusedControl;
        private GridListRowBase selectedRow;
        /// <summary>
        /// Item of the previously selected row; Select restores it when the grid is re-entered, and
        /// UnBind clears it when the bound data changes.
        /// </summary>
        private IGridListItem lastSelectedItem;
        /// <summary>
        /// Anchor for Shift range selection; NotifySelectedRows selects every row between it and
        /// selectedRow, and the SelectedRow setter moves it to the newly selected row.
        /// </summary>
        private GridListRowBase shiftSelectedRow;
        private ComboBox combo;
        /// <summary>
        /// Rows that intersected the view at the last VirtualizeRows call; the next call compares
        /// against this set to find rows that have just scrolled out.
        /// </summary>
        private IList<GridListRowBase> visibleRows;

        public void BeginUpdate()
        {
            // Interlocked makes the increment atomic, so BeginUpdate can be called from more than
            // one thread.
            System.Threading.Interlocked.Increment(ref updatecount);                          
        }

        public void EndUpdate()
        {
            // A surplus EndUpdate is clamped back to zero, so the next BeginUpdate still switches
            // Updating on instead of only bringing the count up from a negative value.
            if (System.Threading.Interlocked.Decrement(ref updatecount) < 0)
                updatecount = 0;
        }

        /// <summary>
        /// Reflects only the BeginUpdate and EndUpdate nesting, not a rebuild in progress inside
        /// UpdateGrid.
        /// </summary>
        public bool Updating
        {
            get { return updatecount > 0; }
        }

        public ITextHostProvider TextHostProvider { get; set; }

        /// <summary>
        /// Returns null when no TextHostProvider is assigned, so callers must handle a missing
        /// host.
        /// </summary>
        internal ITextHost GetTextHost(ITextControl textControl)
        {
            if (TextHostProvider != null)
                return TextHostProvider.GetTextHost(textControl);
            else return null;
        }

        /// <summary>
        /// Forwards Control.ShowFocusCues, which is true when the system wants keyboard focus cues
        /// drawn.
        /// </summary>
        public bool ShowFocusRectangle
        {
            get { return ShowFocusCues; }
        }

        public event RichTextBoxDisplayedEventHandler RichTextBoxDisplayed;
        public event EventHandler ComboHidden;

        public event EventHandler EnterPressed;
        public event EventHandler DeletePressed;
        public event EventHandler EscapePressed;

        public event EventHandler OnAddHyperLink;
        public event EventHandler OnEditHyperLink;
        public event EventHandler OnOpenHyperLink;
        public event EventHandler OnCopyHyperLink;
        public event EventHandler OnRemoveHyperLink;


        /// <summary>
        /// Opens the text editor on the selected row's cell whose column DataID equals columnId,
        /// then selects part of its text. It does nothing when the selected row is not an item row
        /// or no visible cell matches. The range is given as start and end, so start 2 and end 5
        /// selects three characters.
        /// </summary>
        public void EditSelectedItem(string columnId, int selectionStart, int selectionEnd)
        {
            if (SelectedRow is GridListRow l)
            {
                foreach (var item in l.VisibleItems)
                {
                    if (item is GridListItem lii)
                        if (lii.Column.DataID == columnId)
                        {
                            // These steps repeat what a mouse click on the cell does: focus the
                            // row, route focus to the cell, mark it selected and let the cell open
                            // its editor.
                            l.Focus();
                            NotifyFocus(lii);
                            lii.NotifyItemSelected(true);
                            lii.DoClicked();

                            // Only a cell type that opened the shared text box gets the requested
                            // selection; a combo or spinner cell is left as DoClicked put it.
                            if (TextBox.Visible)
                            {
                                // Any exception from Select is swallowed, so an out-of-range
                                // selection leaves the caret at the end of the text, where
                                // ShowTextBox placed it.
                                try
                                {
                                    TextBox.Select(selectionStart, selectionEnd - selectionStart);
                                }
                                catch { }
                            }
                            // Only the first cell that matches columnId is edited.
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Closes all three editors so that their values are written back to the items. While
        /// PerformTab is running, the direct empty-row check at the end is skipped, but HideTextBox
        /// can still run it when it closes a visible text box.
        /// </summary>
        public void Commit()
        {
            committing = true;
            try
            {
                HideTextBox();
                HideComboBox();
                HideSpinner();
                if(!performingtab)
                    CheckCurrentRowForDeleteNull();
            }
            finally
            {
                // Reset in finally so that an exception while hiding an editor does not leave
                // later HideTextBox calls behaving as if a commit were in progress.
                committing = false;
            }
        }

        /// <summary>
        /// Starts plain-text editing of the group title when a group header is selected; an item
        /// row selection is ignored.
        /// </summary>
        public void EditSelectedGroupHeader()
        {
            if (SelectedRow is GridListGroupHeader h)
            {
                ShowTextBox(h, false);
            }
        }


        /// <summary>
        /// Default pixel sizes; the numbering column switches from numberingWidth to
        /// wideNumberingWidth once the bound data holds more than 999 items.
        /// </summary>
        private int headerHeight = 27;
        public int numberingWidth = 30;
        private int wideNumberingWidth = 40;
        public int groupHeaderHeight = 35;
        private int rowheight = 23;
        /// <summary>
        /// The raw value (RTF, document state or plain text) loaded when editing began; Escape
        /// reloads it before hiding, so the write-back in textBox_VisibleChanged stores the
        /// original value.
        /// </summary>
        private string textboxtextbeforeedit = string.Empty;
        private bool editablegroupheaders = true;
        private bool showItemLinks = true;

        /// <summary>
        /// When false, the SelectedRow setter ignores null, so a selection cannot be cleared
        /// through that setter.
        /// </summary>
        public bool AllowNullSelection { get; set; }
        public bool AllowHeaderSelection { get; set; }
        
        #region ctor

        GridListHeader header;
        GridListInternal list;
        ListPanel panelList;
        MetroVScrollBar scrollbar;
        MetroNumericUpDown spinner;
        /// <summary>
        /// Set once NumberingWidth is assigned explicitly; after that the automatic widening for
        /// large lists no longer applies.
        /// </summary>
        private bool numberingWidthSet;
        /// <summary>
        /// True while ShowTextBox prepares the editor and raises the shown event, so code running
        /// in those handlers can tell that editing is only starting.
        /// </summary>
        private bool enteringEditMode;
        /// <summary>
        /// Builds the scrollbar, header and list panel and calls BringToFront after each Add.
        /// WinForms docking follows z-order, so this sequence gives the fill panel the space left
        /// by the right-hand scrollbar and the top header.
        /// </summary>
        public GridList()
        {
            AllowNullSelection = true;
            AllowHeaderSelection = true;

            scrollbar = new MetroVScrollBar();
            scrollbar.Dock = DockStyle.Right;
            // Stays disabled until checkScroll finds the rows taller than the panel.
            scrollbar.Enabled = false;
            scrollbar.Width = MetroScrollBarRenderer.VerticalScrollBarWidth;
            scrollbar.Scroll += new ScrollEventHandler(scrollbar_Scroll);

            // While a drag is held above or below the rows, each 100 ms tick scrolls the list by
            // 10 pixels.
            dragouttimer.Interval = 100;
            dragouttimer.Tick += new EventHandler(dragouttimer_Tick);

            // The one-pixel padding leaves room for the border lines drawn by OnPaintBackground
            // and OnPaint.
            DockPadding.All = 1;

            Controls.Add(scrollbar);
            scrollbar.BringToFront();

            header = new GridListHeader(this);
            header.TabStop = false;
            header.Dock = DockStyle.Top;
            header.Height = HeaderHeight;
            Controls.Add(header);
            header.BringToFront();

            panelList = new ListPanel(this);
            panelList.Paint += new PaintEventHandler(panelList_Paint);
            panelList.Dock = DockStyle.Fill;
            panelList.AccessibleName = "ListPanel";
            Controls.Add(panelList);
            panelList.BringToFront();

            // The inner list control holds all row controls and sits inside panelList; scrolling
            // is done by changing its TopOfItems value.
            list = new GridListInternal(this);
            list.Width = panelList.Width;
            list.Height = panelList.Height;
            list.AccessibleName = "GridList";
            panelList.Controls.Add(list);
            panelList.List = list;
        

            // The text box is created without a parent; ShowTextBox adds it to the row or header
            // being edited and HideTextBox removes it.
            textBox = new ConstantFontTextBox();
            BindTextBox(textBox);

            combo = new MetroComboBox();
            combo.Visible = false;
            combo.TabStop = false;
            // DropDownList allows only values from the list, so HideComboBox writes back either a
            // listed value or null.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.LostFocus += new EventHandler(combo_LostFocus);
            combo.Leave += new EventHandler(combo_Leave);
            combo.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);

            spinner = new MetroNumericUpDown();
            spinner.Visible = false;
            spinner.TabStop = false;
            // Zero decimal places matches the int cast used when the spinner value is written
            // back.
            spinner.DecimalPlaces = 0;
            spinner.LostFocus += new EventHandler(spinner_LostFocus);
            spinner.ValueChanged += new EventHandler(spinner_ValueChanged);

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);

 
            // CausesValidation false means that focus moving into the grid does not trigger
            // validation of the control it came from.
            AllowDrop = AllowDragDrop;
            CausesValidation = false;
        }

        /// <summary>
        /// Gives the editor the default item font and the display scale factor, then subscribes
        /// every handler the grid relies on; UnbindTextBox removes the same set when the TextBox
        /// property is replaced.
        /// </summary>
        private void BindTextBox(ConstantFontTextBox textBox)
        {
            textBox.DisplayFont = Fonts.CreateDefaultFont(Appearance.ItemFont.Name, Appearance.ItemFont.SizeInPoints);
            textBox.ScaleFactor = (float)Zaldaren.Drawing.DisplayUnit.ScaleFactor;
            textBox.VisibleChanged += new EventHandler(textBox_VisibleChanged);
            textBox.LostFocus += new EventHandler(textBox_LostFocus);
            textBox.Leave += new EventHandler(textBox_Leave);
            textBox.OnAddHyperLink += new EventHandler(textBox_OnAddHyperLink);
            textBox.OnCopyHyperLink += new EventHandler(textBox_OnCopyHyperLink);
            textBox.OnEditHyperLink += new EventHandler(textBox_OnEditHyperLink);
            textBox.OnOpenHyperLink += new EventHandler(textBox_OnOpenHyperLink);
            textBox.OnRemoveHyperLink += new EventHandler(textBox_OnRemoveHyperLink);
            textBox.CommandKeyPressed += new KeyEventHandler(textBox_CommandKeyPressed);
      
            textBox.Visible = false;
            textBox.TabStop = false;
        }



        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method, so each handler subscribed in BindTextBox is detached.
        /// </summary>
        private void UnbindTextBox(ConstantFontTextBox textBox)
        {
            textBox.VisibleChanged -= new EventHandler(textBox_VisibleChanged);
            textBox.LostFocus -= new EventHandler(textBox_LostFocus);
            textBox.Leave -= new EventHandler(textBox_Leave);
            textBox.OnAddHyperLink -= new EventHandler(textBox_OnAddHyperLink);
            textBox.OnCopyHyperLink -= new EventHandler(textBox_OnCopyHyperLink);
            textBox.OnEditHyperLink -= new EventHandler(textBox_OnEditHyperLink);
            textBox.OnOpenHyperLink -= new EventHandler(textBox_OnOpenHyperLink);
            textBox.OnRemoveHyperLink -= new EventHandler(textBox_OnRemoveHyperLink);
            textBox.CommandKeyPressed -= new KeyEventHandler(textBox_CommandKeyPressed);
        
        }

        /// <summary>
        /// Fills the client area with the top background colour, then draws the outer border. The
        /// rectangle shrinks by one pixel because DrawRectangle draws its right and bottom edges on
        /// those coordinates; a 200 by 100 control gets a border from 0 to 199 and from 0 to 99.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            using (SolidBrush b = new SolidBrush(Appearance.BackgroundGradientTop))
            {
                e.Graphics.FillRectangle(b, this.ClientRectangle);
            }

            using (Pen p = new Pen(Appearance.BorderOuter))
            {
                Rectangle r = ClientRectangle;
                r.Width--; r.Height--;
                e.Graphics.DrawRectangle(p, r);
            }
        }

        /// <summary>
        /// The editors are disposed explicitly because they are not permanent children of this
        /// control; the text box is detached from the row that currently hosts it before it is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (textBox != null)
                {
                    textBox.Parent = null;
                    textBox.Dispose();
                    textBox = null;
                }
                if (combo != null)
                    combo.Dispose();
                if (spinner != null)
                    spinner.Dispose();
            }
        }

        #endregion
        #region properties

        public GridListHeader Header
        {
            get { return header; }
        }

        /// <summary>
        /// Changing the height invalidates this control and all children so that they repaint.
        /// </summary>
        public int HeaderHeight
        {
            get { return headerHeight; }
            set
            {
                if (headerHeight != value)
                {
                    headerHeight = value;
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Unless NumberingWidth was set explicitly, the getter widens the numbering column to
        /// wideNumberingWidth once the bound group, or all groups of the bound project together,
        /// hold more than 999 items, and pushes that width to the header. For example, three groups
        /// of 400 items total 1200, so 40 is returned. The getter can therefore change the header
        /// on every read.
        /// </summary>
        public int NumberingWidth
        {
            get
            {
                if (!numberingWidthSet)
                {
                    if (group != null)
                    {
                        if (group.GridListItems.Length > 999)
                        {
                            UpdateHeaderNumberingWidth(wideNumberingWidth);
                            return wideNumberingWidth;
                        }
                    }
                    else if (project != null)
                    {
                        int itemscount = 0;
                        foreach (var g in project.GridListGroups)
                        {
                            itemscount += g.GridListItems.Length;
                        }

                        if (itemscount > 999)
                        {
                            UpdateHeaderNumberingWidth(wideNumberingWidth);
                            return wideNumberingWidth;
                        }
                    }
                }

                return numberingWidth;
            }
            // An explicit assignment turns off the automatic widening in the getter.
            set
            {
                if (numberingWidth != value)
                {
                    numberingWidthSet = true;
                    numberingWidth = value;
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Guards against the header not existing yet, because the NumberingWidth getter can run
        /// before the constructor has created it.
        /// </summary>
        private void UpdateHeaderNumberingWidth(int width)
        {
            if (header != null)
                header.SetNumberingItemWidth(width);
        }

        /// <summary>
        /// Only an actual change invalidates the control.
        /// </summary>
        public int GroupHeaderHeight
        {
            get { return groupHeaderHeight; }
            set
            {
                if (groupHeaderHeight != value)
                {
                    groupHeaderHeight = value;
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// A new value affects rows built by the next UpdateGrid; it also sets the mouse wheel
        /// step, the page size and the scrollbar SmallChange.
        /// </summary>
        public int RowHeight
        {
            get { return rowheight; }
            set { rowheight = value; }
        }

        internal bool EnteringEditMode
        {
            get { return enteringEditMode; }
        }


        /// <summary>
        /// Opens the shared text box over an item cell or a group header title. For a cell, a
        /// read-only value returns before the box is parented; the cell text is the raw value,
        /// which can be RTF, document state or plain text. For a header, the title is used. The
        /// text is then loaded with the group's default or alternate RTF font, the box is shown and
        /// focused, the shown event is raised and the undo history is cleared. An exception
        /// anywhere stops the rest of the setup silently.
        /// </summary>
        internal void ShowTextBox(object sender, bool richText)
        {
            try
            {
                textBox.TextBaseFormat = sender as ITextBaseFormat;
                textBox.Tag = sender;

                if (textBox.DisplayFont == null)
                {
                    textBox.DisplayFont = Fonts.CreateDefaultFont(Appearance.ItemFont.Name, Appearance.ItemFont.SizeInPoints);
                }

                // Hyperlink commands are offered only when some code has subscribed to
                // OnAddHyperLink.
                textBox.SupportsHyperlinks = OnAddHyperLink != null;

                //get text
                string text = string.Empty;
                bool useAlternateFont = false;

                if (sender is GridListItem)
                {
                    
                    GridListItem item = sender as GridListItem;

                    if (item.Value != null)
                    {
                        // At this point Tag and TextBaseFormat are already set, but the box has
                        // not been parented or shown.
                        if (!item.Value.Editable)
                            return;

                        if (item.Value.Value != null)
                            text = item.Value.Value.ToString();
                    }

                    textBox.ForeColor = Color.Black;

                    textBox.VerticalAlignment = VerticalAlign.Middle;
                    useAlternateFont = item.Column.UseAlternateFont;
                 
                    // A column MaxTextLength of -1 is passed to the box as 0.
                    if (item.Column.MaxTextLength > -1)
                        textBox.MaxLength = item.Column.MaxTextLength;
                    else
                        textBox.MaxLength = 0;

                    // The box starts 4 pixels below the row top and is 10 pixels shorter than the
                    // row; in a 23-pixel row it is 13 pixels high, at the horizontal position of
                    // the cell's text area.
                    textBox.Bounds = new Rectangle(item.TextBounds.X, 4, item.TextBounds.Width, (item.Height - 4) - 6);
                    item.Row.Controls.Add(textBox);
                }
                else if (sender is GridListGroupHeader)
                {
                    
                    GridListGroupHeader header = sender as GridListGroupHeader;
                    text = header.Group.Title;

                    textBox.Height = header.Height;

                    // The title box starts at x 30 and stops 8 pixels short of the include
                    // checkbox, or 45 more pixels short of the include combo; with a checkbox at x
                    // 300 the width is 262, with a combo at x 300 it is 217.
                    if(ShowGroupIncludeOption)
                        textBox.Width = header.checkbox.Left - 30 - 8;
                    else  if(ShowGroupIncludeCombo)
                        textBox.Width = header.combo.Left - 45 - 30 - 8;
                    else
                        textBox.Width = header.Width - 30;

                    textBox.VerticalAlignment = VerticalAlign.Middle;

                    // The height was set to the header height, so this centring places the box at
                    // 0.
                    textBox.Top = (header.Height - textBox.Height) / 2;
                    textBox.Left = 30;
                    header.Controls.Add(textBox);
                }

                // The previous document state is cleared before loading, and the text is
                // remembered so that Escape can restore it.
                enteringEditMode = true;
                textBox.Document.State = string.Empty;
                textboxtextbeforeedit = text;


                GdiFont p = Appearance.ItemFont;
                Color c = Color.Black;

                GdiFont rtfdefault = null;
                Color rtfdefaultcolor = Color.Black;

                // In single-group mode the bound group supplies the default RTF font and colour;
                // otherwise the selected row's group does. A column that uses the alternate font
                // takes that group's alternate pair instead.
                if (Group != null)
                {
                    rtfdefault = Group.DefaultRTFFont;
                    rtfdefaultcolor = Group.DefaultRTFColor;
                    if (useAlternateFont)
                    {
                        rtfdefault = Group.AlternateRTFFont;
                        rtfdefaultcolor = Group.AlternateRTFColor;
                    }
                }
                else if (SelectedRow != null && SelectedRow.Group != null)
                {
                    rtfdefault = SelectedRow.Group.DefaultRTFFont;
                    rtfdefaultcolor = selectedRow.Group.DefaultRTFColor;
                    if (useAlternateFont)
                    {
                        rtfdefault = SelectedRow.Group.AlternateRTFFont;
                        rtfdefaultcolor = SelectedRow.Group.AlternateRTFColor;
                    }

                }

                // The whole existing content is styled with the item font in black first, so that
                // text added before the load uses that style.
                if (p != null)
                {
                    textBox.SelectAll();
                    textBox.Document.Selection.Font
                        .SetGdiFont(p);
                    textBox.Document.Selection.Font.ForeColor = (TextColor)c;
                }

                // Without a group font, plain text falls back to the item font from Appearance.
                if (rtfdefault == null)
                    rtfdefault = Appearance.ItemFont;


                // RTF or saved document state is loaded as it is; anything else is treated as
                // plain text and wrapped in RTF built from the chosen font.
                if (text.Length > 0 && (Zaldaren.Text.DocumentStateHelper.IsRtf(text) || Zaldaren.Text.DocumentStateHelper.IsDocument(text)))
                    textBox.LoadRtfOrState(text);
                else
                {
                    // The point size is truncated to an integer, so a 9.75 point font is written
                    // as size 9; the text is centred.
                    string rtf = ConstantFontTextBox.TextToRtf(text, rtfdefault.Name, TextAlign.Center, (int)rtfdefault.SizeInPoints, rtfdefaultcolor, rtfdefault.Bold, rtfdefault.Underline, rtfdefault.Italic);
                    textBox.LoadRtfOrState(rtf);
                }



                // The order matters: the box is shown and focused before the shown event,
                // enteringEditMode is cleared only after the handlers have run, and the caret
                // moves to the end.
                textBox.LayoutBounds = textBox.ClientRectangle;
                textBox.Show();
                textBox.BringToFront();
                textBox.Focus();
                RaiseTextBoxEvent(true);
                enteringEditMode = false;
                textBox.Select(textBox.Text.Length, 0);
                // Clearing the undo history stops Ctrl+Z from undoing the load itself.
                ClearUndo();
                
                // A synchronous Refresh repaints the list immediately with the editor in place.
                list.Refresh();
            }
            catch
            { }
        }

        private void ClearUndo()
        {
            textBox.ClearUndo();
        }


        /// <summary>
        /// UpdateGrid clears this after rebuilding rows; if it is set again while the selection is
        /// restored or focus returns, UpdateGrid opens that item for editing as its last step.
        /// </summary>
        internal GridListItem NullItemToEdit { get; set; }

        /// <summary>
        /// Only logs when validation has been cancelled; the result of base validation is left
        /// unchanged.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel)
            {
                Loggers.GridList.LogInformation("Validation Cancelled (ControlType: {ControlType})", GetType().FullName);
            }
        }

        #region helper combobox functions
        /// <summary>
        /// Fits the combo inside the owning cell: width minus 3, shifted 1 pixel right, centred
        /// vertically. A cell 120 wide at x 50 in a 23-pixel row with a 21-pixel combo gives width
        /// 117, left 51 and top 1. The drop-down may be up to 100 pixels wider than the combo.
        /// </summary>
        internal void PositionComboBox(GridListItem owner)
        {
            combo.Width = owner.Width - 3;
            combo.Left = owner.Left + 1;
            combo.Top = (owner.Height - combo.Height) / 2;

            MetroComboBox m = combo as MetroComboBox;
            if (m != null)
            {
                m.MaxDropDownWidth = combo.Width + 100;
            }
        }

        /// <summary>
        /// Closes the text box unless a rebuild is running. Focus first moves to the host row or
        /// header, so that removing the box does not push focus out of the grid. Hiding the box
        /// fires textBox_VisibleChanged, which writes the value back. After that come the empty-row
        /// check during a commit, the hidden event, and a reset of itemwascreated. When the box has
        /// no parent, only the commit check runs. The list is invalidated in both cases.
        /// </summary>
        internal void HideTextBox()
        {
            // Visibility is captured before the box is detached and hidden, so the commit check
            // afterwards knows whether an edit was actually open.
            bool visible = textBox.Visible;
            if (textBox.Parent != null && !updating)
            {
                if (textBox.Parent != null)
                {
                    if (ContainsFocus)
                        textBox.Parent.Focus();
                    textBox.Parent.Controls.Remove(textBox);
                }

                textBox.Hide();

                if (committing && visible)
                    CheckCurrentRowForDeleteNull();

                RaiseTextBoxEvent(false);
                itemwascreated = false;
            }
            else if ((committing && !updating) && visible)
                CheckCurrentRowForDeleteNull();

            list.Invalidate(true);
        }

        /// <summary>
        /// Returns the row in the current list whose item ID matches that of the sender's row,
        /// falling back to sender.Row. This covers a sender whose Row is not the instance now held
        /// by the list.
        /// </summary>
        private GridListRowBase FindCurrentRowForItem(GridListItem sender)
        {
            foreach (GridListRowBase r in Rows)
            {
                if(r.Item != null && sender.Row.Item != null)
                if( r.Item.ID == sender.Row.Item.ID)
                    return r;
            }
            return sender.Row;
        }

        /// <summary>
        /// Fills and shows the shared combo for a cell whose value is editable; a cell with no
        /// value object gets nothing. Enum values are wrapped in EnumItem, and the one equal to the
        /// current value is preselected. Other values are added as they are and selected if the
        /// list contains the current value. When the left mouse button is down, meaning a click
        /// opened it, the drop-down opens at once.
        /// </summary>
        internal void ShowComboBox(GridListItem sender)
        {
            GridListRowBase r = FindCurrentRowForItem(sender);
            if (sender.Value != null)
            {
                if (!sender.Value.Editable)
                    return;

                combo.Items.Clear();
                combo.Tag = sender;
                // The combo stays hidden while it is parented, positioned and filled, and appears
                // only at Show.
                combo.Visible = false;
                r.Controls.Add(combo);
                PositionComboBox(sender);
                combo.UseWaitCursor = false;

                object[] values = sender.Value.ComboValues;
                object current = sender.Value.Value;

                if (values != null)
                {
                    foreach (object v in values)
                    {
                        if (v is Enum)
                        {
                            EnumItem e = new EnumItem(v, (string)null, true);
                            combo.Items.Add(e);

                            if (current != null && v.Equals(current))
                                combo.SelectedItem = e;
                        }
                        else
                        {
                            combo.Items.Add(v);
                        }
                    }

                    if (current != null)
                        if (combo.Items.Contains(current))
                            combo.SelectedItem = current;
                }

                combo.Show();
                combo.Focus();

                Loggers.GridList.LogInformation("ShowComboBox");
                if (Control.MouseButtons == MouseButtons.Left)
                {
                    combo.DroppedDown = true;
                    Loggers.GridList.LogInformation("Dropped Down: {DroppedDown}", combo.DroppedDown);
                }
            }
        }

        /// <summary>
        /// Acts only when the combo is attached to a cell and visible. It writes the selection
        /// back: the wrapped Value for an IMetroComboBoxItem, otherwise the selected object, or
        /// null when nothing is selected. It then hides and detaches the combo and runs the
        /// empty-row handling.
        /// </summary>
        internal void HideComboBox()
        {
            if (combo.Tag is GridListItem)
                if (combo.Visible)
                {
                    GridListItem item = combo.Tag as GridListItem;

                    if (item.Value != null)
                    {
                        IMetroComboBoxItem m = combo.SelectedItem as IMetroComboBoxItem;
                        if (m != null)
                            item.Value.Value = m.Value;
                        else
                            item.Value.Value = combo.SelectedItem;
                    }

                    combo.Hide();

                    if (item.Row.Controls.Contains(combo))
                        item.Row.Controls.Remove(combo);

                    ComboBoxHidden(item);
                }
        }

        /// <summary>
        /// Does nothing, not even the ComboHidden event, when no group or project is bound. When
        /// the combo closed with no selection and the row has an item, the item is removed from its
        /// group, provided the row no longer holds focus and agrees to the deletion. The bound
        /// group is used in single-group mode, the row's own group in project mode. The row is then
        /// cleared.
        /// </summary>
        private void ComboBoxHidden(GridListItem item)
        {
            if (Group == null && Project == null)
                return;

            if (!combo.Visible && combo.SelectedItem == null)
            {
                GridListRow row = item.Row as GridListRow;
                if (row != null
                    && row.Item != null
                    && !row.ContainsFocus
                    && row.ShouldDeleteNullItem())
                {
                    (Group ?? row.Group).RemoveItem(row.Item);
                    row.Item = null;
                    row.Values = null;
                }
            }

            RaiseComboBoxHiddenEvent();
        }



        #endregion
        #region helper spinner functions
        /// <summary>
        /// Places the spinner in the cell and sets its range from the column. Cells under 100
        /// pixels wide are filled minus 3 pixels; wider cells get a fixed 60-pixel spinner centred
        /// in them, so a 150-wide cell at x 200 puts it at x 245. The spinner is parented before
        /// the editability check, and a read-only value leaves it added but not shown.
        /// </summary>
        internal void ShowSpinner(GridListItem sender)
        {
            spinner.Tag = sender;
            if (sender.Width < 100)
            {
                spinner.Width = sender.Width - 3;
                spinner.Left = sender.Left + 1;
            }
            else
            {
                spinner.Width = 60;
                spinner.Left = sender.Left + ((sender.Width - spinner.Width) / 2);
            }
            spinner.Top = (sender.Height - spinner.Height) / 2;

            spinner.Maximum = sender.Column.MaxSpinnerValue;
            spinner.Minimum = sender.Column.MinSpinnerValue;

            sender.Row.Controls.Add(spinner);

            if (sender.Value != null)
            {
                if (!sender.Value.Editable)
                    return;

                object o = sender.Value.Value;
                // Only int, float and double values are copied into the spinner; any other type
                // leaves the value from the previous edit.
                if (o is int)
                    spinner.Value = (int)sender.Value.Value;
                else if (o is Single)
                    spinner.Value = (Single)sender.Value.Value;
                else if (o is double)
                    spinner.Value = (double)sender.Value.Value;
            }

            spinner.Show();
            spinner.SelectNextControl(spinner, true, false, false, false);
        }

        /// <summary>
        /// Writes the spinner value back cast to int, which drops any fraction, then hides and
        /// detaches the spinner and routes focus back to the cell, so the grid regains keyboard
        /// handling.
        /// </summary>
        internal void HideSpinner()
        {
            if (spinner.Tag is GridListItem)
                if (spinner.Visible)
                {
                    GridListItem item = spinner.Tag as GridListItem;

                    if (item.Value != null)
                        item.Value.Value = (int)spinner.Value;

                    spinner.Hide();

                    if (item.Row.Controls.Contains(spinner))
                        item.Row.Controls.Remove(spinner);

                    NotifyFocus(item);
                }
        }
        #endregion
        #region selection and key functions
        /// <summary>
        /// Selecting a row clears every other row's selected flag, which ends any multi-selection,
        /// and moves the Shift anchor to the new row. A value that is not a child of the list
        /// leaves selectedRow null. The old and new group headers are repainted, focus is routed
        /// through NotifyFocus and the row is scrolled into view.
        /// </summary>
        public GridListRowBase SelectedRow
        {
            get { return selectedRow; }
            set
            {
               
                if (value == selectedRow)
                    return;

                // With AllowNullSelection off, assigning null is ignored and the current selection
                // stays.
                if (!AllowNullSelection && value == null)
                {
                    return;
                }

                GridListRowBase oldrow = selectedRow;
                selectedRow = null;
                shiftSelectedRow = null;

                foreach (Control control in list.Controls)
                {
                    if (control is GridListRowBase)
                    {
                        GridListRowBase row = control as GridListRowBase;
                        bool selected = row == value;
                        row.NotifyRowSelected(selected);

                        if (selected)
                        {
                            selectedRow = row;
                            lastSelectedItem = selectedRow.Item;
                            if (selectedRow.Header != null)
                                selectedRow.Header.Invalidate();
                            
                            shiftSelectedRow = selectedRow;
                        }
                    }
                }

                if (oldrow != null && oldrow.Header != null)
                    oldrow.Header.Invalidate();

                if (selectedRow != null)
                    NotifyFocus(selectedRow);

                EnsureSelectedRowVisible();
            }
        }
        #endregion
        #region focus functions

        /// <summary>
        /// Central handler through which clicks, tabbing and selection reach the grid. It acts when
        /// the sender differs from the focused control, or when the same control is clicked again
        /// during mouse-up. The old cell is deselected and the new one selected, and for a cell its
        /// position among the visible items is stored for tabbing. The editors close unless this is
        /// a mouse-up inside the already selected row. The selected rows are updated and
        /// SelectedItemChanged is raised, even when the row stays the same.
        /// </summary>
        public void NotifyFocus(object sender)
        {
            if (sender != focusedControl || (sender == focusedControl && InMouseUp))
            {
                GridListRowBase row = null;
                //deselect
                if (focusedControl is GridListItemBase)
                    (focusedControl as GridListItemBase).NotifyItemSelected(false);

                //select
                if (sender is GridListItemBase)
                {
                    (sender as GridListItemBase).NotifyItemSelected(true);
                    row = (sender as GridListItemBase).Row;

                    if (selectedRow != null)
                    {
                        // The item of the row being left is remembered before selectedRow changes.
                        lastSelectedItem = selectedRow.Item;
                    }

                    if (sender is GridListItem)
                    {
                        GridListRow r = row as GridListRow;
                        ArrayList items = r.VisibleItems;
                        // The cell's position among the row's visible items is stored so that
                        // PerformTab can continue from it.
                        r.selectedItemIndex = items.IndexOf(sender);
                    }
                }
                else if (sender is GridListGroupHeader)
                {
                    row = sender as GridListRowBase;
                    if (SelectedRow is GridListRow)
                    {
                        // A locked group header cannot take focus away from an item row; the early
                        // return also leaves focusedControl unchanged.
                        if ((sender as GridListGroupHeader).Locked)
                            return;
                    }
                }
                else if (sender is GridListRowBase)
                {
                    row = sender as GridListRowBase;
                }

                
                // A mouse-up inside the row that is already selected keeps its open editor, so
                // clicking within the cell being edited does not close it.
                if (!InMouseUp || row != selectedRow)
                {
                    HideTextBox();
                    HideComboBox();
                    HideSpinner();
                }

                if (row != null)
                {
                    // A mouse-up reapplies selection even to the same row, which is what lets
                    // Control-click toggle a row on release.
                    if (selectedRow != row || InMouseUp)
                    {
                        selectedRow = row;
                        NotifySelectedRows();
                        EnsureSelectedRowVisible();
                    }
                    OnSelectedItemChanged();
                }
            }
            // Recorded even when nothing changed, so the next call compares against the latest
            // sender.
            focusedControl = sender;
        }

        public bool InMouseUp
        {
            get;
            set;
        }
        public bool InMouseDown
        {
            get;
            set;
        }
        

        #endregion
        #region multiselect and checkbox functions

        /// <summary>
        /// True only when multi-select is allowed, an anchor exists and Shift is the only modifier
        /// held; Shift together with Control does not count.
        /// </summary>
        private bool IsMultiSelect
        {
            get
            {
                bool multi = false;
                if (allowMultiSelect && shiftSelectedRow != null)
                    if (ModifierKeys == Keys.Shift)
                        multi = true;

                return multi;
            }
        }

        /// <summary>
        /// True when Control is the only modifier held and Control multi-select is enabled.
        /// </summary>
        private bool IsControlMultiSelect
        {
            get
            {
                bool multi = false;
                if (allowControlMultiSelect)
                    if (ModifierKeys == Keys.Control)
                        multi = true;

                return multi;
            }
        }

        /// <summary>
        /// True when pressing the mouse on a row that is already selected while an anchor exists,
        /// so that a mouse-down does not collapse the current selection to one row.
        /// </summary>
        protected virtual bool IsInMultiSelection
        {
            get
            {
                if (allowMultiSelect && shiftSelectedRow != null)
                    if (!InMouseUp && selectedRow.Selected)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Applies one of three selection modes. With Shift, the rows between the anchor and the
        /// current row are selected and all others cleared; anchor index 2 and current index 5
        /// select rows 2 to 5. With Control, a group header toggles at once, and an item row
        /// toggles only on mouse-up. Otherwise only the current row stays selected and becomes the
        /// new anchor. Finally a selected group header can pull in its items.
        /// </summary>
        private void NotifySelectedRows()
        {
            ArrayList rows = Rows;
            if (IsMultiSelect)
            {
                int one = rows.IndexOf(shiftSelectedRow);
                int two = rows.IndexOf(selectedRow);

                int start = one;
                int end = two;

                // A missing anchor or current row gives -1, and the range update is skipped.
                if (one > -1 && two > -1)
                {
                    if (one > two)
                    {
                        start = two;
                        end = one;
                    }

                    // iterate all rows
                    for (int i = 0; i < rows.Count; i++)
                    {
                        if (rows[i] is GridListRowBase row)
                            row.NotifyRowSelected((i >= start && i <= end));
                    }
                }
            }
            else if (!IsInMultiSelection)
            {
                if(IsControlMultiSelect)
                {
                    if(selectedRow is GridListGroupHeader sel)
                    {
                        // A header toggles on mouse-down as well and is repainted at once.
                        selectedRow.NotifyRowSelected(!selectedRow.Selected);
                        selectedRow.Invalidate();
                    }
                    else
                    {
                        if(InMouseUp)
                            selectedRow.NotifyRowSelected(!selectedRow.Selected);
      
                    }
                }
                else
                {
                    foreach (GridListRowBase row in rows)
                    {
                        row.NotifyRowSelected(row == selectedRow);
                    }
        
                    shiftSelectedRow = selectedRow;
                }
            }

            // here select all items in the group.
            if(SelectChildrenWithGroupHeader)
            {
                if(selectedRow is GridListGroupHeader h)
                {
                    SelectChildren(h);
                }
            }
        }

        /// <summary>
        /// Selects every row whose item belongs to the header's group; items are matched with
        /// List.Contains. When Control is held and any of those rows is already selected, nothing
        /// is selected.
        /// </summary>
        public void SelectChildren(GridListGroupHeader header)
        {
            if((header != null) && (header.Group != null))
            {
                List<IGridListItem> items = new List<IGridListItem>(header.Group.GridListItems);

                ArrayList rows = this.Rows;
                List<GridListRowBase> selekcija = new List<GridListRowBase>();

                foreach (GridListRowBase row in rows)
                {
                    if(items.Contains(row.Item))
                    {
                        if(row.Selected && ModifierKeys == Keys.Control)
                        {
                            selekcija.Clear();
                            break;
                        }
                        selekcija.Add(row);
                    }

                }

                foreach (GridListRowBase row in selekcija)
                {
                    row.NotifyRowSelected(true);
                }
            }
        }

        /// <summary>
        /// Works as a toggle for the group's item rows: if some are unselected, all are selected
        /// through SelectChildren; if all are selected, all are cleared. With 5 rows and 3
        /// selected, all 5 become selected; with 5 of 5 selected, all are cleared.
        /// </summary>
        public void DeselectChildren(GridListGroupHeader header)
        {
            if((header != null) && (header.Group != null))
            {
                List<GridListRowBase> sel = new List<GridListRowBase>();

                List<IGridListItem> items = new List<IGridListItem>(header.Group.GridListItems);

                ArrayList rows = this.Rows;
                int num = 0;
                foreach (GridListRowBase row in rows)
                {
                    if(row.Item != null)
                    {
                        if(items.Contains(row.Item))
                        {
                            if(row.Selected)
                                sel.Add(row);
                            num++;
                        }
                    }
                }

                if(sel.Count < num)
                {
                    SelectChildren(header);
                }
                else
                {
                    foreach (GridListRowBase row in sel)
                    {
                        row.NotifyRowSelected(false);
                    }
                }
            }
        }

        #region radio button functions
        /// <summary>
        /// Makes a radio column exclusive across the whole list: the column's position in Columns
        /// is found, and that value is set to false in every other row with an item of a different
        /// ID. If the column is not found, position 0 is used. Values are read as a ThreadSafeList
        /// whose order is assumed to match Columns.
        /// </summary>
        internal void NotifyRadioChecked(GridListItem sender)
        {
            int column = 0;
            int col = 0;
            foreach (var c in Columns)
            {
                if (c == sender.Column)
                {
                    column = col;
                    break;
                }
                col++;
            }

            foreach (Control c in list.Controls)
            {
                if (c is GridListRow)
                {
                    var row = c as GridListRow;

                    if (row != sender.Row)
                        if (row.Item != null)
                            if (row.Item.ID != sender.Row.Item.ID)
                            {
                                var cv = ((ThreadSafeList<GridListItemValue>)row.Item.Values).AsReadOnly();
                                cv[column].Value = false;
                            }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Selects every item row through SelectedItems. Clearing focusedControl first makes
        /// NotifyFocus treat the first item passed as a change, and SelectedItemChanged is raised
        /// once more at the end.
        /// </summary>
        public void SelectAll()
        {
            SelectedItems = Items;
            focusedControl = null;

            foreach (var item in SelectedItems)
            {
               NotifyFocus(item);
            }
            OnSelectedItemChanged();
        }

        /// <summary>
        /// Maps a cell or header cell to the row that owns it, maps a row to itself, and returns
        /// null for anything else.
        /// </summary>
        private static GridListRowBase RowFromControl(object sender)
        {
            GridListRowBase row = null;
            if (sender is GridListItem || sender is GridListHeaderItem)
                row = (sender as GridListItemBase).Row;
            else if (sender is GridListRowBase)
                row = sender as GridListRowBase;
            return row;
        }

        // dragging ..

        internal void NotifyDisplayDragging(object sender, bool dragging, bool top)
        {
            // Shows the drop indicator on the hovered row. The row just above the selected block
            // and the row just below it are found first. Hovering the row above forces the
            // indicator to its top edge, and hovering the row below forces it to the bottom edge,
            // so a drop next to the selection still moves it. With rows 4 and 5 selected, row 3
            // shows a line above it and row 6 a line below it.
            GridListRowBase row = RowFromControl(sender);

            ArrayList rows = Rows;
            GridListRowBase beforeSelected = null;
            GridListRowBase afterSelected = null;

            GridListRowBase previous = null;
            foreach (GridListRowBase r in rows)
            {
                if (r.Selected)
                {
                    if (beforeSelected == null)
                        beforeSelected = previous;
                }
                else
                {
                    if (previous != null)
                    {
                        if (previous.Selected)
                        {
                            afterSelected = r;
                            break;
                        }
                    }
                }
                previous = r;
            }

            if (row == beforeSelected && !(row is GridListGroupHeader))
                top = true;
            else if (row == afterSelected && !(row is GridListGroupHeader))
                top = false;

            // Stored for EndDragDrop, which inserts above the target when this is true.
            dragDropTop = top;
            Loggers.GridList.LogInformation("TOP: {DragDropTop} SENDER: {SenderRowIndex}", top, row.Index);


            // Only the hovered row shows the indicator, and not when it is itself selected; all
            // other rows clear theirs.
            foreach (GridListRowBase r in rows)
                if (r == row && !r.Selected)
                    r.NotifyRowDragging(dragging, top);
                else
                    r.NotifyRowDragging(false, top);
        }

        /// <summary>
        /// Shows where a dragged group would land. Hovering the dragged group itself gives no drop
        /// effect. Otherwise the indicator goes above the target group's first row when the pointer
        /// is in the upper half of the group's span, and below its last row when it is lower; for a
        /// group from y 100 to 200, a pointer at 130 gives top. A target right after the dragged
        /// group is forced to bottom, and one right before it to top, so the drop moves the group.
        /// </summary>
        internal void NofityDisplayDraggingGroup(object sender, bool dragging, DragEventArgs drgevent)
        {
            GridListRowBase row = RowFromControl(sender);
            GroupDragData d = (GroupDragData)drgevent.Data.GetData(typeof(GroupDragData));

            if (d.Group == row.Group)
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }


            GridListRowBase rowTop = null;
            GridListRowBase rowBottom = null;
            GetTopBottomRowsInGroup(row, out rowTop, out rowBottom);

            bool top = false;
            GridListRowBase useRow = rowBottom;

            Point mouse = new Point(drgevent.X, drgevent.Y);
            Point client = list.PointToClient(mouse);

            if (client.Y < rowTop.Top + (rowBottom.Bottom - rowTop.Top) / 2)
            {
                top = true;
                useRow = rowTop;
            }

            GridListGroupHeader selectedgroupheader = GroupHeaderFromIGridListGroup(d.Group);

            if (row.Header.GroupIndex == selectedgroupheader.GroupIndex + 1)
            {
                top = false;
                useRow = rowBottom;
            }
            else if (row.Header.GroupIndex == selectedgroupheader.GroupIndex - 1)
            {
                top = true;
                useRow = rowTop;
            }

            foreach (GridListRowBase r in Rows)
                if (r == useRow && !r.Selected)
                    r.NotifyRowDragging(dragging, top);
                else
                    r.NotifyRowDragging(false, top);

            dragDropTop = top;
        }

        /// <summary>
        /// Clears the column width cache, pushes the columns to the header and rebuilds all rows.
        /// </summary>
        internal void NotifyColumnsChanged()
        {
            cachedWidth = -1;
            header.Columns = Columns;
            UpdateGrid();
        }

        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// Lets row controls raise this control's DoubleClick event.
        /// </summary>
        internal void InvokeDoubleClick()
        {
            OnDoubleClick(EventArgs.Empty);
        }

        public event ItemsMovedEventHandler ItemsMoved;
        public event EventHandler MoveBeginning;
        public event GroupMovedEventHandler GroupMoved;

        /// <summary>
        /// Passed to RichTextBoxDisplayed both when the editor opens and when it closes.
        /// </summary>
        public sealed class RichTextBoxDisplayedEventArgs : EventArgs
        {
            /// <summary>
            /// On a close event, setting Cancel makes RaiseTextBoxEvent return false, and callers
            /// that check it keep the editor open.
            /// </summary>
            public bool Cancel;
            /// <summary>
            /// True when the current edit created a new item in the group through EnsureItemExists.
            /// </summary>
            public bool ItemWasCreated;
            private ITextControl rtb;
            private bool show = true;

            public RichTextBoxDisplayedEventArgs(ITextControl richTextBox, bool show)
            {
                this.rtb = richTextBox;
                this.show = show;
            }

            /// <summary>
            /// Null for close events, so handlers get the control only when it is being shown.
            /// </summary>
            public ITextControl TextControl
            {
                get
                {
                    if (show)
                        return rtb;
                    return null;
                }
            }

            /// <summary>
            /// Hiding the control fires the grid's VisibleChanged handler, which writes the edited
            /// value back.
            /// </summary>
            public void Commit()
            {
                if (rtb != null)
                    rtb.Control.Hide();
            }
        }

        public sealed class ItemsMovedEventArgs : EventArgs
        {
            public ItemMovedInfo[] ItemsMoved;
        }

        public sealed class GroupMovedEventArgs : EventArgs
        {
            public IGridListGroup Group;
            public int GroupIndex;
        }

        /// <summary>
        /// Describes the position of each item after a move; CompareTo orders by index within the
        /// group only, ignoring the group, and expects another ItemMovedInfo.
        /// </summary>
        public sealed class ItemMovedInfo : IComparable
        {
            public IGridListItem Item;
            public int NewIndexWithinGroup;
            public IGridListGroup NewGroup;

            public int CompareTo(object obj)
            {
                int i = (obj as ItemMovedInfo).NewIndexWithinGroup;
                if (NewIndexWithinGroup > i)
                    return 1;
                else if (NewIndexWithinGroup < i)
                    return -1;
                return 0;
            }
        }

        /// <summary>
        /// Orders rows by Index; when either side is not a row, the result is equal. The Rows
        /// property uses it.
        /// </summary>
        private sealed class indexComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                GridListRowBase g = x as GridListRowBase;
                GridListRowBase g2 = y as GridListRowBase;
                if (x != null && y != null)
                {
                    if (g.Index < g2.Index)
                        return -1;
                    else if (g.Index > g2.Index)
                        return 1;
                }
                return 0;
            }
        }

        private sealed class controlComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                int i = 0;
                if ((x as Control).Top < (y as Control).Top)
                    i = -1;
                else if ((x as Control).Top < (y as Control).Top)
                    i = 1;
                return i;
            }
        }

        /// <summary>
        /// The base Padding is hidden from the designer and made read-only; the one-pixel border
        /// comes from DockPadding set in the constructor.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get { return base.Padding; }
        }

        /// <summary>
        /// Clipboard commands apply only to the open text editor and need a non-empty selection;
        /// CanCopy uses the same test.
        /// </summary>
        [Browsable(false)]
        public bool CanCut
        {
            get { return TextBox.Visible && TextBox.Document.Selection.Length > 0; }
        }
        [Browsable(false)]
        public bool CanCopy
        {
            get { return CanCut; ; }
        }
        [Browsable(false)]
        public bool CanPaste
        {
            get { return TextBox.Visible && TextBox.CanPaste; }
        }


        public bool EditableGroupHeaders
        {
            get { return editablegroupheaders; }
            set { editablegroupheaders = value; }
        }

        public bool ShowScrollbar
        {
            get { return scrollbar.Visible; }
            set { scrollbar.Visible = value; }
        }

        public bool ShowItemLinks
        {
            get { return showItemLinks; }
            set { if (showItemLinks != value) { showItemLinks = value; Invalidate(); } }
        }

        public bool SmallListMode { get; set; }

        /// <summary>
        /// Panel width for which cachedWidths was computed; -1 forces a recompute, and
        /// NotifyColumnsChanged resets it.
        /// </summary>
        private int cachedWidth = -1;
        private int[] cachedWidths = new int[0];

        /// <summary>
        /// Recomputed only when the panel width changes. The numbering column and every visible
        /// Fixed or Auto column are taken from the width, and Auto columns are first measured from
        /// their title in the header font plus 15 pixels. Stretch columns share the rest equally. A
        /// panel of 500 with numbering 30, a fixed 100, an auto 70 and two stretch columns gives
        /// 150 each. Hidden columns keep their own Width in the array, and an unknown width type
        /// throws.
        /// </summary>
        public int[] ColumnWidths
        {
            get
            {
                if (panelList.ClientSize.Width == cachedWidth)
                    return cachedWidths;

                cachedWidth = panelList.ClientSize.Width;

                if (Columns == null)
                    return new int[0];

                int available = panelList.ClientSize.Width;

                if (NumberingStyle != GridListNumberingStyle.None)
                    available -= NumberingWidth;

                int stretchcount = 0;
                foreach (GridListColumn c in Columns)
                {
                    if (c.Visible)
                    {
                        if (c.WidthType == GridListColumnWidthType.Auto)
                        {
                            GdiFont p = Appearance.HeaderItemFont;
                            using (Font f = new Font(p.Name, p.SizeInPoints))
                                c.Width = TextRenderer.MeasureText(c.Title, f).Width + 15;

                        }

                        switch (c.WidthType)
                        {
                            case GridListColumnWidthType.Fixed:
                            case GridListColumnWidthType.Auto:
                                available -= c.Width;
                                break;
                            case GridListColumnWidthType.Stretch:
                                stretchcount++;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }

                ArrayList arr = new ArrayList();

                foreach (GridListColumn c in Columns)
                {
                    int width = c.Width;

                    // The share is truncated: three stretch columns sharing 301 pixels get 100
                    // each, and the remaining pixel is not handed out.
                    if (c.WidthType == GridListColumnWidthType.Stretch && c.Visible)
                        width = (int)((1F / stretchcount) * available);

                    arr.Add(width);
                }
                cachedWidths = (int[])arr.ToArray(typeof(int));
                return cachedWidths;
            }
        }

        /// <summary>
        /// A new list of every row control on each call, hidden rows included, sorted by Index.
        /// Callers use positions in it interchangeably with row Index values.
        /// </summary>
        internal ArrayList Rows
        {
            get
            {
                ArrayList controls = new ArrayList();
                foreach (Control c in list.Controls)
                {
                    if (c is GridListRowBase)
                        controls.Add(c);
                }

                indexComparer comp = new indexComparer();
                controls.Sort(comp);
                return controls;
            }
        }

        /// <summary>
        /// Replacing the combo unhooks and disposes the old one and hooks the same three handlers
        /// on the new one.
        /// </summary>
        public ComboBox ComboBox
        {
            get
            {
                return combo;
            }
            set
            {
                if (combo != value)
                {
                    if (combo != null)
                    {
                        combo.SelectionChangeCommitted -= new EventHandler(combo_SelectionChangeCommitted);
                        combo.LostFocus -= new EventHandler(combo_LostFocus);
                        combo.Leave -= new EventHandler(combo_Leave);
                        combo.Dispose();
                    }

                    combo = value;

                    if (combo != null)
                    {
                        combo.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
                        combo.LostFocus += new EventHandler(combo_LostFocus);
                        combo.Leave += new EventHandler(combo_Leave);
                    }

                }
            }
        }

        /// <summary>
        /// Replacing the editor unbinds and disposes the old one; BindTextBox then configures and
        /// hides the new one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConstantFontTextBox TextBox
        {
            get { return textBox; }
            set
            {
                if (textBox != value)
                {
                    if (textBox != null)
                    {
                        UnbindTextBox(textBox);
                        textBox.Dispose();
                    }

                    textBox = value;

                    if (textBox != null)
                        BindTextBox(textBox);
                }
            }
        }

        public MetroNumericUpDown Spinner
        {
            get
            {
                return spinner;
            }
            set
            {
                if (spinner != value)
                {
                    if (spinner != null)
                    {
                        spinner.LostFocus -= new EventHandler(spinner_LostFocus);
                        spinner.ValueChanged -= new EventHandler(spinner_ValueChanged);
                        spinner.Dispose();
                    }

                    spinner = value;

                    if (spinner != null)
                    {
                        spinner.LostFocus += new EventHandler(spinner_LostFocus);
                        spinner.ValueChanged += new EventHandler(spinner_ValueChanged);
                    }

                }
            }
        }

        GridListColumn[] gridlistcolumns;
        /// <summary>
        /// Each assignment sets the back-reference of every column to this grid, but the header is
        /// updated only when the array reference changes. Existing rows keep the old columns until
        /// the grid is rebuilt, for example through NotifyColumnsChanged.
        /// </summary>
        public GridListColumn[] Columns
        {
            get { return gridlistcolumns; }
            set
            {
                bool columnschanged = gridlistcolumns != value;
                gridlistcolumns = value;

                if (gridlistcolumns != null)
                    foreach (GridListColumn c in gridlistcolumns)
                        c.GridList = this;

                if (columnschanged)
                    header.Columns = value;
            }
        }

        IGridListProject project;
        /// <summary>
        /// Project and Group exclude each other: binding a project clears the group and the
        /// selection state, then rebuilds.
        /// </summary>
        public IGridListProject Project
        {
            get { return project; }
            set
            {
                if (value != project)
                {
                    UnBind();
                    project = value;
                    group = null;
                    UpdateGrid();
                }
            }
        }

        /// <summary>
        /// Drops every reference to the previous data's rows and items, so that nothing from the
        /// old binding is restored or compared against.
        /// </summary>
        private void UnBind()
        {
            lastSelectedItem = null;
            selectedRow = null;
            shiftSelectedRow = null;
            focusedControl = null;
        }

        IGridListGroup group;
        /// <summary>
        /// Binding a group clears the project. UpdateGrid runs even when the same group is assigned
        /// again, so reassigning it works as a refresh.
        /// </summary>
        public IGridListGroup Group
        {
            get { return group; }
            set
            {
                if (value != group)
                {
                    UnBind();
                    group = value;
                    project = null;
                }
                UpdateGrid();
            }
        }

        /// <summary>
        /// Assigning null clears the selection. Otherwise the row whose item has the same ID, not
        /// necessarily the same object, is selected and focused when the grid has focus. If no row
        /// matches, the selection is unchanged, but SelectedItemChanged can still fire, because the
        /// change was decided by reference beforehand.
        /// </summary>
        public IGridListItem SelectedItem
        {
            get
            {
                IGridListItem i = null;
                if (selectedRow != null)
                    i = selectedRow.Item;
                return i;
            }
            set
            {
                bool selectedItemChanged = false;
                if (value == null)
                {
                    if (selectedRow != null)
                        selectedItemChanged = true;
                    SelectedRow = null;
                }
                else
                {
                    if (selectedRow == null || (selectedRow != null && selectedRow.Item != value))
                        selectedItemChanged = true;

                    foreach (Control c in list.Controls)
                    {
                        if (c is GridListRowBase)
                        {
                            GridListRowBase row = c as GridListRowBase;
                            bool selected = false;

                            if (row.Item != null)
                                selected = row.Item.ID == value.ID;

                            if (selected)
                            {
                                SelectedRow = row;
                                SelectedRow.NotifyRowSelected(true);

                                if (ContainsFocus)
                                    SelectedRow.Focus();

                                break;
                            }
                        }
                    }
                }

                if (selectedItemChanged)
                    OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// The column of the focused cell, or null when focus is on a row or a group header.
        /// </summary>
        public GridListColumn SelectedColumn
        {
            get
            {
                if (focusedControl is GridListItemBase g)
                    return g.Column;
                return null;
            }
        }


        /// <summary>
        /// The getter returns the items of selected item rows in row order, leaving out group
        /// headers and blank rows. The setter marks exactly the item rows whose item is in the
        /// collection; it leaves group headers, selectedRow and the Shift anchor untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridListItemCollection SelectedItems
        {
            get
            {
                ArrayList rows = Rows;
                GridListItemCollection items = new GridListItemCollection();

                foreach (GridListRowBase row in rows)
                {
                    if (row is GridListRow)
                    {
                        if (row.Selected)
                            if (row.Item != null)
                                items.Add(row.Item);
                    }
                }
                return items;
            }
            set
            {
                foreach (GridListRowBase row in Rows)
                {
                    if (row is GridListRow)
                    {
                        row.NotifyRowSelected(value.Contains(row.Item));
                    }
                }
            }
        }
        /// <summary>
        /// The selected item rows in row order, including blank rows that have no item.
        /// </summary>
        private GridListRow[] SelectedGridListRows
        {
            get
            {
                ArrayList rows = Rows;
                ArrayList selectedrows = new ArrayList();

                foreach (GridListRowBase row in rows)
                {
                    if (row is GridListRow)
                    {
                        if (row.Selected)
                            selectedrows.Add(row);
                    }
                }
                return (GridListRow[])selectedrows.ToArray(typeof(GridListRow));
            }
        }


        /// <summary>
        /// Every item in row order across all groups, including items in collapsed groups, whose
        /// rows exist but are hidden; blank rows are skipped.
        /// </summary>
        public GridListItemCollection Items
        {
            get
            {
                GridListItemCollection items = new GridListItemCollection();
                foreach (GridListRowBase row in Rows)
                {
                    if (row is GridListRow)
                    {
                        if (row.Item != null)
                            items.Add(row.Item);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// One group per header row in display order; in single-group mode there are no headers, so
        /// the array is empty.
        /// </summary>
        public IGridListGroup[] Groups
        {
            get
            {
                ArrayList groups = new ArrayList();
                foreach (GridListRowBase row in Rows)
                {
                    if (row is GridListGroupHeader)
                    {
                        groups.Add(row.Group);
                    }
                }
                return (IGridListGroup[])groups.ToArray(typeof(IGridListGroup));
            }
        }
        public IGridListGroup SelectedGroup
        {
            get
            {
                IGridListGroup g = null;
                if (selectedRow != null)
                    g = selectedRow.Group;

                return g;
            }
            // Selects the header whose group is the same object or has the same ID. In
            // single-group mode there are no headers, so nothing happens.
            set
            {
                foreach (Control c in list.Controls)
                {
                    if (c is GridListGroupHeader)
                    {
                        GridListGroupHeader head = c as GridListGroupHeader;
                        if (head.Group == value)
                        {
                            SelectedRow = head;
                            break;
                        }
                        if (head.Group != null && value != null)
                            if (head.Group.ID == value.ID)
                            {
                                SelectedRow = head;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Groups whose header row itself is selected, not the groups of selected items.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IGridListGroup[] ExplicitlySelectedGroups
        {
            get
            {
                var select = new List<IGridListGroup>();
                foreach (var v in Rows)
                {
                    GridListGroupHeader h = v as GridListGroupHeader;
                    if (h != null)
                        if (h.Selected)
                            select.Add(h.Group);
                }
                return select.ToArray();
            }
        }

        /// <summary>
        /// Builds a two-level tree: each header becomes a node, and the item rows that follow it
        /// become its children. Rows before the first header have no parent and are skipped, so
        /// single-group mode returns an empty list.
        /// </summary>
        public List<GridListTreeItem> GetTreeItems()
        {
            List<GridListTreeItem> treeItems = new List<GridListTreeItem>();

            ArrayList rows = Rows;

            GridListTreeItem currentTreeItem = null;

            foreach (var r in rows)
            {
                GridListGroupHeader gridListGroupHeader = r as GridListGroupHeader;

                if (gridListGroupHeader != null)
                {
                    currentTreeItem = new GridListTreeItem(gridListGroupHeader.Selected, gridListGroupHeader.Group, null);
                    treeItems.Add(currentTreeItem);
                }
                else
                {
                    GridListRow item = r as GridListRow;
                    if (item != null && currentTreeItem != null)
                    {
                        currentTreeItem.Children.Add(new GridListTreeItem(item.Selected, null, item.Item));
                    }
                }
            }

            return treeItems;
        }

        public bool ShowHeader
        {
            get { return header.Visible; }
            set { header.Visible = value; }
        }

        GridListNumberingStyle numberingStyle;

        /// <summary>
        /// The header follows the style only when it changes; existing rows keep their numbering
        /// until the next rebuild.
        /// </summary>
        public GridListNumberingStyle NumberingStyle
        {
            get
            {
                return numberingStyle;
            }
            set
            {
                if (numberingStyle != value)
                    header.UseNumbering = (value != GridListNumberingStyle.None);

                numberingStyle = value;
            }
        }

        [Browsable(false)]
        public bool CheckCheckBoxOnClick { get; set; }

        public bool ShowGroupIncludeOption { get; set; }
        public bool ShowGroupIncludeCombo { get; set; }

        GridListDisplayCount displayCountMode = GridListDisplayCount.Unlimited;

        public GridListDisplayCount DisplayCountMode
        {
            get { return displayCountMode; }
            set
            {
                if (displayCountMode != value)
                {
                    displayCountMode = value;
                }
            }
        }

        private bool allowDragDrop = true;

        /// <summary>
        /// Also sets AllowDrop, so the OnDragOver and OnDragDrop overrides receive events only
        /// while dragging is allowed; BeginDragDrop checks the same flag.
        /// </summary>
        public bool AllowDragDrop
        {
            get { return allowDragDrop; }
            set { allowDragDrop = value; AllowDrop = value; }
        }

        public bool AllowBigThumbnail { get; set; }

        public bool AllowControlMultiSelect
        {
            get { return allowControlMultiSelect; }
            set { allowControlMultiSelect = value; }
        }

        public bool SelectChildrenWithGroupHeader
        {
            get { return selectChildrenWithGroupHeader; }
            set { selectChildrenWithGroupHeader = value; }
        }

        
        private bool allowMultiSelect = true;

        public bool AllowMultiSelect
        {
            get { return allowMultiSelect; }
            set { allowMultiSelect = value; }
        }

        /// <summary>
        /// With UseFixedRowCount on, AddBlankItems pads the list with empty rows until it holds
        /// FixedRowCount row controls.
        /// </summary>
        public int FixedRowCount { get; set; }
        public bool UseFixedRowCount { get; set; }

        private string lockedLastGroupCheckText = Zaldaren.Resources.Properties.Resources.DisplayQuizResults;

        /// <summary>
        /// When set, UpdateGrid locks the header of the last group: its rows are numbered with a
        /// bullet, the group cannot be moved, and drags and moves involving its rows are refused.
        /// </summary>
        public bool LastGroupLocked { get; set; }
        public string LockedLastGroupCheckText
        {
            get { return lockedLastGroupCheckText; }
            set { lockedLastGroupCheckText = value; }
        }

        private GridListAppearance appearance = new GridListAppearance();
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridListAppearance Appearance
        {
            get
            {
                return appearance;
            }
            // The previous appearance object is disposed, so code still holding it must not use it
            // after a new one is assigned.
            set
            {
                if (appearance != null)
                    appearance.Dispose();
                appearance = value;
            }
        }


        /// <summary>
        /// True while UpdateGrid rebuilds and while Select restores the selection. It suppresses
        /// SelectedItemChanged, the detaching of the text box, the empty-row check in OnLeave and
        /// the automatic tab in OnEnter.
        /// </summary>
        bool updating;

        private bool allowControlMultiSelect;
        private bool selectChildrenWithGroupHeader;


        #endregion
        #region methods


        internal bool UpdatingGrid
        {
            get { return updating; }
        }

        /// <summary>
        /// Rebuilds every row from the bound project or group. Before clearing, it remembers the
        /// focused control and the selected item IDs and freezes painting. It then disposes the old
        /// rows, stacks new headers and rows top to bottom and restores the scroll offset.
        /// Afterwards it restores the selection by ID, or the selected group, refreshes the include
        /// checkboxes, unfreezes, gives focus back and opens any pending empty item.
        /// </summary>
        public void UpdateGrid()
        {
            // Returns at once while updates are suspended, while hidden (OnVisibleChanged rebuilds
            // on show) and while frozen, which also stops nested calls made during a rebuild.
            if (suspend || Freeze || !Visible)
                return;

            // Only the outermost call clears the form's active control, so that it is not one of
            // the row controls disposed below.
            bool setupdating = updating;

            updating = true;
            try
            {
                if (ParentForm != null)
                    if (ContainsFocus && !setupdating)
                        ParentForm.ActiveControl = null;

                Control controlwithfocus = null;
                // GetFocus returns the window handle focused on this thread; Control.FromHandle
                // maps it to a WinForms control, or null.
                IntPtr focus = user32.GetFocus();
                if (focus != IntPtr.Zero)
                    controlwithfocus = Control.FromHandle(focus);

                Freeze = true;

                list.SuspendLayout();

                //save the current selected row so that the selection can be restored after it is refreshed
                StringCollection itemIDs = new StringCollection();
                // Selected items are remembered by ID because the row controls and possibly the
                // item objects are replaced.
                foreach (IGridListItem item in SelectedItems)
                    itemIDs.Add(item.ID);
                string currentItem = null;
                if (SelectedItem != null)
                    currentItem = SelectedItem.ID;

                IGridListGroup currentGroup = SelectedGroup;

                // When the selected row's group header is itself selected, the multi-item restore
                // is skipped, leaving either the single item or the group to be restored.
                if (SelectedRow != null)
                    if (SelectedRow.Header != null)
                        if (selectedRow.Header.Selected)
                        {
                            itemIDs = null;
                        }


                // Holds the group being built, so that a failure can be logged with its type.
                IGridListGroup error = null;
                try
                {
                    ArrayList old = new ArrayList(list.Controls);

                    // Active focus is moved to the header before the rows are cleared, so it does
                    // not stay on a row about to be disposed.
                    if (ActiveControl != null)
                        ActiveControl = header;

                    list.Controls.Clear();

                    foreach (Control c in old)
                        c.Dispose();

                    // The scroll offset is kept so that the view does not jump to the top on every
                    // rebuild; checkScroll clamps it afterwards.
                    int hold_topofitems = list.TopOfItems;

                    int itemNumber = 0;
                    int itemTop = 0;
                    int listHeight = 0;
                    int index = 0;
                    int groupindex = 0;
                    list.TopRow = null;
                    list.BottomRow = null;

                    GridListRowBase lastRow = null;

                    if (project != null)
                    {
                        if (project.GridListGroups != null)
                        {
                            // For each group: a header row, then its item rows, then any blank
                            // padding rows. index counts every row control, while groupindex
                            // counts headers only.
                            foreach (IGridListGroup d in project.GridListGroups)
                            {
                                error = d;
                                GridListGroupHeader h = new GridListGroupHeader(this);
                                h.Height = GroupHeaderHeight;
                                h.Width = list.Width;
                                h.Top = itemTop;
                                h.IntendedTop = itemTop;
                                h.Group = d;
                                h.Name = string.Format(CultureInfo.CurrentCulture, Zaldaren.Resources.Properties.Resources.GridlistRowX, index);
                                h.Index = index++;

                                h.GroupIndex = groupindex++;
                                // Only the header of the final group can be locked.
                                if (h.GroupIndex == project.GridListGroups.Length - 1 && LastGroupLocked)
                                {
                                    h.Locked = true;
                                }

                                itemTop += h.Height;
                                h.TabStop = false;
                                list.Controls.Add(h);

                                if (list.TopRow == null) list.TopRow = h;

                                lastRow = h;
                                h.BringToFront();
                                listHeight = h.Bottom;
                                AddGroupItems(d, ref itemNumber, ref itemTop, ref listHeight, h, ref index, ref lastRow);
                                // Padding compares against the total number of row controls
                                // created so far, headers included, so in project mode blank rows
                                // are added only while that total is below FixedRowCount.
                                AddBlankItems(ref itemNumber, ref itemTop, ref listHeight, h, ref index, ref lastRow);
                            }

                        }
                    }
                    else if (group != null)
                    {
                        // In single-group mode no header is created, and rows have a null header.
                        error = group;
                        AddGroupItems(group, ref itemNumber, ref itemTop, ref listHeight, null, ref index, ref lastRow);
                        AddBlankItems(ref itemNumber, ref itemTop, ref listHeight, null, ref index, ref lastRow);
                    }

                    error = null;

                    list.BottomRow = lastRow;
                    // The list is sized to end at the bottom of the last row.
                    list.Height = listHeight;

                    list.TopOfItems = hold_topofitems;
                    scrollbar.Value = 0;

                    checkScroll();
                }
                catch (Exception ex)
                {
                    Loggers.GridList.LogCritical(ex, "Failed to rebuild grid rows: {ExceptionMessage} (ProjectType: {ProjectType}, GroupType: {GroupType})", ex.Message, project?.GetType().FullName, error?.GetType().FullName);
                }

                NullItemToEdit = null;

                // The selection is restored on the new rows by ID. The single selected item is
                // applied first, then the remembered multi-selection replaces the selected flags.
                if ((currentItem != null) || ((itemIDs != null) && (itemIDs.Count > 0)))
                {
                    GridListItemCollection selekcija = new GridListItemCollection();
                    foreach (IGridListItem item in Items)
                    {
                        if (item.ID == currentItem)
                        {
                            SelectedItem = item;
                        }
                        if (itemIDs != null)
                        {
                            if (itemIDs.Contains(item.ID))
                                selekcija.Add(item);
                        }
                    }
                    SelectedItems = selekcija;
                }
                else
                {
                    // Without any remembered item, the previously selected group header is
                    // reselected.
                    SelectedGroup = currentGroup;
                }

                UpdateGroupIncludeCheckBoxes();

                list.ResumeLayout();

                Freeze = false;

                // Focus returns to the control that had it, marshalled through Invoke when that
                // control belongs to another thread.
                if (controlwithfocus != null && !controlwithfocus.Disposing && !controlwithfocus.IsDisposed)
                {
                    if (controlwithfocus.InvokeRequired)
                    {
                        controlwithfocus.Invoke(new MethodInvoker(delegate { controlwithfocus.Focus(); }));
                    }
                    else
                    {
                        controlwithfocus.Focus();
                    }
                }

                // A row or handler can set NullItemToEdit during the restore above; that item is
                // then selected and its editor opened, as if it had been clicked.
                if (NullItemToEdit != null)
                {
                    SelectedRow = NullItemToEdit.Row;
                    NotifyFocus(NullItemToEdit);
                    NullItemToEdit.NotifyItemSelected(true);
                    NullItemToEdit.DoClicked();
                }
            }
            finally
            {
                // Cleared in finally so that an exception cannot leave the grid treating itself as
                // rebuilding.
                updating = false;
            }

        }

        /// <summary>
        /// Each header's include checkbox is checked only when every checkbox cell in its rows'
        /// visible items is checked. Cells without a checkbox are ignored, so a group with no
        /// checkbox cells shows checked. The scan stops at the first unchecked cell.
        /// </summary>
        internal void UpdateGroupIncludeCheckBoxes()
        {
            if (ShowGroupIncludeOption)
            {
                foreach (var r in Rows)
                {
                    var header = r as GridListGroupHeader;
                    if (header != null)
                    {
                        var b = true;
                        foreach (GridListRow row in header.Rows)
                        {
                            foreach (GridListItem item in row.VisibleItems)
                            {
                                if (item.checkCheckbox != null
                                    && !item.checkCheckbox.Checked)
                                {
                                    b = false;
                                    break;
                                }
                            }
                            if (!b)
                                break;
                        }
                        header.SetCheckBoxChecked(b);
                    }
                }
            }
        }

        /// <summary>
        /// With CheckCheckBoxOnClick on, clicking any other cell in a row toggles every radio and
        /// checkbox cell in that same row.
        /// </summary>
        internal void NotifyNonCheckBoxItemClicked(GridListItem item)
        {
            if (CheckCheckBoxOnClick && item.Row is GridListRow row)
            {
                foreach (GridListItem i2 in row.VisibleItems)
                {
                    if (i2 != item)
                    {
                        if (i2.DisplayType == GridListItemDisplayType.Radio || i2.DisplayType == GridListItemDisplayType.Checkbox)
                        {
                            i2.DoCheckBoxSelect();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// lastRow ends as the last row created for the group, hidden ones included; the list's
        /// BottomRow is set from it.
        /// </summary>
        private void AddGroupItems(IGridListGroup group, ref int itemNumber, ref int itemTop, ref int listHeight, GridListGroupHeader header, ref int index, ref GridListRowBase lastRow)
        {
            if (group.GridListItems == null)
                return;

            foreach (IGridListItem item in group.GridListItems)
            {
                lastRow = AddRow(group, item, ref itemNumber, ref itemTop, ref listHeight, header, ref index);
            }
        }

        /// <summary>
        /// Rows.Count counts every row control already in the list, headers and hidden rows
        /// included; with FixedRowCount 10, one header and four rows, five blank rows are added.
        /// </summary>
        private void AddBlankItems(ref int itemNumber, ref int itemTop, ref int listHeight, GridListGroupHeader header, ref int index, ref GridListRowBase lastRow)
        {
            if (!UseFixedRowCount)
                return;

            int items = Rows.Count;
            for (int i = items; i < FixedRowCount; i++)
            {
                lastRow = AddRow(null, null, ref itemNumber, ref itemTop, ref listHeight, header, ref index);
            }
        }

        /// <summary>
        /// Numeric style returns the decimal number, and None returns an empty string. Alpha style
        /// maps 1 to 26 onto A to Z, because 1 plus 64 is the code of A. Above 26 the letter is
        /// repeated: 27 gives AA, 28 gives BB and 53 gives AAA. For 53, DivRem(52, 26) gives loop 2
        /// and remainder 0, so the letter is A, written three times.
        /// </summary>
        private string GetNumber(int num)
        {
            string number = string.Empty;
            if (NumberingStyle == GridListNumberingStyle.Numeric)
            {
                number = num.ToString();
            }
            else if (NumberingStyle == GridListNumberingStyle.Alpha)
            {
                int over;
                int loop = 0;
                string t;

                if (num > 26)
                {
                    loop = Math.DivRem(num - 1, 26, out over);
                    num = over + 1;
                }

                t = Convert.ToChar(num + 64).ToString();

                number = t;
                for (int i = 0; i < loop; i++)
                    number += t;
            }
            return number;
        }

        /// <summary>
        /// Creates one item row, or a blank row when item is null. Visible items and blank rows get
        /// RowHeight, or zero height and hidden inside a collapsed group, and they take the next
        /// number and Index. Items whose Visible flag is off get zero height and no new number or
        /// Index. Rows under a locked header show a bullet instead of a number.
        /// </summary>
        private GridListRowBase AddRow(IGridListGroup group, IGridListItem item, ref int itemNumber, ref int itemTop, ref int listHeight, GridListGroupHeader header, ref int index)
        {
            GridListRow row = new GridListRow(this);
            row.Columns = Columns;
            row.UseNumbering = (numberingStyle != GridListNumberingStyle.None);

            if ((item != null && item.Visible) || (item == null))
            {
                if (group != null && !group.Expanded)
                {
                    row.Height = 0;
                    row.Visible = false;
                }
                else
                {
                    row.Height = RowHeight;
                }

                itemNumber++;
                row.Name = string.Format(CultureInfo.CurrentCulture, Zaldaren.Resources.Properties.Resources.GridlistRowX, index);
                row.AccessibleName = row.Name;
                row.Index = index++;
            }
            else
            {
                row.Height = 0;
                row.Visible = false;
            }
                
            // A hidden item repeats the number of the row before it, because itemNumber did not
            // advance.
            row.IntNumber = itemNumber;
            if (header != null && header.Locked)
            {
                row.Number = "•";
            }
            else
            {
                row.Number = GetNumber(itemNumber);
            }
            row.Item = item;
            row.Width = list.Width;
            row.Top = itemTop;
            row.IntendedTop = itemTop;
            row.Group = group;
            row.Header = header;
            // itemTop advances by the row height, so zero-height rows take no space in the stack.
            itemTop += row.Height;
            row.TabStop = false;
            list.Controls.Add(row);

            // The first row created becomes TopRow unless a header already took that place.
            if (list.TopRow == null) list.TopRow = row;

            row.BringToFront();
            if (item != null)
            {
                row.Values = item.Values;
            }
            else
            {
                row.Values = null;
            }

            listHeight = row.Bottom;
            return row;
        }

        /// <summary>
        /// Scrolls by one RowHeight per wheel event, whatever the size of the delta. Scrolling up
        /// stops at offset 0; scrolling down stops where the last row reaches the panel bottom, so
        /// with 500 pixels of rows in a 200-pixel panel the lowest offset is -300.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (scrollbar.Enabled)
            {
                if (e.Delta > 0)
                {
                    int i = list.TopOfItems + RowHeight;
                    if (i > 0)
                        i = 0;
                    list.TopOfItems = i;
                }
                else
                {
                    int i = list.TopOfItems - RowHeight;

                    if ((i + list.HeightOfItems) < panelList.Height) i = panelList.Height - list.HeightOfItems;
                    list.TopOfItems = i;
                }
                checkScroll();
            }
        }

        /// <summary>
        /// Handles keys only while focus is inside the grid. Every visible cell of the selected row
        /// is offered the key first, and if any of them uses it, the grid's own handling is skipped
        /// but the key still reaches base processing. Arrow, Delete and Backspace handling wait
        /// until no editor is open.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;

            if (ContainsFocus)
            {
                bool itemhandledkey = false;
                GridListRow row = SelectedRow as GridListRow;
                if (row != null)
                {
                    foreach (GridListItem rtb in row.VisibleItems)
                    {
                        if (rtb.RespondToKeyEvent(keyData))
                            itemhandledkey = true;
                    }
                }

                if (!itemhandledkey)
                {
                    if ((keyData & Keys.KeyCode) == Keys.Up)
                    {
                        // Up and Down move by Index within Rows; at the first or last row the
                        // selection stays where it is, but the key still counts as handled.
                        if (!combo.Visible && !textBox.Visible && !spinner.Visible)
                        {
                            ArrayList rows = Rows;
                            if (SelectedRow != null)
                            {
                                int i = SelectedRow.Index;
                                if (i > 0)
                                    SelectedRow = (GridListRowBase)rows[i - 1];
                                handled = true;
                            }
                        }

                    }
                    else if ((keyData & Keys.KeyCode) == Keys.Down)
                    {
                        if (!combo.Visible && !textBox.Visible && !spinner.Visible)
                            if (SelectedRow != null)
                            {
                                int i = SelectedRow.Index;
                                ArrayList rows = Rows;
                                if (i < rows.Count - 1)
                                    SelectedRow = (GridListRowBase)rows[i + 1];
                                handled = true;
                            }
                    }
                    else if (keyData == Keys.Tab)
                    {
                        // Tab counts as handled only when the focus actually moved to another
                        // cell, so at the end of the grid it can leave the control.
                        if (PerformTab(true))
                            handled = true;
                        Invalidate(true);
                    }
                    else if ((keyData) == (Keys.Shift | Keys.Tab))
                    {
                        if (PerformTab(false))
                            handled = true;
                        Invalidate(true);
                    }
                    else if (keyData == Keys.Enter)
                    {
                        // Enter closes the text editor or spinner and returns focus to its cell;
                        // otherwise it is passed to EnterPressed subscribers.
                        if (textBox.Visible)
                        {
                            HideTextBox();
                            if (textBox.Tag is Control)
                                NotifyFocus(textBox.Tag as Control);
                            handled = true;
                        }
                        else if (spinner.Visible)
                        {
                            HideSpinner();
                            if (spinner.Tag is Control)
                                NotifyFocus(spinner.Tag as Control);
                            handled = true;
                        }

                        else if (EnterPressed != null)
                        {
                            EnterPressed(this, EventArgs.Empty);
                            handled = true;
                        }
                    }
                    else if (keyData == Keys.Space)
                    {
                        // Space toggles a focused checkbox or radio cell but does not mark the key
                        // handled.
                        if (focusedControl is GridListItem)
                        {
                            ((GridListItem)focusedControl).DoCheckBoxSelect();
                        }
                    }
                    else if (keyData == Keys.Delete)
                    {
                        if (!combo.Visible && !textBox.Visible && !spinner.Visible)
                            if (SelectedRow != null)
                                if (DeletePressed != null)
                                {
                                    DeletePressed(this, EventArgs.Empty);
                                    handled = true;
                                }
                    }
                    else if (keyData == Keys.Back)
                    {
                        if (!combo.Visible && !textBox.Visible && !spinner.Visible)
                            if (SelectedRow != null)
                                if (DeletePressed != null)
                                {
                                    DeletePressed(this, EventArgs.Empty);
                                    handled = true;
                                }
                    }
                    else if (keyData == Keys.Escape)
                    {
                        if (textBox.Visible)
                        {
                            // Reloading the text saved at the start before hiding makes the
                            // write-back store the original value, which cancels the edit.
                            textBox.LoadRtfOrState(textboxtextbeforeedit);
                            HideTextBox();
                        }
                        else if (EscapePressed != null)
                        {
                            EscapePressed(this, EventArgs.Empty);
                            handled = true;
                        }
                    }
                    else if (keyData == (Keys.Control | Keys.A))
                    {
                        // Ctrl+A selects all rows unless the text editor or spinner is open; an
                        // open combo does not block it.
                        if (!textBox.Visible && !spinner.Visible)
                            SelectAll();
                    }
                    else if (keyData == Keys.PageUp && scrollbar.Enabled)
                    {
                        // Moves up by one page less one row. With a 230-pixel panel and 23-pixel
                        // rows a page is 10 rows, so from row 15 the selection goes to row 6, and
                        // never below row 0.
                        int page = Math.Max(Rows.IndexOf(SelectedRow) - (panelList.Height / RowHeight - 1), 0);
                        SelectedRow = (GridListRowBase)Rows[page];
                    }
                    else if (keyData == Keys.PageDown && scrollbar.Enabled)
                    {
                        // Moves down by one page, clamped to the last row: from row 5 in a list of
                        // 12 rows with 10 rows per page, min(15, 12) gives 12, so row 11 is
                        // selected.
                        int page = Math.Min(Rows.IndexOf(SelectedRow) + panelList.Height / RowHeight, Rows.Count);
                        SelectedRow = (GridListRowBase)Rows[page - 1];
                    }
                    else if (keyData == Keys.Home && scrollbar.Enabled && !TextBox.Visible)
                    {
                        list.TopOfItems = 0;
                        checkScroll();
                        SelectFirstVisibleRow(true);
                    }
                    else if (keyData == Keys.End && scrollbar.Enabled && !TextBox.Visible)
                    {
                        // End scrolls so that the last row sits at the panel bottom, then selects
                        // the last row that is fully visible.
                        list.TopOfItems = panelList.Height - list.HeightOfItems;
                        checkScroll();
                        SelectFirstVisibleRow(false);
                    }
                    else if (keyData != (Keys.Shift | Keys.ShiftKey))
                    {
                        if (focusedControl is GridListItem)
                        {
                            GridListItem item = focusedControl as GridListItem;

                            if (item.DisplayType == GridListItemDisplayType.Radio || item.DisplayType == GridListItemDisplayType.Checkbox)
                            {
                                PerformTab(true);

                                if (textBox.Visible)
                                {
                                    int key = (int)keyData;
                                    user32.PostMessage(textBox.Handle, Messages.WM_KEYDOWN, (IntPtr)key, IntPtr.Zero);
                                    handled = true;
                                }
                            }
                        }
                    }
                }
            }

            return handled || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Not raised during a rebuild or a Select restore, so listeners see only selection changes
        /// that happen outside those.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (SelectedItemChanged != null && !updating)
                SelectedItemChanged(this, EventArgs.Empty);
        }


        #region freeze stuff
        /// <summary>
        /// Nesting counter for Freeze: the first true suspends painting, and the matching last
        /// false resumes it and repaints at once. A surplus false is ignored, and painting is
        /// touched only when a handle exists and the control is visible.
        /// </summary>
        int freezecount = 0;
        internal bool Freeze
        {
            get { return freezecount > 0; }
            set
            {
                if (value)
                {
                    if (freezecount++ == 0 && IsHandleCreated && Visible)
                        ControlsExtensions.SuspendPainting(this);
                }
                else
                {
                    if (freezecount == 0)
                        return;
                    if (--freezecount == 0 && IsHandleCreated && Visible)
                    {
                        ControlsExtensions.ResumePainting(this);
                        this.Refresh();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// While set, UpdateGrid returns without rebuilding; MoveItems, AnnounceItemsMoved and
        /// EnsureItemExists set it temporarily around model changes.
        /// </summary>
        bool suspend = false;
        public bool SuspendUpdates
        {
            get { return suspend; }
            set { suspend = value; }
        }
        #region scroll stuff
        /// <summary>
        /// Enables the scrollbar only when the rows are taller than the panel. If the view is
        /// scrolled past the end, with a gap of more than 2 pixels under the last row, the list is
        /// pulled down so the last row sits at the panel bottom; with no scrolling needed, it
        /// returns to the top. For example, 500 pixels of rows in a 200-pixel panel at offset -350
        /// become -300, with scrollbar value 300.
        /// </summary>
        private void checkScroll()
        {
            scrollbar.Enabled = list.HeightOfItems > panelList.Height;
            scrollbar.Maximum = list.HeightOfItems;
            scrollbar.Minimum = 0;

            if (
                (list.HeightOfItems > panelList.Height && list.Bottom < (panelList.Height - 2))
                ||
                (list.HeightOfItems > panelList.Height && (list.TopOfItems + list.HeightOfItems) < (panelList.Height - 2))
                )
            {
                int i = panelList.Height - list.HeightOfItems;
                if (i > 0)
                    i = 0;

                list.TopOfItems = i;
            }
            else if (!scrollbar.Enabled)
                list.TopOfItems = 0;

            // A page step is the panel height, but at least one row.
            int large = panelList.Height;

            if (large < RowHeight)
                large = RowHeight;

            scrollbar.LargeChange = large;
            scrollbar.SmallChange = RowHeight;

            // TopOfItems is zero or negative while scrolling, so its negation is the scrollbar
            // position, clamped to the scrollbar range.
            int v = 0 - list.TopOfItems;

            if (v < scrollbar.Minimum)
                v = scrollbar.Minimum;
            else if (v > scrollbar.Maximum)
                v = scrollbar.Maximum;


            scrollbar.Value = v;

            VirtualizeRows();
        }


        /// <summary>
        /// Created on first use, so VirtualizeRows can compare against an empty set the first time
        /// it runs.
        /// </summary>
        private IList<GridListRowBase> VisibleRows
        {
            get { return this.visibleRows ?? (this.visibleRows = new List<GridListRowBase>()); }
            set { this.visibleRows = value; }
        }

        /// <summary>
        /// Rows that were visible at the last check and are no longer visible get NotifyHidden; the
        /// new set then replaces the old one.
        /// </summary>
        private void VirtualizeRows()
        {
            var visibleRows = this.GetVisibleRows();

            foreach (var item in this.VisibleRows)
            {
                if (!visibleRows.Contains(item))
                {
                    item.NotifyHidden();
                }
            }

            this.VisibleRows = visibleRows;
        }

        /// <summary>
        /// Collects the rows whose Bounds intersect panelList.DisplayRectangle.
        /// </summary>
        private IList<GridListRowBase> GetVisibleRows()
        {
            var result = new List<GridListRowBase>();

            var viewBoundaries = panelList.DisplayRectangle;
            viewBoundaries.Offset(0, Math.Abs(list.TopOfItems));

            foreach (GridListRowBase r in Rows)
            {
                if (r.Bounds.IntersectsWith(panelList.DisplayRectangle))
                {
                    result.Add(r);
                }
            }

            return result;
        }


        /// <summary>
        /// The list offset is the negative scroll value, so scrolling to 120 sets TopOfItems to
        /// -120.
        /// </summary>
        private void scrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            list.TopOfItems = 0 - e.NewValue;
            VirtualizeRows();
        }

        private void EnsureSelectedRowVisible()
        {
            EnsureRowVisible(SelectedRow, false);
        }

        /// <summary>
        /// Between BeginExpanding and EndExpanding, EnsureRowVisible keeps the saved offset, so
        /// expanding or collapsing a group does not scroll the view; EndExpanding restores that
        /// offset and rechecks the scrollbar.
        /// </summary>
        bool expanding;
        int expandingtop;
        internal void BeginExpanding()
        {
            expanding = true;
            expandingtop = list.TopOfItems;
        }
        internal void EndExpanding()
        {
            expanding = false;
            list.TopOfItems = expandingtop;
            checkScroll();

        }

        /// <summary>
        /// Scrolls just enough to bring the row into the panel, using row.Top as its position
        /// within the visible area. With a 200-pixel panel, a 23-pixel row at top 190 moves the
        /// list up by 13; a row at top -10 moves it down by 10. With addHalfRow the move grows by
        /// half a row height.
        /// </summary>
        private void EnsureRowVisible(GridListRowBase row, bool addHalfRow)
        {
            if (row != null)
            {
                if (expanding)
                {
                    list.TopOfItems = expandingtop;
                }
                else
                {
                    int halfrow = 0;
                    if (addHalfRow)
                        halfrow = row.Height / 2;

                    int rowtop = row.Top;

                    if ((rowtop + row.Height) > panelList.Height)
                    {
                        list.TopOfItems -= rowtop + row.Height - panelList.Height + halfrow;
                    }
                    else if (rowtop < 0)
                    {
                        list.TopOfItems -= rowtop - halfrow;
                    }
                }
                checkScroll();
            }
        }

        /// <summary>
        /// With top true, selects the first row whose Top is not negative. Otherwise it selects the
        /// row before the first one whose TopOfItems plus Bottom goes past the panel height, or the
        /// last row when none does.
        /// </summary>
        private void SelectFirstVisibleRow(bool top)
        {
            ArrayList rows = Rows;

            int viewTop = list.TopOfItems;
            int viewBottom = panelList.Height;
            GridListRowBase previous = null;

            foreach (GridListRowBase item in rows)
            {
                if (item.Top > -1)
                {
                    if (top)
                    {
                        SelectedRow = item;
                        return;
                    }
                    else
                    {
                        if (viewTop + item.Bottom > viewBottom)
                        {
                            SelectedRow = previous;
                            return;
                        }
                    }
                }
                previous = item;
            }
            if (!top)
                if (previous != null)
                    SelectedRow = previous;
        }
        #endregion
        #region draw stuff

        /// <summary>
        /// Convenience overload that discards the measured text height.
        /// </summary>
        internal static void DrawCenteredText(Graphics g, string text, GdiFont font, Color color, Rectangle rect, bool centerHorizontal = false)
        {
            int height;

            DrawCenteredText(g, text, font, color, rect, centerHorizontal, false, out height);
        }



        /// <summary>
        /// Draws in three passes. The first pass draws to a 1 by 1 scratch bitmap with
        /// DT_MODIFYSTRING, so the buffer receives the text as shortened with an ellipsis to fit,
        /// and it is cut at the first NUL. The second pass measures that text with DT_CALCRECT. The
        /// third pass draws it, centred vertically and optionally horizontally. height returns the
        /// full measured height, or 0 if any step throws.
        /// </summary>
        internal static void DrawCenteredText(Graphics g, string text, GdiFont font, Color color, Rectangle rect, bool centerHorizontal, bool topAlign, out int height)
        {
            try
            {
                using (Bitmap bmp = new Bitmap(1, 1))
                {
                    using (Graphics g2 = Graphics.FromImage(bmp))
                    {
                        // Four spare characters of capacity leave room for the ellipsis that
                        // DT_MODIFYSTRING can write into the buffer.
                        StringBuilder sb = new StringBuilder(text, text.Length + 4);

                        //get bounds
                        font.DrawString(g2, sb, color, rect, DrawTextFlags.DT_NOPREFIX | DrawTextFlags.DT_EDITCONTROL | DrawTextFlags.DT_WORDBREAK | DrawTextFlags.DT_END_ELLIPSIS | DrawTextFlags.DT_MODIFYSTRING | DrawTextFlags.DT_WORD_ELLIPSIS | DrawTextFlags.DT_NOFULLWIDTHCHARBREAK);

                        int pos = sb.ToString().IndexOf('\0');
                        if (pos > 0)
                            sb.Length = pos;

                        int h = font.DrawString(g, sb, color, rect, DrawTextFlags.DT_CALCRECT | DrawTextFlags.DT_NOPREFIX | DrawTextFlags.DT_EDITCONTROL | DrawTextFlags.DT_WORDBREAK | DrawTextFlags.DT_END_ELLIPSIS | DrawTextFlags.DT_MODIFYSTRING | DrawTextFlags.DT_WORD_ELLIPSIS | DrawTextFlags.DT_NOFULLWIDTHCHARBREAK);
                        
                        height = h;
                        // Text taller than the rectangle, or a top-aligned request, is not
                        // centred: h becomes the rectangle height and the vertical offset is 0.
                        // Otherwise a 16-pixel line in a 40-pixel rectangle is moved down 12
                        // pixels.
                        if (h > rect.Height | topAlign)
                            h = rect.Height;

                        int x = 0;
                        if (centerHorizontal)
                            if (!String.IsNullOrEmpty(text))
                            {
                                // Horizontal centring measures the original text with a limit of
                                // 1000 pixels, so a 60-pixel string in a 100-pixel rectangle
                                // starts 20 pixels in.
                                int w = font.GetTextWidth(g, text, 1000);
                                x = (rect.Width - w) / 2;
                            }

                        rect.Offset(x, (rect.Height - h) / 2); // center
                        font.DrawString(g, sb, color, rect, DrawTextFlags.DT_NOPREFIX | DrawTextFlags.DT_EDITCONTROL | DrawTextFlags.DT_WORDBREAK | DrawTextFlags.DT_END_ELLIPSIS | DrawTextFlags.DT_MODIFYSTRING | DrawTextFlags.DT_WORD_ELLIPSIS | DrawTextFlags.DT_NOFULLWIDTHCHARBREAK);
                    }
                }
            }
            catch
            {
                height = 0;
            }
        }


        /// <summary>
        /// Draws a single line in which segments between link tags become underlined links. The
        /// pattern matches both "&lt;l&gt;" and "&lt;/l&gt;", and the split segments alternate
        /// between plain text and link text, starting with plain. "Click &lt;l&gt;here&lt;/l&gt;
        /// now" draws "here" as a link; "&lt;l&gt;x&lt;/l&gt;" splits into an empty plain part, the
        /// link x and an empty part, so the alternation holds. linkRects returns the rectangle of
        /// each link for hit-testing.
        /// </summary>
        internal static void DrawCenteredTextWithLinks(Graphics g, string text, GdiFont font, Color color, Color linkColor, Rectangle rect, out Rectangle[] linkRects)
        {
            string[] parts = Regex.Split(text, "<.?l>");
            ArrayList areas = new ArrayList();

            bool hyperlink = false;

            Rectangle r = rect;

            SizeF sf = font.MeasureString(text, DrawTextFlags.DT_SINGLELINE);

            // The vertical centre is based on the height of the whole string measured as a single
            // line.
            r.Offset(0, (rect.Height - (int)sf.Height) / 2); // center

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            using (GdiFont fontLink = new GdiFont(font, font.Style | FontStyle.Underline))
                foreach (string s in parts)
                {
                    Color c = color;
                    GdiFont f = font;

                    if (hyperlink)
                    {
                        f = fontLink;
                        c = linkColor;
                    }

                    string sx = s;

                    f.DrawString(g, sx, c, r);

                    // Each segment is measured with the base font, including link segments drawn
                    // underlined, and the next segment starts right after it.
                    sf = font.MeasureString(sx, DrawTextFlags.DT_SINGLELINE);

                    if (hyperlink)
                    {
                        Rectangle rr = new Rectangle(r.X, r.Y, (int)sf.Width, (int)sf.Height);
                        areas.Add(rr);
                    }

                    r.X += (int)sf.Width;
                    hyperlink = !hyperlink;
                }
            linkRects = (Rectangle[])areas.ToArray(typeof(Rectangle));
        }
        #endregion
        #region enter, leave, and visible events

        /// <summary>
        /// Runs when focus is moved into the grid. The updating flag is held meanwhile, so no
        /// selection event fires. If focus is already inside, the last selected item is reselected.
        /// Otherwise, when nothing is selected, the first row is chosen when tabbing forward or the
        /// last when tabbing backward. For an item row the first cell is then entered, and a first
        /// cell styled as a header is skipped with a second tab.
        /// </summary>
        protected override void Select(bool directed, bool forward)
        {
            bool setupdating = updating;

            updating = true;
            if (ContainsFocus)
            {
                SelectedItem = lastSelectedItem;
            }
            else
            {
                base.Select(directed, forward);

                if (lastSelectedItem == null && SelectedItems.Count == 0)
                {
                    SelectedItem = lastSelectedItem;

                    ArrayList rows = Rows;
                    if (rows.Count > 0)
                    {
                        if (forward)
                            SelectedRow = (GridListRowBase)rows[0];
                        else
                            SelectedRow = (GridListRowBase)rows[rows.Count - 1];
                    }
                }

                if (SelectedRow is GridListRow)
                {
                    GridListRow rtb = SelectedRow as GridListRow;
                    rtb.PerformTab(true, true);
                    if (rtb.Columns[rtb.selectedItemIndex].BackgroundStyle == GridListItemBackgroundStyle.Header)
                    {
                        rtb.PerformTab(true, false);
                    }
                }
            }
            // Restores the caller's value instead of clearing the flag, because Select can run
            // while a rebuild is already in progress.
            updating = setupdating;
        }

        /// <summary>
        /// Matches the list and every row to the panel width, lets the header recompute its column
        /// widths and rechecks scrolling, with layout suspended meanwhile.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            list.SuspendLayout();
            list.Width = panelList.Width;
            header.SetColumnWidths();
            foreach (Control c in list.Controls)
                if (c is GridListRowBase)
                    c.Width = list.Width;

            checkScroll();
            list.ResumeLayout();
        }

        /// <summary>
        /// When focus leaves the grid, the text editor closes unless a RichTextBoxDisplayed handler
        /// cancels; the combo and spinner close in any case and write their values back. The
        /// empty-row check runs unless updates are suspended or a rebuild is running.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (textBox.Visible)
                if (RaiseTextBoxEvent(false))
                    HideTextBox();
            HideComboBox();
            HideSpinner();

            if (!suspend && !updating)
            {
                CheckCurrentRowForDeleteNull();
            }

            if (!updating || suspend)
                Invalidate(true);
        }

        /// <summary>
        /// Only in single-group mode: if the selected row holds an item that the row reports as
        /// empty and deletable, the row is cleared first and then the item is removed from the
        /// group.
        /// </summary>
        private void CheckCurrentRowForDeleteNull()
        {
            GridListRow row = SelectedRow as GridListRow;
            if (row != null && row.Item != null && Group != null)
                if (row.ShouldDeleteNullItem())
                {
                    IGridListItem item = row.Item;
                    row.Item = null;
                    row.Values = null;
                    Group.RemoveItem(item);
                    Invalidate();
                }
        }


        /// <summary>
        /// When focus arrives by keyboard with no cell focused yet, the grid tabs into the first
        /// cell; with a mouse button down, the click decides the cell instead.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (focusedControl == null && !updating && Control.MouseButtons == MouseButtons.None)
            {
                PerformTab(true);
            }
            Invalidate(true);
        }

        bool performingtab;
        public bool PerformingTab
        {
            get { return performingtab; }
        }

        /// <summary>
        /// Moves focus to the next or previous cell. The current row position and cell index are
        /// saved, Commit closes the editors, Rows is read again and the same position is
        /// reselected. If the row has no more cells in that direction, the neighbouring row is
        /// entered from its edge. It returns false at either end of the list, with no rows or no
        /// selected row in the list, or on an exception, so focus can leave the grid.
        /// </summary>
        private bool PerformTab(bool forward)
        {
            ArrayList rows = Rows;
            GridListRowBase srow = SelectedRow;
            int selectedindex = 0;
            int i1 = 0;

            if (srow != null)
            {
                selectedindex = rows.IndexOf(srow);
                GridListRow lr = srow as GridListRow;
                if (lr != null)
                    i1 = lr.selectedItemIndex;
            }

            // selectedindex stays 0 when nothing is selected, so tabbing starts from the first
            // row; a selected row that is no longer in the list gives -1.
            if (rows.Count == 0 || selectedindex == -1)
                return false;

            performingtab = true;

            try
            {
                Commit();
                // Commit can change the rows through event handlers, so the list is read again
                // before reselecting by position.
                rows = Rows; //refresh incase the grid was refreshed when selection changed
                SelectedRow = rows[selectedindex] as GridListRowBase;
                GridListRow sr = SelectedRow as GridListRow;
                if (sr != null)
                    sr.selectedItemIndex = i1;

                ItemWasCreated = false;
                bool firstrow = false;

                // Without a selection the walk starts at row 0, and firstrow tells the row to
                // enter at its first cell.
                if (SelectedRow == null || SelectedRow is GridListHeader)
                {
                    firstrow = SelectedRow is GridListHeader || SelectedRow == null;
                    SelectedRow = (GridListRowBase)rows[0];
                }

                if (!SelectedRow.PerformTab(forward, firstrow))
                {
                    if (forward)
                    {
                        if (SelectedRow.Index < rows.Count - 1)
                        {
                            SelectedRow = (GridListRowBase)rows[SelectedRow.Index + 1];
                            SelectedRow.PerformTab(forward, true);
                        }
                        else
                            return false;
                    }
                    else
                    {
                        if (SelectedRow.Index > 0)
                        {
                            SelectedRow = (GridListRowBase)rows[SelectedRow.Index - 1];
                            SelectedRow.PerformTab(forward, true);
                        }
                        else
                            return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Cleared in finally so that Commit calls after a failure run their empty-row
                // check again.
                performingtab = false;
            }
        }


        /// <summary>
        /// True once EnsureItemExists has created an item for the current edit; reported to
        /// RichTextBoxDisplayed handlers, and reset when the editor closes and at each tab.
        /// </summary>
        bool itemwascreated = false;
        internal bool ItemWasCreated
        {
            get { return itemwascreated; }
            set { itemwascreated = value; }
        }


        /// <summary>
        /// Creates a backing item when typing starts in a blank row, only in single-group mode and
        /// only when neither the cell nor the row has one. Updates are suspended while the group
        /// adds the item, so any UpdateGrid it triggers returns without rebuilding. The new item's
        /// values are then bound to the row. The lock uses the same object as
        /// textBox_VisibleChanged, which calls this while holding it; Monitor locks are re-entrant,
        /// so that nesting works.
        /// </summary>
        internal void EnsureItemExists(GridListItem g)
        {
            Loggers.GridList.LogInformation("Enter {Operation:l}", nameof(EnsureItemExists));
            lock (this) //the below actions must stay together
            {
                if (g.Value == null && g.Row.Item == null && Group != null)
                {
                    bool o = suspend;
                    suspend = true;
                    IGridListItem i = Group.AddItem();
                    g.Row.Item = i;
                    (g.Row as GridListRow).Values = i.Values;
                    suspend = o;
                    itemwascreated = true;
                }
            }
            Loggers.GridList.LogInformation("Leave {Operation:l}", nameof(EnsureItemExists));
        }

        /// <summary>
        /// Loads the RTF into a temporary editor with the same display font and returns the
        /// editor's document state string.
        /// </summary>
        internal string GetDisplayText(string rtf)
        {
            Loggers.GridList.LogInformation("Enter {Operation:l}", nameof(GetDisplayText));
            using (ConstantFontTextBox rtb = new ConstantFontTextBox())
            {
                rtb.DisplayFont = textBox.DisplayFont;
                rtb.LoadRtfOrState(rtf);
                string text = rtb.Document.State;
                Loggers.GridList.LogInformation("Leave {Operation:l}", nameof(GetDisplayText));
                return text;
            }
        }

        /// <summary>
        /// Loads the text or RTF into a temporary editor and returns its plain text.
        /// </summary>
        public static string GetPlainText(string textOrRtf)
        {
            using (ConstantFontTextBox rtb = new ConstantFontTextBox())
            {
                rtb.LoadRtfOrState(textOrRtf);
                return rtb.Text;
            }
        }

        /// <summary>
        /// Replaces each RTF paragraph mark followed by CRLF with a space; "a\\par\r\nb" becomes "a
        /// b". Other line break forms are left as they are.
        /// </summary>
        public static string RemoveNewLines(string textOrRtf)
        {
            return textOrRtf.Replace("\\par\r\n", " ");
        }

        #endregion
        #region Control Events

        /// <summary>
        /// Writes the edit back when the text editor is hidden, and does nothing while no data is
        /// bound. For a cell, an empty text flags the item for deletion when its column asks for
        /// that. Typing into a blank cell creates the item. Emptying a cell whose row has lost
        /// focus removes the item if the row agrees. Rich-text cells store the document state,
        /// other cells the plain text. For a group header, the plain text becomes the group title.
        /// </summary>
        private void textBox_VisibleChanged(object sender, EventArgs e)
        {
            if (Group == null && Project == null)
                return;

            if (!textBox.Visible)
            {
                lock (this)
                {
                    string text = textBox.Text;
                    string textstate = textBox.Document.State;
                    if (textBox.Tag is GridListItem)
                    {
                        GridListItem item = textBox.Tag as GridListItem;
                        GridListRow row = item.Row as GridListRow;

                        item.DeleteFlag = false;
                        if (item.Column.DeleteItemOnNull && text.Length == 0)
                            item.DeleteFlag = true;

                        // Text typed into a cell without a value creates the item first, so the
                        // value assignment below has somewhere to go.
                        if (item.Value == null && textBox.Text.Length > 0)
                        {
                            EnsureItemExists(item);
                        }
                        else if (row != null
                            && row.Item != null
                            && textBox.Text.Length == 0
                            && !row.ContainsFocus)
                        {
                            if (row.ShouldDeleteNullItem())
                            {
                                (Group ?? row.Group).RemoveItem(row.Item);
                                row.Item = null;
                                row.Values = null;
                            }
                        }

                        // Checked after the creation step above, which can give the cell a value
                        // it did not have.
                        if (item.Value != null)
                        {
                            if (item.DisplayType == GridListItemDisplayType.EditableRichtext)
                            {
                                // An empty document state while the old value still exists is
                                // replaced by that old value with all its text deleted, so the
                                // stored empty value keeps the old formatting.
                                if (String.IsNullOrEmpty(textstate) && item.Value.Value != null)
                                {
                                    using (PlainTextEditor rtf = new PlainTextEditor())
                                    {
                                        rtf.LoadRtfOrState(item.Value.Value.ToString());
                                        rtf.Control.SelectAll();
                                        rtf.Control.Document.Selection.Text = String.Empty;
                                        textstate = rtf.Control.Document.State;
                                    }
                                }
                                item.Value.Value = textstate;
                            }
                            else
                                item.Value.Value = text;
                        }
                    }
                    else if (textBox.Tag is GridListGroupHeader)
                    {
                        GridListGroupHeader header = textBox.Tag as GridListGroupHeader;
                        header.Group.Title = textBox.Text;
                        header.Invalidate();
                    }
                }
            }
        }


        /// <summary>
        /// While greater than zero, losing focus does not close the text editor; BeginEdit and
        /// EndEdit must be called in pairs.
        /// </summary>
        int editCount = 0;

        public void BeginEdit()
        {
            editCount++;
        }

        public void EndEdit()
        {
            editCount--;
        }

        public bool Editing
        {
            get { return editCount > 0; }
        }

        /// <summary>
        /// Closes the editor only when focus has left the grid altogether, no BeginEdit is
        /// outstanding and no handler cancels; moving between the grid's own controls keeps it
        /// open.
        /// </summary>
        private void textBox_LostFocus(object sender, EventArgs e)
        {
            if (!this.ContainsFocus && textBox.Visible && !Editing)
                if (RaiseTextBoxEvent(false))
                    HideTextBox();

        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            if (!this.ContainsFocus && textBox.Visible && !Editing)
                if (RaiseTextBoxEvent(false))
                    HideTextBox();
        }

        /// <summary>
        /// Flags the item for deletion when its column deletes empty items and no value is chosen;
        /// the combo closes only when focus has left the grid.
        /// </summary>
        private void combo_LostFocus(object sender, EventArgs e)
        {
            if (combo.Tag is GridListItem)
            {
                
                GridListItem item = combo.Tag as GridListItem;
                item.DeleteFlag = false;
                if (item.Column.DeleteItemOnNull && combo.SelectedItem == null)
                    item.DeleteFlag = true;
            }


            if (!this.ContainsFocus)
                HideComboBox();
        }

        private void combo_Leave(object sender, EventArgs e)
        {
            
            if (combo.Tag is GridListItem)
            {
                GridListItem item = combo.Tag as GridListItem;
                item.DeleteFlag = false;
                if (item.Column.DeleteItemOnNull && combo.SelectedItem == null)
                    item.DeleteFlag = true;
            }

            if (!this.ContainsFocus)
                HideComboBox();
        }

        /// <summary>
        /// The spinner closes, writing its value back, only when focus has left the grid.
        /// </summary>
        private void spinner_LostFocus(object sender, EventArgs e)
        {
            if (!this.ContainsFocus)
                HideSpinner();
        }

        /// <summary>
        /// Writes the user's choice to the item at once, without waiting for the combo to close;
        /// wrapped items contribute their Value.
        /// </summary>
        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (combo.Tag is GridListItem)
            {
                GridListItem item = combo.Tag as GridListItem;

                IMetroComboBoxItem m = combo.SelectedItem as IMetroComboBoxItem;
                if (m != null)
                    item.Value.Value = m.Value;
                else
                    item.Value.Value = combo.SelectedItem;
            }
        }

        /// <summary>
        /// Draws the main border inside the outer border painted by OnPaintBackground, using a
        /// cached pen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(GDICache.GetPen(Appearance.BorderMain, 1, DashStyle.Solid), 0, 0, Width - 1, Height - 1);
        }



        /// <summary>
        /// Becoming visible forgets the focused cell and rebuilds, because UpdateGrid skips its
        /// work while the control is hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                focusedControl = null;
                UpdateGrid();
            }
        }


        /// <summary>
        /// The hyperlink handlers pass the text box's own sender and arguments on to this control's
        /// subscribers.
        /// </summary>
        private void textBox_OnRemoveHyperLink(object sender, EventArgs e)
        {
            if (OnRemoveHyperLink != null)
                OnRemoveHyperLink(sender, e);
        }

        private void textBox_OnOpenHyperLink(object sender, EventArgs e)
        {
            if (OnOpenHyperLink != null)
                OnOpenHyperLink(sender, e);
        }

        private void textBox_OnEditHyperLink(object sender, EventArgs e)
        {
            if (OnEditHyperLink != null)
                OnEditHyperLink(sender, e);
        }

        private void textBox_OnCopyHyperLink(object sender, EventArgs e)
        {
            if (OnCopyHyperLink != null)
                OnCopyHyperLink(sender, e);
        }

        private void textBox_OnAddHyperLink(object sender, EventArgs e)
        {
            if (OnAddHyperLink != null)
                OnAddHyperLink(sender, e);
        }


        #endregion

        #region drag and drop functions

        /// <summary>
        /// Accepts a move only for items or a group dragged from this same grid, compared by window
        /// handle; data from other sources keeps the effect set by base processing.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(GridListItemCollection)))
            {
                if (((GridListItemCollection)drgevent.Data.GetData(typeof(GridListItemCollection))).GridListHandle == Handle)
                    drgevent.Effect = DragDropEffects.Move;
            }
            else if (drgevent.Data.GetDataPresent(typeof(GroupDragData)))
            {
                if (((GroupDragData)drgevent.Data.GetData(typeof(GroupDragData))).Handle == Handle)
                    drgevent.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// A drop on the grid itself rather than on a row is treated as a drop on the last row.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            ArrayList rows = Rows;
            if (rows.Count > 0)
                EndDragDrop(rows[rows.Count - 1] as Control, drgevent);
        }

        /// <summary>
        /// A rectangle of the system drag size centred on the mouse position; with a 4 by 4 drag
        /// size at (100, 50) it spans from (98, 48). Movement outside it starts a drag.
        /// </summary>
        internal static Rectangle GetDragMouseDownRect(MouseEventArgs e)
        {
            Size drag = SystemInformation.DragSize;
            return new Rectangle(new Point(e.X - drag.Width / 2, e.Y - drag.Height / 2), drag);
        }

        /// <summary>
        /// Starts a modal drag of a group or of the selected items. A group header selects itself
        /// and its rows and stops if it is locked. For items, the drag stops when any selected row
        /// is in a locked group; otherwise the selection is extended with linked rows and tagged
        /// with this grid's handle. A mouse hook moves the drag image while DoDragDrop blocks, and
        /// afterwards drag indicators and header selections are cleared.
        /// </summary>
        internal void BeginDragDrop(object sender)
        {
            if (!AllowDragDrop)
                return;

            GridListItemCollection dragitems = null;
            IGridListGroup dragGroup = null;

            if (sender is GridListGroupHeader)
            {
                GridListGroupHeader head = sender as GridListGroupHeader;
                head.NotifyRowSelected(true);
                // The header's rows are selected and the grid is refreshed before the locked
                // check, so a locked group still shows as selected.
                SelectGroup(head);
                //drag group
                Refresh();

                if (head.Locked)
                    return;

                dragGroup = head.Group;
                draggingGroup = true;
            }
            else
            {
                foreach (GridListRow r in SelectedGridListRows)
                {
                    if (r.Header != null && r.Header.Locked)
                    {
                        return;
                    }
                }


                SelectLinkedRows();
                dragitems = SelectedItems;
                dragitems.GridListHandle = Handle;
                draggingGroup = false;
            }

            mousehook = new MouseHook();
            mousehook.MouseHookEvent += new MouseHookEventHandler(mousehook_MouseHookEvent);
            mousehook.Install();

            Rectangle dragImageBoundRect = GetSelectedRowsRectForDragImage();

            DragItemWindow.ShowWindow(GetDragItemImage(dragImageBoundRect),
                                     new Point(list.RectangleToScreen(dragImageBoundRect).Left, list.RectangleToScreen(dragImageBoundRect).Top));

            object data = dragitems;

            if(draggingGroup)
                data = new GroupDragData(dragGroup, Handle);

            dragging = true;
            // DoDragDrop returns only when the drop completes or is cancelled, so dragging is true
            // exactly while it runs.
            DoDragDrop(data, DragDropEffects.Move);
            dragging = false;

            dragitems = null;

            mousehook.MouseHookEvent -= new MouseHookEventHandler(mousehook_MouseHookEvent);
            mousehook.Uninstall();
            DragItemWindow.HideWindow();

            foreach (GridListRowBase r in Rows)
            {
                r.NotifyRowDragging(false, false);
                if (r is GridListGroupHeader)
                    r.NotifyRowSelected(false);
            }
        }

        /// <summary>
        /// Finds the target row from the sender and moves the dragged items or group there, using
        /// dragDropTop from the last indicator update. Items move only when the target row is not
        /// one of them and they came from this grid. A sender that is not a row leaves the target
        /// null, so no item move happens.
        /// </summary>
        internal void EndDragDrop(object sender, DragEventArgs drgevent)
        {
            GridListRowBase rowSelected = null;
            int index = -1;

            if (sender is GridListItem || sender is GridListHeaderItem)
            {
                rowSelected = (sender as GridListItemBase).Row;
                index = Rows.IndexOf(rowSelected);
            }
            else if (sender is GridListRowBase)
            {
                rowSelected = sender as GridListRowBase;
                index = Rows.IndexOf(rowSelected);
            }


            if (drgevent.Data.GetDataPresent(typeof(GridListItemCollection)))
            {
                GridListItemCollection items =
                    (GridListItemCollection)
                    drgevent.Data.GetData(typeof(GridListItemCollection));

                if (
                    rowSelected != null
                    && !items.Contains(rowSelected.Item)
                    && items.GridListHandle == Handle)
                {
                    MoveItems(items, index, dragDropTop, false);
                }
            }
            else if (drgevent.Data.GetDataPresent(typeof(GroupDragData)))
            {

                GroupDragData d = (GroupDragData)drgevent.Data.GetData(typeof(GroupDragData));

                if (d.Handle == Handle)
                {
                    MoveGroup(d.Group, index, dragDropTop);
                }

            }
        }

        /// <summary>
        /// Selects exactly the rows of the header's group and clears all other item rows; group
        /// headers are only repainted. It returns the header and its rows in Index order, so the
        /// header comes first.
        /// </summary>
        private ArrayList SelectGroup(GridListGroupHeader header)
        {
            ArrayList temp = new ArrayList();
            foreach (GridListRowBase row in Rows)
            {
                if (row is GridListRow)
                {
                    var r = row as GridListRow;
                    bool selected = r.Header == header;
                    r.NotifyRowSelected(selected);
                    if (selected)
                        temp.Add(row);
                }
                else
                {
                    if (row is GridListGroupHeader)
                    {
                        bool selected = row == header;
                        (row as GridListGroupHeader).Invalidate();

                        if (selected)
                            temp.Add(row);
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Matches by reference only; returns null when the group has no header in the list.
        /// </summary>
        private GridListGroupHeader GroupHeaderFromIGridListGroup(IGridListGroup group)
        {
            ArrayList rows = Rows;

            GridListGroupHeader header = null;
            foreach (GridListRowBase row in rows)
            {
                if (row is GridListGroupHeader)
                {
                    if (row.Group == group)
                    {
                        header = row as GridListGroupHeader;
                        break;
                    }
                }
            }

            return header;
        }

        /// <summary>
        /// Moves the selected group one place past its neighbour, targeting the neighbour's first
        /// row. Upward moves insert above that row, downward moves below it. The caller must check
        /// CanMoveSelectedGroup first, because at either end the neighbour index is out of range
        /// and the ArrayList indexer throws.
        /// </summary>
        public bool MoveSelectedGroup(bool up)
        {
            ArrayList rows = Rows;

            IGridListGroup selectedGroup = SelectedGroup;
            ArrayList g = new ArrayList(Groups);
            int i = g.IndexOf(selectedGroup);
            int toindex = 0;

            bool top = false;
            IGridListGroup movegroup;

            if (up)
            {
                movegroup = (IGridListGroup)g[i - 1];
                top = true;
            }
            else
            {
                movegroup = (IGridListGroup)g[i + 1];
            }

            foreach (GridListRowBase row in rows)
            {
                if (row.Group == movegroup)
                {
                    toindex = row.Index;
                    break;
                }
            }

            return MoveGroup(selectedGroup, toindex, top);
        }

        /// <summary>
        /// A locked last group never moves; moving up needs a group above; moving down needs a
        /// following group that is not the locked last one. With groups A, B and C and C locked, B
        /// cannot move down.
        /// </summary>
        public bool CanMoveSelectedGroup(bool up)
        {
            ArrayList g = new ArrayList(Groups);
            if (IsLockedLastGroup(SelectedGroup))
            {
                return false;
            }

            bool s = false;
            if (up)
                if (g.IndexOf(SelectedGroup) > 0)
                    s = true;

            if (!up)
            {
                int i = g.IndexOf(SelectedGroup);
                if (i < 0)
                    s = false;
                else if (i < g.Count - 1)
                {
                    s = true;
                    if (s)
                    {
                        if (IsLockedLastGroup((IGridListGroup)g[i + 1]))
                            s = false;
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Selects the group's rows and moves them together as a whole group.
        /// </summary>
        public bool MoveGroup(IGridListGroup group, int destIndex, bool top)
        {
            GridListGroupHeader header = GroupHeaderFromIGridListGroup(group);
            ArrayList selected = SelectGroup(header);
            return MoveRows(selected, destIndex, top, true);
        }

        /// <summary>
        /// Only rows with items contribute, so the header row adds nothing here; MoveItems adds it
        /// back for whole-group moves.
        /// </summary>
        private bool MoveRows(ArrayList selectedRows, int destIndex, bool top, bool wholeGroup)
        {
            GridListItemCollection items = new GridListItemCollection();

            foreach (GridListRowBase row in selectedRows)
            {
                if (row.Item != null)
                    items.Add(row.Item);
            }

            return MoveItems(items, destIndex, top, wholeGroup);
        }

        /// <summary>
        /// Extends the selection with linked rows, then targets the row just above the first
        /// selected row, inserting above it, or the row just below the last, inserting below it.
        /// Rows 5 and 6 moving up target row 4 with top set.
        /// </summary>
        public bool MoveSelectedItems(bool up)
        {
            bool moved = false;
            SelectLinkedRows();

            GridListRow[] selectedrows = SelectedGridListRows;

            if (selectedrows.Length != 0)
            {
                int index;
                bool top;
                if (up)
                {
                    index = selectedrows[0].Index - 1;
                    top = true;
                }
                else
                {
                    index = selectedrows[selectedrows.Length - 1].Index + 1;
                    top = false;
                }
                moved = MoveItems(SelectedItems, index, top, false);
            }
            return moved;
        }

        /// <summary>
        /// Refuses when any selected row is in a locked group. Up needs the first selected row
        /// below the group header. Down needs a following row outside a locked group that is not
        /// the first blank row. In a randomised group, a linked chain that already reaches the top,
        /// or the position equal to the group's item count, also blocks the move.
        /// </summary>
        public bool CanMoveSelectedItems(bool up)
        {
            bool can = false;
            GridListRow[] srows = SelectedGridListRows;

            foreach (GridListRow r in srows)
            {
                if (r.Header != null && r.Header.Locked)
                {
                    return false;
                }
            }

            if (srows.Length != 0)
            {
                if (up)
                {
                    int headerOffset = 0;
                    if (srows[0].Header != null)
                        headerOffset = 1;

                    can = srows[0].Index > headerOffset;
                    if (can)
                    {
                        if (srows[0].Group != null)
                            if (srows[0].Group.Randomize)
                            {
                                List<GridListRowBase> linkedrows = GetNextLinkedRows(srows[0].Index, true, false);
                                if (linkedrows.Count > 0)
                                    if (linkedrows[0].Index == headerOffset)
                                    {
                                        can = false;
                                    }
                            }
                    }
                }
                else
                {
                    ArrayList rows = Rows;
                    int index = srows[srows.Length - 1].Index;
                    can = index < rows.Count - 1;

                    if (can)
                    {
                        GridListGroupHeader h = (rows[index + 1] as GridListRowBase).Header;

                        if (h != null)
                            can = !h.Locked;
                    }

                    if (can)
                    {
                        if (srows[srows.Length - 1].Group != null)
                            if (srows[srows.Length - 1].Group.Randomize)
                            {
                                List<GridListRowBase> linkedrows = GetNextLinkedRows(srows[srows.Length - 1].Index, false, false);
                                if (linkedrows.Count > 0)
                                    if (linkedrows[linkedrows.Count - 1].Index == srows[srows.Length - 1].Group.GridListItems.Length)
                                    {
                                        can = false;
                                    }
                            }
                    }

                    if (can)
                    {
                        if (rows.Count > index + 1)
                        {
                            GridListRow r = rows[index + 1] as GridListRow;
                            if (r != null)
                                if (r.IsFirstNullRow)
                                    can = false;
                        }
                    }
                }
            }
            return can;
        }

        /// <summary>
        /// Converts an index within the group of the first item into a list index by adding the
        /// group header's Index; with the header at 10 and an index of 2, the target is row 12.
        /// Without a header, as in single-group mode, the index is used unchanged.
        /// </summary>
        public bool MoveItems(GridListItemCollection items, int destIndexWithinGroup, bool top)
        {
            GridListGroupHeader header = null;
            foreach (GridListRowBase row in Rows)
            {
                if (row.Item == items[0])
                {
                    header = row.Header;
                }
            }

            int topindex = 0;
            if (header != null)
                topindex = header.Index + destIndexWithinGroup;
            else
                topindex = destIndexWithinGroup;

            return MoveItems(items, topindex, top, false);
        }

        /// <summary>
        /// Only in randomised groups, judged by the first selected row's group: the selection grows
        /// upward from the first selected row and downward from the last along chains of link
        /// flags.
        /// </summary>
        private void SelectLinkedRows()
        {
            GridListRow[] sel = SelectedGridListRows;
            if (sel.Length == 0)
                return;

            int start = sel[0].Index;
            int end = sel[sel.Length - 1].Index;

            if (sel[0].Group != null)
            {
                if (sel[0].Group.Randomize)
                {
                    GetNextLinkedRows(start, true, true);
                    GetNextLinkedRows(end, false, true);
                }
            }
        }

        /// <summary>
        /// Walks from startIndex for as long as the current row's item carries the link flag
        /// pointing in the walk direction, collecting each next item row, nearest first. If row 5
        /// and row 4 link above and row 3 does not, walking up from 5 returns rows 4 and 3. The
        /// walk stops at the list ends, at a non-item row and at a row without an item.
        /// </summary>
        private List<GridListRowBase> GetNextLinkedRows(int startIndex, bool up, bool select)
        {
            GridListRowBase[] rows = (GridListRowBase[])Rows.ToArray(typeof(GridListRowBase));

            List<GridListRowBase> linkedrows = new List<GridListRowBase>();

            GridListItemLinkType link = GridListItemLinkType.below;
            int increment = 1;

            if (up)
            {
                link = GridListItemLinkType.above;
                increment = -1;
            }

            bool linked = false;
            int index = startIndex;
            do
            {
                bool OK = index < rows.Length - 1;
                if (up)
                    OK = index > 0;

                linked = false;
                if (OK && rows[index].Item != null)
                    if ((rows[index].Item.Link & link) > 0)
                    {
                        index += increment;
                        if (rows[index] is GridListRow)
                        {
                            if (rows[index].Item != null)
                            {
                                linkedrows.Add(rows[index]);

                                if (select)
                                {
                                    rows[index].NotifyRowSelected(true);
                                    rows[index].Invalidate();
                                }
                                linked = true;
                            }
                        }
                    }
            }
            while (linked);

            return linkedrows;
        }

        /// <summary>
        /// Moves the rows of the given items to destIndex and raises MoveBeginning first. While
        /// updates are suspended, the moved rows are taken out of the list, reinserted, re-indexed
        /// and repositioned, and the links broken at both seams are cleared. The finally block then
        /// announces the move, restores the suspend state and rebuilds; it runs even after the
        /// early return for an unchanged position. The method returns false when the move throws.
        /// </summary>
        public bool MoveItems(GridListItemCollection items, int destIndex, bool top, bool wholeGroup)
        {
            if (items == null || items.Count < 1)
                return false;

            if (MoveBeginning != null)
                MoveBeginning(this, EventArgs.Empty);

            bool oldSuspend = SuspendUpdates;
            GridListGroupHeader grpHead = null;
            bool moveFailed = false;

            try
            {
                ArrayList rows = Rows;
                ArrayList selected = new ArrayList();
                int firstSelectedIndex = -1;

                foreach (GridListRowBase row in rows)
                {
                    if (items.Contains(row.Item))
                    {
                        if (firstSelectedIndex < 0)
                            firstSelectedIndex = rows.IndexOf(row);
                        selected.Add(row);
                    }
                }

                // When the first moved row is already at the destination, the method returns
                // false; the finally block still runs.
                if (firstSelectedIndex == destIndex)
                    return false;

                SuspendUpdates = true;

                GridListRowBase destRow = rows[destIndex] as GridListRowBase;
                bool down = firstSelectedIndex < destIndex;

                // A whole-group move puts the header in front of its rows; an empty group uses the
                // header marked as the focused group instead.
                if (wholeGroup)
                {
                    if (selected.Count > 0)
                    {
                        var g = (selected[0] as GridListRow).Header;
                        selected.Insert(0, g);
                        grpHead = g;
                    }
                    else
                    {
                        foreach (GridListRowBase row in rows)
                        {
                            if (row is GridListGroupHeader)
                            {
                                GridListGroupHeader head = row as GridListGroupHeader;
                                if (head.IsFocusedGroup)
                                {
                                    selected.Add(head);
                                    grpHead = head;
                                }
                            }
                        }
                    }
                }

                GridListRowBase first = selected[0] as GridListRowBase;
                GridListRowBase last = selected[selected.Count - 1] as GridListRowBase;
                GridListRowBase beforeFirst = null;
                GridListRowBase afterLast = null;

                // The rows just outside the moved block are noted before removal, so that their
                // links into the block can be cleared afterwards.
                int fir = rows.IndexOf(first);
                if (fir > 0)
                    beforeFirst = rows[fir - 1] as GridListRowBase;

                int lir = rows.IndexOf(last);
                if (lir < rows.Count - 1)
                    afterLast = rows[lir + 1] as GridListRowBase;

                // Remove from old position
                foreach (GridListRowBase moveRow in selected)
                {
                    rows.Remove(moveRow);
                }

                // For a group, a top drop goes to the first row of the target group. A bottom drop
                // at or past that group's last row shifts back by the number of moved rows minus
                // one.
                if (wholeGroup)
                {
                    GridListRowBase rowTop = null;
                    GridListRowBase rowBottom = null;
                    GetTopBottomRowsInGroup(destRow, out rowTop, out rowBottom);

                    int ir = rows.IndexOf(rowTop);
                    int ir2 = rows.IndexOf(rowBottom);

                    if (top)
                        destIndex = ir;
                    else
                    {
                        if (destIndex >= ir2)
                            destIndex -= selected.Count - 1;
                    }
                }
                else
                {
                    // For items, the destination row is found again after removal. When top is
                    // false the block goes after it, otherwise before it: moving B after D in A B
                    // C D E gives A C D B E.
                    destIndex = rows.IndexOf(destRow); //find the index of the dest row after internal rows have been removed

                    // insert into specified point
                    if (top == false && down == true)
                        destIndex++; // one row beyond
                    else if (top == false && down == false)
                        destIndex++; // one row beyond
                    else if (top == false && down == false && destRow is GridListGroupHeader)
                        destIndex++; // one row beyond
                                     //in all other cases just insert at the index (TOP already adjusted)
                }

                GridListRowBase beforeDest = null;
                GridListRowBase afterDest = null;

                if (destIndex > 0)
                    beforeDest = rows[destIndex - 1] as GridListRowBase;
                if (destIndex < rows.Count)
                    afterDest = rows[destIndex] as GridListRowBase;

                // The rows on either side of the insertion point are recorded first, for the link
                // clean-up.
                rows.InsertRange(destIndex, selected);

                int i = 0;
                int j = 0;

                // Index is renumbered from list position, and GroupIndex counts headers only, so
                // both stay in display order.
                foreach (GridListRowBase row in rows)
                {
                    row.Index = i++;

                    if (row is GridListGroupHeader)
                    {
                        (row as GridListGroupHeader).GroupIndex = j++;
                    }
                }
                ReorderListByIndex();

                // re-apply the links
                // remove link of first and link from previous if same group
                if (first.Item != null)
                {
                    first.Item.Link = first.Item.Link & (~GridListItemLinkType.above);
                    if (beforeFirst != null && beforeFirst.Item != null)
                        beforeFirst.Item.Link = beforeFirst.Item.Link & (~GridListItemLinkType.below);
                }

                if (last.Item != null)
                {
                    last.Item.Link = last.Item.Link & (~GridListItemLinkType.below);
                    if (afterLast != null && afterLast.Item != null)
                        afterLast.Item.Link = afterLast.Item.Link & (~GridListItemLinkType.above);
                }

                if (beforeDest != null && beforeDest.Item != null)
                    beforeDest.Item.Link = beforeDest.Item.Link & (~GridListItemLinkType.below);

                if (afterDest != null && afterDest.Item != null)
                    afterDest.Item.Link = afterDest.Item.Link & (~GridListItemLinkType.above);
            }
            catch
            {
                moveFailed = true;
            }
            finally
            {
                if (wholeGroup && !moveFailed)
                {
                    if (grpHead != null)
                        AnnounceGroupMoved(grpHead.Group, grpHead.GroupIndex);
                }
                else if (!moveFailed)
                {
                    AnnounceItemsMoved();
                }
                SuspendUpdates = oldSuspend;
                UpdateGrid();
            }

            return !moveFailed;
        }

        /// <summary>
        /// Finds the first and last rows in Index order whose Group is the same object as the given
        /// row's group; the header is included because it carries the group.
        /// </summary>
        private void GetTopBottomRowsInGroup(GridListRowBase row, out GridListRowBase top, out GridListRowBase bottom)
        {
            var rows = Rows;
            top = null;
            bottom = null;
            foreach (GridListRowBase r in rows)
            {
                if (r.Group == row.Group)
                {
                    if (top == null)
                        top = r;
                    bottom = r;
                }
            }
        }

        /// <summary>
        /// Reports every item row, not only the moved ones, with its position counted from zero
        /// after each header; blank rows are reported with a null item. Subscribers run with
        /// updates suspended, and the grid is rebuilt afterwards.
        /// </summary>
        private void AnnounceItemsMoved()
        {
            ArrayList moveInfo = new ArrayList();

            int indexCount = 0;

            foreach (GridListRowBase row in Rows)
            {
                if (row is GridListGroupHeader)
                {
                    indexCount = 0;
                }
                else if (row is GridListRow)
                {
                    ItemMovedInfo info = new ItemMovedInfo();
                    info.Item = row.Item;
                    info.NewGroup = row.Group;
                    info.NewIndexWithinGroup = indexCount++;
                    moveInfo.Add(info);
                }
            }

            if (ItemsMoved != null && moveInfo.Count > 0)
            {
                ItemsMovedEventArgs e = new ItemsMovedEventArgs();
                e.ItemsMoved = (ItemMovedInfo[])moveInfo.ToArray(typeof(ItemMovedInfo));

                bool oldsuspend = SuspendUpdates;
                SuspendUpdates = true;
                ItemsMoved(this, e);
                SuspendUpdates = oldsuspend;
                UpdateGrid();
            }
        }

        /// <summary>
        /// The group index comes from the header after re-indexing.
        /// </summary>
        private void AnnounceGroupMoved(IGridListGroup group, int groupIndex)
        {
            if (GroupMoved != null)
            {
                GroupMovedEventArgs e = new GroupMovedEventArgs();
                e.Group = group;
                e.GroupIndex = groupIndex;

                GroupMoved(this, e);
            }
        }

        /// <summary>
        /// Sorts rows by Index and stacks them from y 0 by each row's Bottom. Each item row moves
        /// to the group of the last header above it, and the old and new headers are repainted.
        /// TabIndex is reassigned, and numbered visible rows get decimal numbers counted across all
        /// groups until the next rebuild restores the configured style.
        /// </summary>
        private void ReorderListByIndex()
        {
            ArrayList rows = Rows;

            rows.Sort(new IndexComparer());

            list.SuspendLayout();
            int top = 0;
            int num = 1;

            int tabindex = 0;
            IGridListGroup curGroup = null;
            GridListGroupHeader curHeader = null;
            foreach (GridListRowBase row in rows)
            {
                if (row is GridListGroupHeader)
                {
                    curGroup = row.Group;
                    curHeader = row as GridListGroupHeader;
                }
                else
                {
                    row.Group = curGroup;
                    GridListGroupHeader old = row.Header;
                    row.Header = curHeader;

                    if (old != null)
                        old.Invalidate();
                    if (curHeader != null)
                        curHeader.Invalidate();
                }

                row.Top = top;
                row.BringToFront();
                row.TabIndex = tabindex++;

                if (row.UseNumbering && row.Visible)
                    row.Number = (num++).ToString();
                top = row.Bottom;
            }
            list.ResumeLayout();
        }


        /// <summary>
        /// Covers at most three selected rows at or below the top of the view, starting from the
        /// first selected row, without the numbering column. Selected rows at tops 46, 69, 92 and
        /// 115, each 23 high, give a rectangle from 46 to 115. The bottom is clamped to the panel
        /// height, and the width is the row width minus the numbering column.
        /// </summary>
        private Rectangle GetSelectedRowsRectForDragImage()
        {
            int top = -1;
            int bottom = 0;
            int left = 0;
            int right = this.Width;

            int count = 0;

            foreach (GridListRowBase row in Rows)
            {
                if (row.Selected)
                {
                    if (count >= 3)
                        break;

                    if (top < 0)
                    {
                        top = Math.Max(0, row.Top);
                        left = row.Left;
                        right = row.Width;
                        if (row.UseNumbering)
                        {
                            left += NumberingWidth;
                            right -= NumberingWidth;
                        }
                    }

                    if (row.Top >= 0)
                        count++;

                    bottom = Math.Min(panelList.Height, row.Bottom);
                }
            }

            return new Rectangle(left, top, right, bottom - top);
        }


        /// <summary>
        /// Copies the given rectangle of the list's on-screen pixels into a bitmap compatible with
        /// the list's graphics using BitBlt; both device contexts are released in finally, in
        /// reverse order of acquisition.
        /// </summary>
        private Image GetDragItemImage(Rectangle rect)
        {
            Image dragImage = null;

            using (Graphics g2 = list.CreateGraphics())
            {
                dragImage = new Bitmap(rect.Width, rect.Height, g2);

                using (Graphics gdest = Graphics.FromImage(dragImage))
                {
                    IntPtr destdc = g2.GetHdc();

                    try
                    {
                        IntPtr hdc = gdest.GetHdc();

                        try
                        {
                            gdi32.BitBlt(hdc, 0, 0, rect.Width, rect.Height,
                                destdc, rect.Left, rect.Top, RasterOp.SourceCopy);
                        }
                        finally
                        {
                            gdest.ReleaseHdc(hdc);
                        }
                    }
                    finally
                    {
                        g2.ReleaseHdc(destdc);
                    }
                }
            }
            return dragImage;
        }

        MouseHook mousehook;

        /// <summary>
        /// Keeps the drag image next to the pointer. Horizontally it is aligned to the grid's left
        /// edge, past the numbering column when the image is narrower than the list. Vertically it
        /// sits 15 pixels below the pointer. If that would cross the grid bottom, it goes above the
        /// pointer, or is pinned to the bottom when the pointer is below the grid, and downward
        /// auto-scroll starts. A pointer above the first row starts upward auto-scroll.
        /// </summary>
        private void mousehook_MouseHookEvent(object sender, MouseHookEventArgs e)
        {
            int offsetXY = 15;

            Point screenPoint = PointToScreen(new Point(ClientRectangle.X, ClientRectangle.Y));

            int mouseX = screenPoint.X + 1;
            // The first row begins below the header plus 2 pixels; with the grid's screen top at
            // 100 and a 27-pixel header, that is y 129.
            int mouseYMinandItemTop = screenPoint.Y + header.Height + 2;
            int mouseYMax = screenPoint.Y + Height;

            int realY = e.MouseHookStruct.pt.Y;
            int virtualY = realY + offsetXY + DragItemWindow.WindowHeight;

            if (NumberingStyle != GridListNumberingStyle.None && DragItemWindow.WindowWidth < list.Width)
                mouseX += NumberingWidth;
            else
                mouseX += 1;

            if (realY > mouseYMinandItemTop)
            {
                if (virtualY > mouseYMax)
                {
                    if (realY > mouseYMax)
                    {
                        mouseYMinandItemTop = mouseYMax - DragItemWindow.WindowHeight;
                    }
                    else
                    {
                        mouseYMinandItemTop = realY - 30 - DragItemWindow.WindowHeight;
                    }

                    DraggingOutOfList(true, false);
                }
                else
                {
                    mouseYMinandItemTop = realY + offsetXY;
                    DraggingOutOfList(false, false);
                }
            }
            else
            {
                DraggingOutOfList(true, true);
            }

            DragItemWindow.SetLocation(new Point(mouseX, mouseYMinandItemTop));
        }

        /// <summary>
        /// Starts the auto-scroll timer in the given direction while the pointer is out of range,
        /// and stops it once the pointer is back over the rows.
        /// </summary>
        private void DraggingOutOfList(bool isOut, bool up)
        {
            if (!isOut)
            {
                dragouttimer.Stop();
            }
            else
            {
                dragoutup = up;
                if (!dragouttimer.Enabled)
                    dragouttimer.Start();
            }
        }

        Timer dragouttimer = new Timer();

        /// <summary>
        /// Scrolls 10 pixels per tick while a drag is running, clamped at the top and at the last
        /// row like the mouse wheel; the timer stops itself once the drag ends.
        /// </summary>
        private void dragouttimer_Tick(object sender, EventArgs e)
        {
            int offsetScroll = 10;

            if (dragging)
            {
                if (dragoutup)
                {
                    int topItems = list.TopOfItems + offsetScroll;
                    if (topItems > 0)
                        topItems = 0;
                    list.TopOfItems = topItems;
                    checkScroll();
                }
                else
                {
                    if (scrollbar.Enabled)
                    {
                        int i = list.TopOfItems - offsetScroll;
                        if ((i + list.HeightOfItems) < panelList.Height)
                            i = panelList.Height - list.HeightOfItems;
                        list.TopOfItems = i;
                        checkScroll();
                    }
                }
            }
            else
            {
                dragouttimer.Stop();
            }


        }

        /// <summary>
        /// dragging is true only while DoDragDrop runs, and dragDropTop records whether a drop goes
        /// above the target row.
        /// </summary>
        bool draggingGroup;
        bool dragging;
        bool dragDropTop;
        bool dragoutup;

        #endregion

        /// <summary>
        /// True when the last group is locked and this is the final group in Groups. With no groups
        /// at all, IndexOf returns -1, which equals Count - 1, so the result is true.
        /// </summary>
        private bool IsLockedLastGroup(IGridListGroup group)
        {
            bool isLocked = false;

            if (LastGroupLocked)
            {
                ArrayList g = new ArrayList(Groups);
                if (g.IndexOf(group) == g.Count - 1)
                {
                    isLocked = true;
                }
            }

            return isLocked;
        }

        /// <summary>
        /// Needs exactly one selected item. Unlinking needs an existing link; linking above needs
        /// an item before it and linking below an item after it, counted across all groups. Any
        /// other link value is allowed.
        /// </summary>
        public bool CanLinkSelectedItem(GridListItemLinkType linkType)
        {
            bool can = false;
            IGridListItem selected = SelectedItem;

            if (SelectedItems.Count == 1 && selected != null)
            {
                int index = Items.IndexOf(selected);

                if (linkType == GridListItemLinkType.none)
                {
                    if (selected.Link != GridListItemLinkType.none)
                        can = true;
                }
                else if (linkType == GridListItemLinkType.above)
                {
                    if (index > 0)
                        can = true;
                }
                else if (linkType == GridListItemLinkType.below)
                {
                    if (index < Items.Count - 1)
                        can = true;
                }
                else
                    can = true;
            }

            return can;
        }

        public void LinkSelectedItem(GridListItemLinkType linkType)
        {
            LinkSelectedItem(linkType, false);
        }

        /// <summary>
        /// Links the selected item to its neighbour, or with linkToGroup moves it to the top or
        /// bottom of its group first. Linking above or below also sets the facing flag on that
        /// neighbour, except when linking to the group. Unlinking clears the facing flags of both
        /// neighbours and all of the item's own flags. The neighbours are taken from Items order,
        /// so they can belong to another group.
        /// </summary>
        public void LinkSelectedItem(GridListItemLinkType linkType, bool linkToGroup)
        {
            IGridListItem selected = SelectedItem;
            if (selected != null)
            {
                int ourIndex = Items.IndexOf(selected);

                IGridListItem before = null;
                IGridListItem after = null;

                if (ourIndex > 0)
                    before = Items[ourIndex - 1];
                if (ourIndex < Items.Count - 1)
                    after = Items[ourIndex + 1];

                if (linkType == GridListItemLinkType.above)
                {
                    if (linkToGroup)
                    {
                        if (ourIndex > 0)
                        {
                            GridListItemCollection c = new GridListItemCollection();
                            c.Add(selected);

                            int topIndex = 0;
                            // With a project, index 1 within the group means the first row below
                            // the header, because MoveItems adds the header's Index.
                            if (Project != null)
                                topIndex = 1;

                            MoveItems(c, topIndex, true);
                        }
                    }
                    else
                    {
                        if (before != null) before.Link |= GridListItemLinkType.below;
                    }

                    selected.Link |= GridListItemLinkType.above;
                }
                else if (linkType == GridListItemLinkType.below)
                {
                    if (linkToGroup)
                    {
                        int bottomIndex = Items.Count - 1;
                        if (bottomIndex != ourIndex)
                        {
                            GridListItemCollection c = new GridListItemCollection();
                            c.Add(selected);

                            int topIndex = bottomIndex;
                            if (Project != null)
                            {
                                foreach (object o in Rows)
                                {
                                    var head = o as GridListGroupHeader;
                                    if (head != null)
                                    {
                                        foreach (var r in head.Rows)
                                        {
                                            if (r.Item == selected)
                                            {
                                                // The group's row count used as an index within the
                                                // group reaches its last row: with the header at 10
                                                // and rows 11 to 14, 4 gives row 14.
                                                topIndex = head.Rows.Length;
                                                break;
                                            }
                                        }
                                    }

                                    if (topIndex != bottomIndex)
                                        break;
                                }
                            }

                            MoveItems(c, topIndex, false);
                        }
                    }
                    else
                    {
                        if (after != null) after.Link |= GridListItemLinkType.above;
                    }

                    selected.Link |= GridListItemLinkType.below;
                }
                else if (linkType == GridListItemLinkType.none)
                {
                    if (before != null)
                        before.Link = before.Link & (~GridListItemLinkType.below);

                    if (after != null)
                        after.Link = after.Link & (~GridListItemLinkType.above);

                    selected.Link = GridListItemLinkType.none;
                }

            }
        }


        /// <summary>
        /// Cut, Copy and Paste act only on the open text editor and do nothing when it is closed or
        /// has nothing to act on.
        /// </summary>
        public void Cut()
        {
            if (CanCut)
                TextBox.Cut();
        }

        public void Copy()
        {
            if (CanCopy)
                TextBox.Copy();
        }

        public void Paste()
        {
            if (CanPaste)
                TextBox.Paste();
        }

        #region helper numeric up down stuff

        /// <summary>
        /// Each change is written at once as an int, and a blank row first gets a backing item
        /// through EnsureItemExists.
        /// </summary>
        private void spinner_ValueChanged(object sender, EventArgs e)
        {


            if (spinner.Tag is GridListItem)
            {
                GridListItem item = spinner.Tag as GridListItem;
                EnsureItemExists(item);

                if (item.Value != null)
                    item.Value.Value = (int)spinner.Value;
            }
        }
        #endregion

        private void RaiseComboBoxHiddenEvent()
        {
            if (ComboHidden != null)
                ComboHidden(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true unless a handler set Cancel, and true when there are no handlers; callers
        /// that close the editor do so only on true. The handler is also told whether this edit
        /// created a new item.
        /// </summary>
        private bool RaiseTextBoxEvent(bool show)
        {
            bool cancel = true;
            ITextControl tb = textBox;

            if (RichTextBoxDisplayed != null)
            {
                var e = new RichTextBoxDisplayedEventArgs(tb, show);
                e.ItemWasCreated = itemwascreated;

                RichTextBoxDisplayed(this, e);

                if (e.Cancel)
                    cancel = false;
            }
            return cancel;
        }

        private void panelList_Paint(object sender, PaintEventArgs e)
        {
            OnPanelListPaint(e);
        }

        /// <summary>
        /// Called from the list panel's Paint event; it does nothing here and can be overridden by
        /// derived classes to draw on the panel.
        /// </summary>
        protected virtual void OnPanelListPaint(PaintEventArgs e)
        {

        }

        /// <summary>
        /// Keys the editor passes up while typing: Tab and Shift+Tab move to another cell and count
        /// as handled only if the focus moved; Enter closes the editor.
        /// </summary>
        private void textBox_CommandKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Tab)
            {
                if (PerformTab(true))
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyData == (Keys.Shift | Keys.Tab))
            {
                if (PerformTab(false))
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyData == Keys.Enter)
            {
                HideTextBox();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Setting it to true subscribes the editor's Ctrl+Y and Ctrl+Z notifications, which are
        /// then raised as this control's CtrlYPressed and CtrlZPressed events.
        /// </summary>
        [Browsable(false)]
        public bool OverrideUndoRedo
        {
            get { return overrideundo; }
            set
            {
                if (value)
                {
                    textBox.CtrlYPressed += new EventHandler(textBox_CtrlYPressed);
                    textBox.CtrlZPressed += new EventHandler(textBox_CtrlZPressed);
                }

                overrideundo = value;
            }
        }

        bool overrideundo;

        public event EventHandler CtrlYPressed;
        public event EventHandler CtrlZPressed;

        private void textBox_CtrlYPressed(object sender, EventArgs e)
        {
            if (CtrlYPressed != null)
                CtrlYPressed(this, EventArgs.Empty);
        }

        private void textBox_CtrlZPressed(object sender, EventArgs e)
        {
            if (CtrlZPressed != null)
                CtrlZPressed(this, EventArgs.Empty);
        }


        #endregion

        #region Nested type: GridListDrawItemState

        internal enum GridListDrawItemState
        {
            NormalOdd,
            NormalEven,
            Header,
            NumberingColumn,
            GroupHeader,
            LockedHeader
        }

        public delegate void RichTextBoxDisplayedEventHandler(object sender, RichTextBoxDisplayedEventArgs e);

        public delegate void ItemsMovedEventHandler(object sender, ItemsMovedEventArgs e);

        public delegate void GroupMovedEventHandler(object sender, GroupMovedEventArgs e);

        /// <summary>
        /// Orders rows by Index for ReorderListByIndex; unlike indexComparer it expects both
        /// arguments to be rows.
        /// </summary>
        private sealed class IndexComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                int i = 0;
                GridListRowBase row1 = x as GridListRowBase;
                GridListRowBase row2 = y as GridListRowBase;

                if (row1.Index < row2.Index)
                    i = -1;
                else if (row1.Index > row2.Index)
                    i = 1;

                return i;
            }
        }

        #endregion
    }
}
