/*
 * Draws and drives the header row of one group in a GridList. The header shows the group title, an
 * expand button, optional link markers and a randomize summary, and it can host a combo for how
 * many items to include and a check box that sets every child item's check box. Mouse presses
 * handle selection and a control-click cycle over the group's children, and clicks on the expand
 * button expand or collapse the group. The GridList passes tab, drag and focus events to this row,
 * and the header calls back into it to show or hide the shared text box and to rebuild its rows.
 * Assigning Group refreshes the combo and the check box, so it should happen after those controls
 * exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms.Metro;
using System.Globalization;
using Zaldaren.Resources;
using System.Reflection;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Windows.Forms
{
    public sealed class GridListGroupHeader : GridListRowBase, ITextBaseFormat
    {
        #region Private Fields

        // Fields
        internal MetroComboBox combo;
        internal CheckBox checkbox;
        /// <summary>
        /// Set while SetCheckBoxChecked changes the check box, so checkbox_CheckedChanged does not
        /// push the value to the child items.
        /// </summary>
        private bool settingcheck;
        /// <summary>
        /// Left edge of the title area and of the clickable text region, in pixels from the
        /// header's left side.
        /// </summary>
        internal const int titleX = 30, titleY = 8;

        private bool locked = false;

        /// <summary>
        /// Whether the header was already selected before the current press. OnClick reads it so
        /// that only a click on an already selected header opens the title editor.
        /// </summary>
        private bool selectedonmousedown;

        private int groupIndex = -1;
        #endregion

        #region Construction

        /// <summary>
        /// The combo and the check box are created only when the GridList asks for them at
        /// construction. Locked can still create the check box later.
        /// </summary>
        public GridListGroupHeader(GridList gridList)
            : base(gridList)
        {
            // A group header is its own Header, which is the same link that child rows use to
            // point to their group header.
            Header = this;

            if (gridList.ShowGroupIncludeCombo)
            {
                CreateCombo();
            }
            if (gridList.ShowGroupIncludeOption)
            {
                CreateCheckBox();
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The controls are removed from the collection before they are disposed. Setting
                // Group to null afterwards goes through the setter, where PopulateCombo finds
                // combo already null and returns.
                if (combo != null && Controls.Contains(combo))
                {
                    Controls.Remove(combo);
                    combo.Dispose();
                    combo = null;
                }

                if (checkbox != null && Controls.Contains(checkbox))
                {
                    Controls.Remove(checkbox);
                    checkbox.Dispose();
                    checkbox = null;
                }
                Group = null;
            }
            base.Dispose(disposing);
        }



        private void CreateCombo()
        {
            this.combo = new MetroComboBox();
            this.combo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo.Width = 50;
            // Centres a control assumed to be 26 pixels tall. With a GroupHeaderHeight of 40 the
            // top is (40 - 26) / 2 = 7.
            this.combo.Top = (GridList.GroupHeaderHeight - 26) / 2;
            // Placed 8 pixels in from the right edge. The right anchor keeps it there when the
            // header is resized.
            this.combo.Left = this.Width - this.combo.Width - 8;
            this.combo.TabIndex = 1;
            this.combo.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
            this.Controls.Add(this.combo);
        }

        private void CreateCheckBox()
        {
            this.checkbox = new MetroCheckBox()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = Zaldaren.Resources.Properties.Resources.IncludeAll,
                TabIndex = 0
            };
            // Right-aligned against the header's edge and vertically centred, then shifted down by
            // one pixel.
            this.checkbox.Left = this.Width - checkbox.Width;
            this.checkbox.Top = (GridList.GroupHeaderHeight - checkbox.Height) / 2 + 1;
            this.checkbox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
            this.Controls.Add(this.checkbox);
        }

        /// <summary>
        /// Changes the check box without the child items following it. The Group setter assigns
        /// Checked directly, so that change does reach the children.
        /// </summary>
        internal void SetCheckBoxChecked(bool check)
        {
            this.settingcheck = true;
            checkbox.Checked = check;
            this.settingcheck = false;
        }



        private void PopulateCombo()
        {
            if (Group == null || combo == null)
            {
                return;
            }

            // Index 0 holds the "All" text and each later index k holds the integer k - 1, so a
            // group of 3 items gives "All", 0, 1, 2, 3. combo_SelectionChangeCommitted relies on
            // this layout.
            this.combo.Items.Clear();

            this.combo.Items.Add(Zaldaren.Resources.Properties.Resources.All);
            for (var i = 0; i < Group.GridListItems.Length + 1; i++)
            {
                this.combo.Items.Add(i);
            }
            int includeCount = Group.IncludeCount;

            // A negative include count means all items and selects the "All" entry.
            if (includeCount < 0)
            {
                this.combo.SelectedIndex = 0;
                return;
            }
            // Matches the boxed integer added above, so a count of 2 selects index 3.
            this.combo.SelectedItem = includeCount;
        }

        #endregion

        #region Public Properties

        public override IGridListGroup Group
        {
            get
            {
                return base.Group;
            }
            set
            {
                // After the group changes, the combo entries and the check box state are rebuilt
                // from it.
                base.Group = value;
                PopulateCombo();
                if (Group != null && checkbox != null)
                {
                    checkbox.Checked = Group.Randomize;
                }
            }
        }

        public bool IsFocusedGroup
        {
            get
            {
                // True only when the GridList's selected row is this header itself.
                var isGroup = false;

                var row = GridList.SelectedRow;
                if (row != null && row == this)
                {
                    isGroup = true;
                }
                return isGroup;
            }
        }

        #endregion

        #region Internal Properties

        internal int GroupIndex
        {
            get { return groupIndex; }
            set { groupIndex = value; }
        }

        /// <summary>
        /// Locking hides the include combo and turns the check box into the control labelled with
        /// LockedLastGroupCheckText, creating it if needed. Unlocking shows the combo again but
        /// leaves the check box and its text as they are.
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
                if (combo != null)
                {
                    combo.Visible = !locked;
                }

                if (locked)
                {
                    if (checkbox == null)
                    {
                        CreateCheckBox();
                    }
                    checkbox.Text = GridList.LockedLastGroupCheckText;
                }                
            }
        }

        #endregion

        #region Protected Members


        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hovered = true;
            Invalidate();
        }


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // The hover state is read again from the real cursor position. WinForms also raises
            // MouseLeave when the cursor moves onto a child control such as the combo or check
            // box, and in that case the header should stay hovered.
            var pt = PointToClient(MousePosition);
            hovered = ClientRectangle.Contains(pt);
            Invalidate();
        }


        #endregion

        #region Public Members

        // Methods

        public override bool PerformTab(bool forward, bool justEntered)
        {
            // Forward tab order inside the header is title text box, then check box, then combo.
            // It returns true after focus moves to the combo. It returns false once the combo had
            // focus, when nothing here takes focus, when the header is locked, and for any
            // backward tab.
            if (forward)
            {
                Control focusedControl = null;
                foreach (Control c in this.Controls)
                {
                    if (c.Focused)
                    {
                        focusedControl = c;
                        break;
                    }
                }

                // From the title editor, or from no focused child, the editor is closed and the
                // check box is tried first. The result tells whether a combo still follows it.
                if ((focusedControl is ConstantFontTextBox) || focusedControl == null)
                {
                    GridList.HideTextBox();                   
                    if (checkbox != null && checkbox.Visible)
                    {
                        checkbox.Focus();
                        return combo != null;
                    }
                }
                // Reached from the check box, or when no check box was available, so focus moves
                // on to the combo if it is shown.
                if (focusedControl is CheckBox || focusedControl is ConstantFontTextBox || focusedControl == null)
                {
                    if (combo != null && combo.Visible)
                    {
                        combo.Focus();
                        return true;
                    }
                }

                
                if (focusedControl is ComboBox || focusedControl == null)
                {
                    return false;
                }

                // For any other focused child, an unlocked header reopens the title editor.
                if (!locked)
                {
                    GridList.ShowTextBox(this, false);
                    return checkbox != null && combo != null;
                }
                return false;
            }

            return false;
        }

        #endregion

        #region Framework handling

        private bool dragging;
        private bool draggingTop;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Captured before the base handler runs, so the selection state from before this press
            // is kept.
            selectedonmousedown = Selected;
            base.OnMouseDown(e);

            // A left press on the already focused, unlocked header closes an open title editor.
            if (GridList.focusedControl == this && !Locked)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (this.Controls.Contains(GridList.TextBox) && GridList.TextBox.Visible)
                    {
                        GridList.HideTextBox();
                    }
                    else
                    {
                        var mouseIsInExpandButton = this.MouseIsInExpandButton;
                    }
                }
            }
            this.Focus();
            GridList.NotifyFocus(this);

            if (GridList.SelectChildrenWithGroupHeader)
            {
                // Control-click goes through a three-step cycle held in controlclickcount. If the
                // header was not selected, the clicks do this in turn: select the header and its
                // children, then deselect the children, then deselect the header. If it was
                // already selected and expanded, the first click deselects the children and adds
                // an extra step to the count, so the next click goes straight to deselecting the
                // header.
                if (Control.ModifierKeys == Keys.Control)
                {
                    if (controlclickcount == 0)
                    {
                        if (selectedonmousedown)
                        {
                            selected = true;
                            if (Group != null && Group.Expanded)
                            {
                                GridList.DeselectChildren(this);
                                controlclickcount++;
                            }
                        }
                        else
                        {
                            selected = true;
                            if (Group != null && Group.Expanded)
                            {
                                GridList.SelectChildren(this);
                            }
                        }
                    }
                    else if (controlclickcount == 1)
                    {
                        if (Group != null && Group.Expanded)
                        {
                            GridList.DeselectChildren(this);
                        }
                    }
                    else if (controlclickcount == 2)
                    {
                        selected = false;
                    }
                    controlclickcount++;
                    // After the third step the count goes back to 0 and the cycle starts again.
                    if (controlclickcount > 2)
                    {
                        controlclickcount = 0;
                    }
                }
                else
                {
                    // A plain click resets the control-click cycle. On an expanded group it
                    // deselects the children if the header was already selected, and otherwise
                    // selects the header together with its children.
                    controlclickcount = 0;
                    if (Group != null && Group.Expanded)
                    {
                        if (selectedonmousedown)
                        {
                            GridList.DeselectChildren(this);
                        }
                        else if (!selectedonmousedown && !Selected)
                        {
                            selected = true;
                            GridList.SelectChildren(this);
                        }
                    }
                }
            }


            // The handlers above can end with this control disposed, for example when the grid is
            // rebuilt, so nothing further is done in that case.
            if (!IsDisposed)
            {
                if (MouseIsInExpandButton && e.Button == MouseButtons.Left)
                {
                    // DoExpand rebuilds the grid, so the repaint below is skipped.
                    DoExpand();
                    return;
                }
                Invalidate();
            }
           
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A second click on an already selected header, inside the title area, opens the title
            // editor when the grid allows header editing.
            if (MouseIsInTextArea && selectedonmousedown && GridList.EditableGroupHeaders)
            {
                GridList.ShowTextBox(this, false);
            }
            // Once a click has completed, the header counts as selected for the next OnClick.
            selectedonmousedown = true;
        }


        private Rectangle ExpandButtonRect
        {
            get
            {
                // An 11 by 11 square, vertically centred. With a GroupHeaderHeight of 31 its top
                // is (31 - 11) / 2 = 10.
                var bit = (GridList.GroupHeaderHeight - 11) / 2;

                var len = 4;
                // When the grid shows a numbering column or has columns, the square is centred in
                // the numbering width: a width of 35 gives x = 12. Otherwise it sits 4 pixels from
                // the left.
                if (GridList.NumberingStyle != GridListNumberingStyle.None)
                {
                    len = (GridList.NumberingWidth - 11) / 2;
                }
                else
                {
                    if (GridList.Columns != null && GridList.Columns.Length > 0)
                    {
                        len = (GridList.NumberingWidth - 11) / 2;
                    }
                }
                return new Rectangle(len, bit, 11, 11);
            }
        }

        /// <summary>
        /// Whether the cursor was over the expand button at the last mouse move. OnMouseMove uses
        /// it to repaint only when the hover state changes.
        /// </summary>
        private bool mouseWasInExpandButton;

        private bool MouseIsInExpandButton
        {
            get
            {
                // Reads the live cursor position instead of event coordinates, so paint and click
                // handlers can use it as well.
                var mousePos = MousePosition;
                var p = PointToClient(mousePos);
                return ExpandButtonRect.Contains(p);
            }
        }

        private bool MouseIsInTextArea
        {
            get
            {
                var mousePos = MousePosition;
                var p = PointToClient(mousePos);
                // Runs from titleX to the right edge and over the full height of the header.
                Rectangle r = new Rectangle(titleX, 0, this.Width - titleX, this.Height);
                return r.Contains(p);
            }
        }

        private void DoExpand()
        {
            // The flag is toggled before BeginExpanding. The finally block makes sure EndExpanding
            // always follows, even when UpdateGrid throws.
            Group.Expanded = !Group.Expanded;

            GridList.BeginExpanding();
            try
            {
                var group = Group;
            GridList.UpdateGrid();
            // After UpdateGrid, the header for this group is found again among the grid's rows by
            // its Group, instead of using this instance, and its children are selected.
            foreach (var row in GridList.Rows)
            {
                if (row is GridListGroupHeader gridListGroup)
                {
                    if (gridListGroup.Group == group)
                    {
                        GridList.SelectChildren(gridListGroup);
                    }
                }
            }
            }
            finally
            {
                GridList.EndExpanding();
            }
        }

        internal GridListRow[] Rows
        {
            get
            {
                // Collects the data rows whose Header is this header, in the grid's row order. The
                // result is an empty array for a group with no rows.
                var groupChildren = new ArrayList();
                foreach (GridListRowBase row in GridList.Rows)
                {
                    if (row is GridListRow gridListRow)
                    {
                        if (row.Header == this)
                        {
                            groupChildren.Add(gridListRow);
                        }
                    }
                }

                return (GridListRow[])groupChildren.ToArray(typeof(GridListRow));
            }
        }


        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);


            // The editors are closed only when focus has left the whole GridList, so moving focus
            // into the text box or combo keeps them open.
            if (!GridList.ContainsFocus)
            {
                GridList.HideTextBox();
                GridList.HideComboBox();
            }
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (Selected)
            {
                using (var solidBrush = new SolidBrush(GridList.Appearance.GroupHeaderSelected))
                {
                    pevent.Graphics.FillRectangle(solidBrush, 0, 0, Width, Height);
                }
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            var foreColor = GridList.Appearance.ItemText;

            var isFocused = IsFocusedGroup;
            if (GridList.AllowControlMultiSelect)
            {
                var isSelected = Selected;
            }
            var foreBrush = GDICache.GetSolidBrush(foreColor);

            if (checkbox != null)
            {
                checkbox.ForeColor = foreColor;
            }

            if (Group != null)
            {
                // Nothing below this point is drawn for an empty title, including the expand
                // button and the link markers.
                if (Group.Title.Length > 0)
                {
                    var sf = new StringFormat();
                    try
                    {
                        g = e.Graphics;
                        sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
                        sf.Trimming = StringTrimming.EllipsisWord;
                        var gdiFont = GridList.Appearance.GroupHeaderFont;
                        using (var italicfont = new GdiFont(gdiFont.Name, gdiFont.SizeInPoints, FontStyle.Italic, 1, FontQuality.ClearTypeNatural, MapMode.Text, FontPrecision.TrueType))
                        {
                            using (var nmtitleFont = new GdiFont(gdiFont.Name, gdiFont.SizeInPoints, FontStyle.Bold, 1, FontQuality.ClearTypeNatural, MapMode.Text, FontPrecision.TrueType))
                            {
                                var width = Width;
                                // The title stops 8 pixels before a visible check box.
                                if (checkbox != null && checkbox.Visible)
                                {
                                    width = checkbox.Left - 8;
                                }
                                var rectangle = new Rectangle(titleX, 0, width - titleX, this.Height);
                                GridList.DrawCenteredText(g, Group.Title, nmtitleFont, foreBrush.Color, rectangle, false);

                                if (Group.Randomize)
                                {
                                    var size = nmtitleFont.GetTextExtent(g, Group.Title, rectangle.Width);
                                    // The randomize summary starts 16 pixels after the measured
                                    // end of the bold title.
                                    var x = rectangle.Left + size.Width + (15 + 1);
                                    var textrectangle = new Rectangle(x, rectangle.Y, Width - x, rectangle.Height);
                                    string sizetext;
                                    // An include count of -1 shows the all-items text and 1 shows
                                    // the singular text. Every other value, 0 included, is put
                                    // into the plural format string.
                                    if (Group.IncludeCount == -1)
                                    {
                                        sizetext = Properties.Resources.QuestionGroupRandomizeAll;
                                    }
                                    else if (Group.IncludeCount == 1)
                                    {
                                        sizetext = Properties.Resources.QuestionGroupRandomizeIncludeOne;
                                    }
                                    else
                                    {
                                        sizetext = String.Format(CultureInfo.CurrentCulture,
                                                                 Properties.Resources.QuestionGroupRandomizeIncludeMorethanOne,
                                                                 Group.IncludeCount);
                                    }
                                    GridList.DrawCenteredText(g, sizetext, italicfont, foreBrush.Color, textrectangle, false);
                                }
                                //draw include X of Y combobox text
                                if (GridList.ShowGroupIncludeCombo && !this.Locked)
                                {
                                    using (GdiFont font3 = GdiFont.FromFont(GridList.Font))
                                    {
                                        sf.LineAlignment = StringAlignment.Center;
                                        // The "Include:" label starts 55 pixels to the left of the
                                        // combo.
                                        var comboPos = this.combo.Left - 55;
                                        rectangle = new Rectangle(comboPos, 1, Width - comboPos, Height - 1);
                                        GridList.DrawCenteredText(g, Properties.Resources.IncludeColon, font3, foreBrush.Color, rectangle, false);
                                    }
                                }
                                // When the group is randomized and its first item is linked to the
                                // item above, a link image is drawn at the bottom of the numbering
                                // column.
                                if (Group.GridListItems.Length > 0 && Group.Randomize && (Group.GridListItems[0].Link & Zaldaren.Enums.GridListItemLinkType.above) > 0)
                                {
                                    var depthQuestionSeparatorBottom = (Bitmap)GDICache.GetImage(Assembly.GetExecutingAssembly(), "Zaldaren.Windows.Forms.Resources.LinkTop.png");
                                    var left = GridList.NumberingWidth / 2 - depthQuestionSeparatorBottom.Width / 2;
                                    g.DrawImage(depthQuestionSeparatorBottom, left, Height - depthQuestionSeparatorBottom.Height, depthQuestionSeparatorBottom.Width, depthQuestionSeparatorBottom.Height);
                                }
                                // When the previous group is randomized and its last item is
                                // linked to the item below, a link image is drawn at the top of
                                // the numbering column so the link runs across this header.
                                if (GroupIndex > 0
                                    && GridList.Groups[GroupIndex - 1].GridListItems.Length > 0
                                    && GridList.Groups[GroupIndex - 1].Randomize
                                    && (GridList.Groups[GroupIndex - 1].GridListItems[GridList.Groups[GroupIndex - 1].GridListItems.Length - 1].Link & Zaldaren.Enums.GridListItemLinkType.below) > 0)
                                {
                                    var depthQuestionSeparatorTop = (Bitmap)GDICache.GetImage(Assembly.GetExecutingAssembly(), "Zaldaren.Windows.Forms.Resources.LinkBottom.png");
                                    var numberingColWidth = GridList.NumberingWidth;
                                    var left = numberingColWidth / 2 - depthQuestionSeparatorTop.Width / 2;
                                    g.DrawImage(depthQuestionSeparatorTop, left, 0, depthQuestionSeparatorTop.Width, depthQuestionSeparatorTop.Height);
                                }
                                if (Group.GridListItems.Length > 0)
                                {
                                    DrawExpandButton(g);
                                }
                            }
                        }
                    }
                    finally
                    {
                        sf.Dispose();
                        g = e.Graphics;
                    }
                }
            }

            if (dragging)
            {
                // While a row is dragged over the header, a top drop shows as a line along the top
                // edge. Any other drop tints the whole header with the drag colour at alpha 30,
                // taken from titleX.
                if (draggingTop)
                {
                    using (Pen pen = new Pen(GridList.Appearance.DragWindowColor))
                    {
                        g.DrawLine(pen, 0, 0, Width, 0);
                    }
                }
                else
                {
                    using (SolidBrush drag = new SolidBrush(Color.FromArgb(titleX, GridList.Appearance.DragWindowColor)))
                    {
                        g.FillRectangle(drag, 0, 0, Width, Height);
                    }
                }
            }
        }


        #endregion

        #region Framework handling



        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (MouseIsInExpandButton != mouseWasInExpandButton)
            {
                this.Invalidate();
                mouseWasInExpandButton = MouseIsInExpandButton;
            }
        }

        private void DrawExpandButton(Graphics g)
        {
            using (var fill = new SolidBrush(MetroTheme.ColorTable.WindowColor))
            {
                var r = ExpandButtonRect;
                g.FillRectangle(fill, r);
                // Shrunk by one pixel because DrawRectangle draws one pixel beyond the given width
                // and height. Without this the border would spill outside the filled square.
                r.Width--;
                r.Height--;
                using (var pen = new Pen(this.MouseIsInExpandButton ? MetroTheme.ColorTable.ToolButtonBorderHoverColor : MetroTheme.ColorTable.ToolButtonBorderColor))
                {
                    g.DrawRectangle(pen, r);

                    //Minus sign
                    g.DrawLine(pen, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);

                    //Vertical line for plus sign
                    if (!Group.Expanded)
                    {
                        // The vertical stroke is added only while the group is collapsed, so the
                        // button shows plus when collapsed and minus when expanded.
                        g.DrawLine(pen, r.X + r.Width / 2, r.Y + 2, r.X + r.Width / 2, r.Bottom - 2);
                    }
                    return;
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // A locked header refuses every drop.
            if (Locked)
            {
                drgevent.Effect = DragDropEffects.None;
            }
            else
            {
                base.OnDragOver(drgevent);
            }
        }

        public override void NotifyRowDragging(bool dragging, bool top)
        {
            // Repaints only when the drag state or the drop side actually changes.
            if (dragging != this.dragging || draggingTop != top)
            {
                this.draggingTop = top;
                this.dragging = dragging;
                Invalidate();
            }
        }
        #endregion

        #region Event handling

        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var i = -1;
            // Index 0 is "All" and stores -1. Any other index holds the boxed count that
            // PopulateCombo added.
            if (combo.SelectedIndex > 0)
            {
                i = (int) combo.SelectedItem;
            }
            Group.IncludeCount = i;
        }

        private void checkbox_CheckedChanged(object sender, EventArgs e)
        {
            if (settingcheck)
            {
                return;
            }

            // Pushes the header's state to every visible item in the child rows that has its own
            // check box, setting both the control and the item's stored value.
            foreach (var row in Rows)
            {
                foreach (var item in row.VisibleItems)
                {
                    if (item is GridListItem item2)
                    {
                        if (item2.checkCheckbox != null)
                        {
                            item2.checkCheckbox.Checked = checkbox.Checked;
                            item2.Value.Value = checkbox.Checked;
                        }
                    }
                }
            }
        }
        #endregion



        /// <summary>
        /// Every font default comes from the grid's group header font.
        /// </summary>
        string ITextBaseFormat.DefaultFontName => this.GridList.Appearance.GroupHeaderFont.Name;

        public Model.ITextStyleRef DefaultTextStyle => null;

        public Model.Text.TextStyles.IThemeTextStyleFactory ThemeTextStyleFactory => null;

        string ITextBaseFormat.MajorFontName => this.GridList.Appearance.GroupHeaderFont.Name;

        string ITextBaseFormat.MinorFontName => this.GridList.Appearance.GroupHeaderFont.Name;

        float ITextBaseFormat.DefaultFontSize => this.GridList.Appearance.GroupHeaderFont.SizeInPoints;

        Model.Text.TextColor ITextBaseFormat.DefaultForeColor => this.GridList.Appearance.ItemText;

        /// <summary>
        /// Explicit colours pass through unchanged. Any theme colour is resolved to the grid's item
        /// text colour.
        /// </summary>
        Color ITextBaseFormat.GetColor(Model.Text.TextColor textColor)
        {
            if (textColor.ThemeColorType == Enums.ThemeColorType.None)
            {
                return textColor.Color;
            }
            else
            {
                return this.GridList.Appearance.ItemText;
            }
        }

        Color ITextBaseFormat.DefaultLinkColor => Color.Blue;

        FontStyle ITextBaseFormat.DefaultFontStyle => this.GridList.Appearance.GroupHeaderFont.Style;

        bool ITextBaseFormat.DefaultSmallCaps => false;

        bool ITextBaseFormat.DefaultAllCaps => false;

        Enums.TextAlign ITextBaseFormat.DefaultTextAlign => Enums.TextAlign.Left;

        bool ITextBaseFormat.DefaultTextShadow => false;

        float ITextBaseFormat.DefaultLineSpacing => Zaldaren.Text.BlockStyles.DefaultBase.LineSpacing.Value;

        Enums.LineSpacingRule ITextBaseFormat.DefaultLineSpacingRule => Zaldaren.Text.BlockStyles.DefaultBase.LineSpacingRule.Value;

        float ITextBaseFormat.DefaultFirstLineMargin => Zaldaren.Text.BlockStyles.DefaultBase.FirstLineMargin.Value;

        float ITextBaseFormat.DefaultLeadingMargin => Zaldaren.Text.BlockStyles.DefaultBase.LeadingMargin.Value;

        float ITextBaseFormat.DefaultSpacingBefore => Zaldaren.Text.BlockStyles.DefaultBase.SpacingBefore.Value;

        float ITextBaseFormat.DefaultSpacingAfter => Zaldaren.Text.BlockStyles.DefaultBase.SpacingAfter.Value;

        /// <summary>
        /// Subscriptions are discarded and the event is never raised.
        /// </summary>
        public event EventHandler Changed { add { } remove { } }
    }
}
