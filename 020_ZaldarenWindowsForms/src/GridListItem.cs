/*
 * Represents one cell of a grid-list row. It holds a GridListItemValue, paints it according to its
 * GridListItemDisplayType, and turns mouse clicks and Tab keys into edits, toggles, button
 * callbacks or link events. Optional child controls are created on demand, added to Row.Controls,
 * repositioned on resize, shown or hidden with the value and the item's visibility, and unhooked
 * and disposed in DisposeManagedResources: an inline checkbox that gates editing, a "more" button,
 * and a centred checkbox or radio for boolean cells. The text box, combo and spinner editors
 * belong to the shared GridList, so this item only asks the grid to show or hide them and
 * recognises its own edit mode from the text box's parent and Tag. NotifyPaint draws the left
 * image first because it records imageright for the text painters, and PaintTextWithLinks records
 * the link rectangles that later mouse events hit-test.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

public class GridListItem : GridListItemBase, ITextBaseFormat
{
    public GridListItem(GridListRowBase row)
        : base(row)
    {

    }

    /// <summary>
    /// Centred checkbox created by SetDisplayType for Checkbox cells; its clicks are routed into
    /// NotifyMouseDown.
    /// </summary>
    internal CheckBox checkCheckbox;
    /// <summary>
    /// Centred radio button created by SetDisplayType for Radio cells.
    /// </summary>
    RadioButton checkRadio;

    /// <summary>
    /// Inline checkbox created through HasCheckBox; while it is unchecked it blocks edit mode and
    /// disables the button, and its state is mirrored into Value.Checked.
    /// </summary>
    CheckBoxEx checkbox;
    /// <summary>
    /// The "more" button created through HasButton; clicking it calls Value.OnButtonClicked.
    /// </summary>
    MetroButton button;

    /// <summary>
    /// Gap in pixels between the button and the cell's right edge, also reserved by TextBounds.
    /// </summary>
    const int buttonMargin = 6;

    /// <summary>
    /// Each child control is removed from the row, unhooked from the handler this class attached,
    /// and disposed. The value is then disposed as well, so the item owns any value assigned to it.
    /// The fields are nulled so the Has* properties read false afterwards.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (button is not null)
        {
            Row.Controls.Remove(button);
            this.button.Click -= new EventHandler(button_Click);
            button.Dispose();
            button = null;
        }

        if (checkbox is not null)
        {
            Row.Controls.Remove(checkbox);
            checkbox.CheckedChanged -= new EventHandler(checkbox_CheckedChanged);
            checkbox.Dispose();
            checkbox = null;
        }

        if (checkCheckbox is not null)
        {
            Row.Controls.Remove(checkCheckbox);
            checkCheckbox.Click -= new EventHandler(checkCheckbox_Click);
            checkCheckbox.Dispose();
            checkCheckbox = null;
        }

        if (checkRadio is not null)
        {
            Row.Controls.Remove(checkRadio);
            checkRadio.MouseDown -= new MouseEventHandler(checkRadio_MouseDown);
            checkRadio.Dispose();
            checkRadio = null;
        }

        if (val is not null)
        {
            val.Dispose();
            val = null;
        }
    }

    protected override void DisposeUnmanagedResources()
    {
        
    }

    /// <summary>
    /// Backing field; the Value setter also points val.Item back at this item.
    /// </summary>
    GridListItemValue val;
    public GridListItemValue Value
    {
        get
        {
            return val;
        }
        // Only a different instance triggers OnValueChanged, the back-reference and the push of a
        // boolean payload into the centred control. The visibility refresh below runs on every
        // assignment, so re-assigning the same value still re-syncs the child controls. Child
        // controls are hidden while the value is null, and the button also needs Value.Editable.
        set
        {
            if (val != value)
            {
                GridListItemValue previousValue = val;
                val = value;

                OnValueChanged(previousValue, val);

                if (val is not null)
                {
                    val.Item = this;

                    // Boolean payloads drive the centred checkbox or radio; payloads of other
                    // types leave those controls untouched.
                    if (val.Value is bool)
                    {
                        SetCheckBoxDisplay((bool)val.Value);
                    }
                }
            }

            if (checkCheckbox is not null)
            {
                checkCheckbox.Visible = Value is not null;
                checkCheckbox.BackColor = BackgroundColor;
            }

            if (checkRadio is not null)
            {
                checkRadio.Visible = Value is not null;
                checkRadio.BackColor = BackgroundColor;
            }

            if (button is not null)
            {
                button.Visible = Value is not null && Value.Editable;
            }
        }
    }

    /// <summary>
    /// Text form of the payload. An Enum gives its localized description and any other object gives
    /// its ToString. A missing item or a null payload gives an empty string, which the painters
    /// treat as nothing to draw.
    /// </summary>
    public string ValueString
    {
        get
        {
            string val2 = string.Empty;

            if (val is not null &&
                val.Value is not null)
            {
                if (val.Value is Enum)
                {
                    val2 = ((Enum)val.Value).GetLocalizedDescription();
                }
                else
                {
                    val2 = val.Value.ToString();
                }
            }
            return val2;
        }
    }

    /// <summary>
    /// Called after the field has been replaced but before Item is set on the new value; the base
    /// implementation does nothing.
    /// </summary>
    protected virtual void OnValueChanged(GridListItemValue previousValue, GridListItemValue newValue)
    {

    }


    GridListItemDisplayType displayType;
    public GridListItemDisplayType DisplayType
    {
        get
        {
            return displayType;
        }
        // Assigning the current type again is ignored; a change calls SetDisplayType, which
        // creates the centred checkbox or radio for those two types.
        set
        {
            if (displayType != value)
            {
                displayType = value;
                SetDisplayType();
            }
        }
    }

    public bool HasCheckBox
    {
        get
        {
            return checkbox is not null;
        }
        // Setting true creates the 13x13 inline checkbox once, 10 px in from the cell's left edge
        // and vertically centred; setting false leaves an existing checkbox in place. Its initial
        // state is taken from Value.Checked. If a button already exists it is enabled only when
        // the checkbox is checked, which is the same rule the button setter applies when the
        // button is created second.
        set
        {
            if (value && checkbox is null)
            {
                checkbox = new CheckBoxEx()
                {
                    Height = 13,
                };
                checkbox.Top = (Height - checkbox.Height) / 2;
                checkbox.Left = Left + 10;
                checkbox.Width = 13;
                checkbox.Checked = Value.Checked;
                if (HasButton)
                {
                    button.Enabled = checkbox.Checked;
                }
                checkbox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
                Row.Controls.Add(checkbox);
            }
        }
    }

    /// <summary>
    /// Fixes the button at 70x30, vertically centred, anchored right and 6 px from the item's right
    /// edge. With Right = 300 the button's Left becomes 300 - 6 - 70 = 224.
    /// </summary>
    private void PositionButton()
    {
        if (button is not null)
        {
            button.Size = new System.Drawing.Size(70, 30);
            button.Top = (Height - button.Height) / 2;
            button.Anchor = System.Windows.Forms.AnchorStyles.Right;
            button.Left = Right - buttonMargin - button.Width;
        }
    }

    public bool HasButton
    {
        get
        {
            return button is not null;
        }
        // Creates the button once, using the localized MoreDotDotDot text. It is visible only for
        // an editable value, and when an inline checkbox exists its enabled state follows that
        // checkbox.
        set
        {
            if (value && button is null)
            {
                button = new MetroButton();
                PositionButton();
                button.Text = Zaldaren.Resources.Properties.Resources.MoreDotDotDot;
                if (HasCheckBox)
                {
                    button.Enabled = checkbox.Checked;
                }
                button.Click += new EventHandler(button_Click);
                button.Visible = Value is not null && Value.Editable;
                Row.Controls.Add(button);
            }
        }
    }

    /// <summary>
    /// Distance from the button's left edge to the cell's right edge, or 40 when there is no
    /// button. With Left = 100, Width = 200 and the button at 224, the result is 100 + 200 - 224 =
    /// 76, which is the button width plus buttonMargin.
    /// </summary>
    public int ButtonLeft
    {
        get
        {
            if (HasButton)
            {
                return Left + Width - button.Left;
            }
            return 40;
        }
    }

    public bool DeleteFlag { get; set; }

    /// <summary>
    /// On a selected row the centred checkbox and radio are shown even for an empty cell; otherwise
    /// they appear only when a value is present. The button rule is the same in both branches, and
    /// background colours are refreshed so the controls match the current cell background.
    /// </summary>
    public override void NotifyItemSelected(bool selected)
    {
        base.NotifyItemSelected(selected);

        if (Row.Selected)
        {
            if (checkCheckbox is not null)
            {
                checkCheckbox.Visible = true;
                checkCheckbox.BackColor = BackgroundColor;
            }

            if (checkRadio is not null)
            {
                checkRadio.Visible = true;
                checkRadio.BackColor = BackgroundColor;
            }

            if (button is not null)
            {
                button.Visible = Value is not null && Value.Editable;
            }
        }
        else
        {
            if (checkCheckbox is not null)
            {
                checkCheckbox.Visible = Value is not null;
                checkCheckbox.BackColor = BackgroundColor;
            }

            if (checkRadio is not null)
            {
                checkRadio.Visible = Value is not null;
                checkRadio.BackColor = BackgroundColor;
            }

            if (button is not null)
            {
                button.Visible = Value is not null && Value.Editable;
            }
        }
    }

    /// <summary>
    /// True only while the grid's shared text box is parented to this row, tagged with this item
    /// and visible, so an editor open on another cell does not count.
    /// </summary>
    private bool EditMode
    {
        get
        {
            return GridList.TextBox.Parent == Row &&
                GridList.TextBox.Tag == this &&
                GridList.TextBox.Visible;
        }
    }

    /// <summary>
    /// An unchecked inline checkbox blocks editing. Rich-text cells open the shared text box with
    /// its rich flag set to true and plain editable cells with false; other types do nothing.
    /// </summary>
    private void EnterEditMode()
    {
        if (HasCheckBox &&
            !checkbox.Checked)
        {
            return;
        }

        if (DisplayType == GridListItemDisplayType.EditableRichtext)
        {
            GridList.ShowTextBox(this, true);
        }
        else if (DisplayType == GridListItemDisplayType.EditableText)
        {
            GridList.ShowTextBox(this, false);
        }
    }

    /// <summary>
    /// Link hit areas in row coordinates, replaced by PaintTextWithLinks on each paint; starting
    /// empty keeps the Length checks valid before the first paint.
    /// </summary>
    private Rectangle[] hyperlinkrects = Array.Empty<Rectangle>();

    /// <summary>
    /// A left click first toggles or selects the check state, then runs the type-specific click
    /// action, and finally tests the link rectangles recorded during the last paint.
    /// </summary>
    public override void NotifyMouseDown(MouseEventArgs e)
    {
        base.NotifyMouseDown(e);

        if (e.Button == MouseButtons.Left)
        {
            DoCheckBoxSelect();

            DoClicked();

            // hyperlink no text
            if (hyperlinkrects.Length > 0 &&
                Value is not null)
            {
                if (MouseInHyperlinkRect(e, out var rect))
                {
                    // Rectangles and Value.HyperlinkIDs are matched by position, so the index of
                    // the hit rectangle picks the link id. For example, a click in the second
                    // rectangle sends HyperlinkIDs[1] with the LinkClicked event.
                    int index = 0;

                    foreach (var hyperlinkRect in hyperlinkrects)
                    {
                        if (hyperlinkRect == rect)
                        {
                            string id = Value.HyperlinkIDs[index];
                            Row.Item.OnItemEvent(Value, GridListItemEvent.LinkClicked, new object[] { id });
                            break;
                        }

                        index++;
                    }
                }
            }


        }
    }

    /// <summary>
    /// Skipped while the grid shows a wait cursor. A Hyperlink column shows the hand over the whole
    /// cell; otherwise the hand appears only over a recorded link rectangle, and elsewhere the
    /// cursor is reset to the default.
    /// </summary>
    public override void NotifyMouseMove(MouseEventArgs e)
    {
        base.NotifyMouseMove(e);

        if (null == this.GridList ||
            !this.GridList.UseWaitCursor)
        {
            if (hyperlinkrects.Length > 0 ||
                (null != Column && Column.DisplayType == GridListItemDisplayType.Hyperlink))
            {
                if (null != Column && Column.DisplayType == GridListItemDisplayType.Hyperlink)
                {
                    Cursor.Current = Cursors.Hand;
                }
                else
                {
                    if (MouseInHyperlinkRect(e, out var rect))
                    {
                        Cursor.Current = Cursors.Hand;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first recorded rectangle that contains the mouse point, or Rectangle.Empty with
    /// false.
    /// </summary>
    bool MouseInHyperlinkRect(MouseEventArgs e, out Rectangle rect)
    {
        var pt = new Point(e.X, e.Y);

        foreach (var hyperlinkRect in hyperlinkrects)
        {
            if (hyperlinkRect.Contains(pt))
            {
                rect = hyperlinkRect;
                return true;
            }
        }

        rect = Rectangle.Empty;
        return false;
    }

    /// <summary>
    /// Decides whether Tab may leave this cell. Going forward, it holds while editing if a button
    /// follows, or while the inline checkbox has focus. Going backward, it holds while editing if a
    /// checkbox precedes, or while the button has focus. These rules mirror the stop order used by
    /// PerformTabbedTo.
    /// </summary>
    public virtual bool CanTabAway(bool forward)
    {
        if (forward)
        {
            if (EditMode)
            {
                if (HasButton)
                {
                    return false;
                }
            }

            if (HasCheckBox)
            {
                if (checkbox.Focused)
                {
                    return false;
                }
            }
        }
        else
        {
            if (EditMode)
            {
                if (HasCheckBox)
                {
                    return false;
                }
            }

            if (HasButton)
            {
                if (button.Focused)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Walks the cell's internal Tab stops: forward the order is inline checkbox, editor, button,
    /// and backward it is button, editor, checkbox. It returns false after moving focus to one of
    /// its own controls. When no stop applies, it asks the grid to ensure the item exists, runs
    /// DoClicked and returns true.
    /// </summary>
    public virtual bool PerformTabbedTo(bool forward)
    {
        if (forward)
        {
            // first checkbox
            if (HasCheckBox)
            {
                if (checkbox.Focused)
                {
                    // Leaving a checked checkbox opens the type's editor; if a button follows,
                    // false keeps the tab inside the cell.
                    if (checkbox.Checked)
                    {
                        DoClicked();
                        if (HasButton)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else if (!EditMode)
                {
                    // Focus lands on the checkbox first unless the button already has it.
                    if ((HasButton && button.Focused) == false)
                    {
                        checkbox.Focus();
                        return false;
                    }
                }
            }

            // then button
            if (HasButton)
            {
                // Tabbing forward out of the editor closes the shared text box and moves focus to
                // the button.
                if (EditMode)
                {
                    GridList.HideTextBox();
                    button.Focus();
                    return false;
                }
                else if (button.Focused)
                {
                    return true;
                }
            }

            // then image button
            if (DisplayType == GridListItemDisplayType.ImageButton)
            {
                return true;
            }
        }
        else
        {
            // first button
            if (HasButton)
            {
                // Going backward from the button opens the editor; with a checkbox present, false
                // keeps the next stop on that checkbox.
                if (button.Focused)
                {
                    DoClicked();
                    return HasCheckBox is false;
                }
                else if (!EditMode)
                {
                    // Arriving from outside, an unchecked checkbox takes focus instead of the
                    // button, because the button stays disabled while the checkbox is unchecked.
                    if (HasCheckBox &&
                        !checkbox.Checked)
                    {
                        checkbox.Focus();
                        return false;
                    }

                    button.Focus();
                    return false;
                }
            }

            // then checkbox
            if (HasCheckBox &&
                EditMode)
            {
                // Tabbing backward out of the editor closes the text box and moves focus to the
                // checkbox.
                GridList.HideTextBox();
                checkbox.Focus();
                return false;
            }

            // then image button
            if (DisplayType == GridListItemDisplayType.ImageButton)
            {
                return true;
            }
        }

        GridList.EnsureItemExists(this);
        DoClicked();
        return true;
    }

    /// <summary>
    /// Runs the click action for the display type. Editable text enters edit mode, Combo and
    /// Spinner ask the grid to show its shared editor, and ImageButton and Hyperlink call
    /// Value.OnButtonClicked. Other types focus the row unless the cell has its own checkbox or
    /// button. An empty cell does nothing unless the grid uses a fixed row count; every other path
    /// ends by asking the grid to ensure this item exists.
    /// </summary>
    internal void DoClicked()
    {
        if (val is null &&
            !GridList.UseFixedRowCount)
        {
            return;
        }

        if (displayType == GridListItemDisplayType.EditableRichtext ||
            displayType == GridListItemDisplayType.EditableText)
        {
            EnterEditMode();
        }
        else if (displayType == GridListItemDisplayType.Combo)
        {
            GridList.ShowComboBox(this);
        }
        else if (displayType == GridListItemDisplayType.Spinner)
        {
            GridList.ShowSpinner(this);
        }
        else if (displayType == GridListItemDisplayType.ImageButton ||
            displayType == GridListItemDisplayType.Hyperlink)
        {
            Value?.OnButtonClicked();
        }
        else
        {
            if (!HasButton &&
                !HasCheckBox)
            {
                Row.Focus();
            }
        }

        GridList.EnsureItemExists(this);
    }

    /// <summary>
    /// Applies a click to the check state. Checkbox cells flip the boolean payload, and a
    /// non-boolean payload counts as false, so it becomes true. Radio cells set the payload to true
    /// and tell the grid a radio was checked. Without a boolean payload the grid is first asked to
    /// ensure the item exists, and if there is still no value the centred control is shown
    /// unchecked. Clicks on other types are reported to the grid, and group include checkboxes are
    /// updated in every case.
    /// </summary>
    internal void DoCheckBoxSelect()
    {
        bool isChecked = false;

        if (val is not null &&
            val.Value is bool)
        {
            isChecked = (bool)val.Value;
        }
        else
        {
            GridList.EnsureItemExists(this);
        }

        if (val is not null)
        {
            if (displayType == GridListItemDisplayType.Checkbox)
            {
                val.Value = !isChecked;
            }
            else if (displayType == GridListItemDisplayType.Radio)
            {
                val.Value = true;
                GridList.NotifyRadioChecked(this);
            }
        }
        else
        {
            SetCheckBoxDisplay(false);
        }

        if (displayType != GridListItemDisplayType.Checkbox &&
            displayType != GridListItemDisplayType.Radio)
        {
            GridList.NotifyNonCheckBoxItemClicked(this);
        }

        GridList.UpdateGroupIncludeCheckBoxes();
    }

    /// <summary>
    /// Set while SetCheckBoxDisplay changes Checked in code, so checkRadio_CheckedChanged does not
    /// treat that change as a user click and re-enter DoCheckBoxSelect.
    /// </summary>
    bool radioChecking = false;
    /// <summary>
    /// Pushes a boolean into the centred checkbox or radio that matches the display type, skipping
    /// a control that is missing or already disposed.
    /// </summary>
    internal void SetCheckBoxDisplay(bool isChecked)
    {
        radioChecking = true;

        if (displayType == GridListItemDisplayType.Checkbox)
        {
            if (checkCheckbox is not null &&
                !checkCheckbox.IsDisposed)
            {
                checkCheckbox.Checked = isChecked;
            }
        }
        else if (displayType == GridListItemDisplayType.Radio)
        {
            if (checkRadio is not null &&
                !checkRadio.IsDisposed)
            {
                checkRadio.Checked = isChecked;
            }
        }

        radioChecking = false;
    }

    /// <summary>
    /// Re-centres the child controls vertically after a resize and keeps the button at the right
    /// edge. The centred checkbox is placed at the cell's midpoint, less half its width and 3 px:
    /// with Left = 0 and Width = 60 its Left is 0 + 30 - 10 - 3 = 17.
    /// </summary>
    public override void NotifySizeChanged(EventArgs e)
    {
        base.NotifySizeChanged(e);

        if (checkbox is not null)
        {
            checkbox.Top = (Height - checkbox.Height) / 2;
        }
        if (button is not null)
        {
            PositionButton();
        }
        if (checkRadio is not null)
        {
            PositionCheckRadio();
        }
        if (checkCheckbox is not null)
        {
            checkCheckbox.Width = checkRadioWidth;
            checkCheckbox.Top = (Height - checkCheckbox.Height) / 2;
            checkCheckbox.Left = Left + (Width / 2) - (checkRadioWidth / 2) - 3;
        }
    }

    /// <summary>
    /// Size in pixels of the centred checkbox and radio.
    /// </summary>
    const int checkRadioWidth = 20,
              checkRadioHeight = 20;

    /// <summary>
    /// Right edge of the left image from the last PaintImage call, or 0 when no image was drawn;
    /// the text painters shift their text past it.
    /// </summary>
    int imageright;
    /// <summary>
    /// Left edge for text. A positive column CustomLeftTextMargin wins outright; otherwise 33 px is
    /// reserved when an inline checkbox is present (it sits at Left + 10 and is 13 wide), else 11
    /// px. With Left = 100 and a checkbox, TextX is 133.
    /// </summary>
    int TextX
    {
        get
        {
            int leftAdjust = Left;

            if (Column is not null &&
                Column.CustomLeftTextMargin > 0)
            {
                return leftAdjust + Column.CustomLeftTextMargin;
            }

            if (HasCheckBox)
            {
                leftAdjust += 33;
            }
            else if (Column is not null && Column.BackgroundStyle == GridListItemBackgroundStyle.Header)
            {
                leftAdjust += 11;
            }
            else
            {
                leftAdjust += 11;
            }
            return leftAdjust;
        }
    }

    /// <summary>
    /// Text area running from TextX to the right, reserving the button plus its margin or a 3 px
    /// pad, plus the right image and 8 px. Example: Width 200 with TextX - Left = 11 gives 189. A
    /// button with ButtonLeft 76 takes 82 more, leaving 107, and a 16 px right image takes 24,
    /// leaving 83. The height loses 2 px.
    /// </summary>
    public Rectangle TextBounds
    {
        get
        {
            int width = this.Width;
            width -= (TextX - Left);
            if (HasButton)
            {
                width -= (ButtonLeft + buttonMargin);
            }
            else
            {
                width -= 3;
            }

            if (Value is not null &&
                Value.RightImage is not null)
            {
                width -= (Value.RightImage.Width + 8);
            }

            return new Rectangle(TextX, 0, width, Height - 2);
        }
    }

    /// <summary>
    /// Only non-empty text is drawn, and nothing is drawn while this cell is in edit mode.
    /// </summary>
    private void PaintRichText(PaintEventArgs e)
    {
        string textState = ValueString;

        if (textState.Length > 0 &&
            !EditMode)
        {
            var textRect = TextBounds;

            // RTF or serialized document state is laid out by a PlainTextPane with shrink-to-fit
            // and middle alignment. Other text falls back to centred GDI text, which is drawn only
            // when the row belongs to a group.
            if (DocumentStateHelper.IsRtf(textState) ||
                DocumentStateHelper.IsDocument(textState))
            {
                string converted = textState;

                // Except for RichtextPreserved, the state is first converted to the grid's display
                // text. The result is cached by source string, so repaints of unchanged text skip
                // the conversion.
                if (DisplayType is not GridListItemDisplayType.RichtextPreserved)
                {
                    if (cachedRTF != textState)
                    {
                        cachedRTF = textState;
                        cachedRTFToText = GridList.GetDisplayText(converted);
                    }

                    converted = cachedRTFToText;
                }

                // Prepends the row number and the column's delimiter, so row 3 gives "3" followed
                // by the delimiter and then the text.
                if (Column.PrefixRowNumber)
                {
                    converted = Row.IntNumber.ToString() + Column.PrefixRowNumberDelimiter + converted;
                }

                using (var textPane = new PlainTextPane(this))
                {
                    // The pane takes this item as its ITextBaseFormat source; spell checking is
                    // enabled only when the grid supplies a text host.
                    textPane.Host = this.GridList.GetTextHost(textPane);
                    textPane.Autofit = TextAutofit.ShrinkText;
                    textPane.SpellCheckEnabled = textPane.Host is not null;
                    textPane.LoadRtfOrState(converted);
                    textPane.Bounds = textRect;
                    textPane.LayoutBounds = textRect;
                    textPane.VerticalAlignment = VerticalAlign.Middle;

                    // The pane draws on a raw device context. ReleaseHdc in finally hands the
                    // context back even if Draw throws, so the Graphics stays usable for the later
                    // paint steps.
                    IntPtr hdc = e.Graphics.GetHdc();
                    try
                    {
                        textPane.Draw(hdc, false, null);
                    }
                    finally
                    {
                        e.Graphics.ReleaseHdc(hdc);
                    }
                }
            }
            else
            {
                if (Row.Group is not null)
                {
                    GdiFont textFont = GridList.Appearance.ItemFont;
                    System.Drawing.Color textColor = IsSelected || rowSelected ? GridList.Appearance.ItemSelectedText : GridList.Appearance.ItemText;

                    if (Column.PrefixRowNumber)
                    {
                        textState = Row.IntNumber.ToString() + Column.PrefixRowNumberDelimiter + textState;
                    }

                    GridList.DrawCenteredText(e.Graphics, textState, textFont, textColor, textRect, false);
                }
            }
        }
    }

    /// <summary>
    /// Draws single-line text. RTF or document state is reduced to plain text with newlines removed
    /// and cached by source string, and an optional heading is drawn above it in the header font.
    /// </summary>
    private void PaintPlainText(PaintEventArgs e)
    {
        Graphics g = e.Graphics;

        string text = ValueString;

        if (DocumentStateHelper.IsRtf(text) ||
            DocumentStateHelper.IsDocument(text))
        {
            // The cache fields are shared with PaintRichText and are keyed only by the source
            // string.
            if (text != cachedRTF)
            {
                cachedRTF = text;
                string converted = GridList.RemoveNewLines(text);
                cachedRTFToText = GridList.GetPlainText(converted);
            }

            text = cachedRTFToText;
        }

        if (Column.PrefixRowNumber)
        {
            text = Row.IntNumber.ToString() + Column.PrefixRowNumberDelimiter + text;
        }

        int left = TextX;

        // Moves the text past a drawn left image with 11 px of spacing. PaintImage sets imageright
        // to Left + 7 + w - 4, so with Left = 0 and a 16 px image imageright is 19 and left
        // becomes 11 + 19 + 11 = 41.
        if (imageright > Left)
        {
            left += imageright - Left + 11;
        }

        // The width runs to 4 px short of the cell's right edge.
        var textBounds = new Rectangle(left, 0, Width - (left - Left) - 4, Height);

        System.Drawing.Color textColor = this.PlainTextFontColor;
        bool heading = false;
        int spacing = 6;

        // A heading pushes the text down by 6 px and then by the heading's measured height, and
        // the main text is then drawn with the heading flag set.
        if (val is not null &&
            !string.IsNullOrEmpty(val.Heading))
        {
            heading = true;
            textBounds.Height -= spacing;
            textBounds.Y += spacing;

            GridList.DrawCenteredText(e.Graphics, val.Heading, GridList.Appearance.HeaderItemFont, textColor, textBounds, false, true, out var headingHeight);

            textBounds.Height -= headingHeight;
            textBounds.Y += headingHeight;
        }

        GdiFont textFont = this.PlainTextFont;

        // Header-style columns use the header font and give the text the full width to the right
        // of TextX.
        if (Column.BackgroundStyle == GridListItemBackgroundStyle.Header)
        {
            textFont = this.PlainTextHeaderFont;
            textBounds.Width = Width - (TextX - Left);
        }

        // Centred columns discard the computed bounds and use the whole cell, ignoring any image
        // or heading offset.
        if (Column.CenterText)
        {
            textBounds = new Rectangle(Left, 0, Width, Height);
            GridList.DrawCenteredText(g, text, textFont, textColor, textBounds, true, heading, out var _);
        }
        else
        {
            GridList.DrawCenteredText(g, text, textFont, textColor, textBounds, false, heading, out var _);
        }
    }

    



    string cachedValue = string.Empty;
    System.Drawing.Size cachedSize = System.Drawing.Size.Empty;
    /// <summary>
    /// The last RTF or document string converted and its converted text; both text painters write
    /// them.
    /// </summary>
    string cachedRTF = string.Empty, cachedRTFToText = string.Empty;

    /// <summary>
    /// Overridable font for header-style columns.
    /// </summary>
    protected virtual GdiFont PlainTextHeaderFont
    {
        get
        {
            return GridList.Appearance.HeaderItemFont;
        }
    }

    /// <summary>
    /// The item font, unless the column asks for the header font.
    /// </summary>
    protected virtual GdiFont PlainTextFont
    {
        get
        {
            GdiFont font = GridList.Appearance.ItemFont;

            if (Column.UseHeaderFont)
            {
                font = GridList.Appearance.HeaderItemFont;
            }

            return font;
        }
    }

    /// <summary>
    /// Selected rows use the selected text colour, but header-style columns keep the normal colour.
    /// </summary>
    protected virtual System.Drawing.Color PlainTextFontColor
    {
        get
        {
            if (this.Column.BackgroundStyle != GridListItemBackgroundStyle.Header)
            {
                if (!rowSelected)
                {
                    return GridList.Appearance.ItemText;
                }
                else
                {
                    return GridList.Appearance.ItemSelectedText;
                }
            }

            return GridList.Appearance.ItemText;
        }
    }

    /// <summary>
    /// Spinner values are centred across the whole cell, in the header font only when the column
    /// asks for it.
    /// </summary>
    private void PaintSpinnerComboText(PaintEventArgs e)
    {
        var textBounds = new Rectangle(Left, 0, Width, Height);

        GdiFont textFont = GridList.Appearance.HeaderItemFont;
        System.Drawing.Color textColor = rowSelected ? GridList.Appearance.ItemSelectedText : GridList.Appearance.ItemText;

        if (!Column.UseHeaderFont)
        {
            textFont = GridList.Appearance.ItemFont;
        }

        GridList.DrawCenteredText(e.Graphics, ValueString, textFont, textColor, textBounds, true);
    }

    /// <summary>
    /// Whole-cell link text drawn in the hyperlink font and link colour, starting at TextX or
    /// centred when the column asks; clicks on it are handled by DoClicked, not by link rectangles.
    /// </summary>
    private void PaintHyperlinkText(PaintEventArgs e)
    {
        string text = ValueString;
        int left = TextX;
        var textBounds = new Rectangle(left, 0, Width - (left - Left) - 4, Height);

        var textFont = GridList.Appearance.HyperlinkFont;
        var pt = Row.PointToClient(Control.MousePosition);

        Graphics g = e.Graphics;

        if (Column.CenterText)
        {
            textBounds = new Rectangle(Left, 0, Width, Height);
        }

        GridList.DrawCenteredText(g, text, textFont, LinkTextColor, textBounds, Column.CenterText, false, out var _);
    }

    /// <summary>
    /// Draws text with embedded links, offset by imageright, and keeps the link rectangles the grid
    /// returns so the mouse handlers can hit-test them.
    /// </summary>
    private void PaintTextWithLinks(PaintEventArgs e)
    {
        int left = TextX + imageright;
        var textBounds = new Rectangle(left, 0, Width - (left + TextX), Height);

        string text = ValueString;

        if (Column.PrefixRowNumber)
        {
            text = Row.IntNumber.ToString() + Column.PrefixRowNumberDelimiter + text;
        }

        var textColor = rowSelected ? GridList.Appearance.ItemSelectedText : GridList.Appearance.ItemText;

        GridList.DrawCenteredTextWithLinks(e.Graphics, text, GridList.Appearance.TextWithLinksFont, textColor, LinkTextColor, textBounds, out var rects);
        hyperlinkrects = rects;
    }

    /// <summary>
    /// The theme's link colour normally, and the window colour on a selected row.
    /// </summary>
    System.Drawing.Color LinkTextColor
    {
        get
        {
            if (!rowSelected)
            {
                return MetroTheme.ColorTable.TriggerLinkColor;
            }
            else
            {
                return MetroTheme.ColorTable.WindowColor;
            }
        }
    }

    /// <summary>
    /// Draws the value's image 7 px from the left and vertically centred. It uses the image's
    /// natural size, or the column's CustomImageSize scaled with high-quality bicubic filtering,
    /// after which the previous interpolation mode is restored. Drawing failures are caught so the
    /// rest of the cell still paints.
    /// </summary>
    private void PaintImage(PaintEventArgs e)
    {
        int left = Left + 7;

        Graphics g = e.Graphics;
        System.Drawing.Image img = this.Value.Image;

        try
        {
            int top = (Height - img.Height) / 2;
            int w = img.Width, h = img.Height;

            var size = Column.CustomImageSize;
            if (size != System.Drawing.Size.Empty)
            {
                w = size.Width;
                h = size.Height;
                top = (Height - size.Height) / 2;
            }

            var r = new Rectangle(left, top, w, h);

            // With a border, a rectangle one pixel larger on each side is filled first, so it
            // shows behind the edges of the image.
            if (Column.DrawImageBorder)
            {
                r.Inflate(1, 1);
                using (var b = new SolidBrush(GridList.Appearance.BorderInner))
                {
                    g.FillRectangle(b, r);
                }
            }

            if (size != System.Drawing.Size.Empty)
            {
                var originalInt = g.InterpolationMode;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, left, top, size.Width, size.Height);
                g.InterpolationMode = originalInt;
            }
            else
            {
                g.DrawImage(img, left, top, img.Width, img.Height);
            }

            // Works out to Left + 3 + w; the text painters read it on this same paint pass.
            imageright = left + w - 4;

            // The outline is grown by one more pixel, then shrunk by one in width and height,
            // because DrawRectangle covers Width + 1 by Height + 1 pixels.
            if (Column.DrawImageBorder)
            {
                r.Inflate(1, 1);
                r.Width--;
                r.Height--;
                using (var p = new Pen(GridList.Appearance.BorderMain, 1))
                {
                    g.DrawRectangle(p, r);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The right image sits 16 px from the cell's right edge, moves further left by the button
    /// width when there is a button, and is vertically centred.
    /// </summary>
    private void PaintRightImage(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        System.Drawing.Image img = this.Value.RightImage;

        if (img is not null)
        {
            int left = (this.Left + this.Width) - img.Width - 16;

            if (this.HasButton)
            {
                left -= this.button.Width;
            }

            int top = (this.Height - img.Height) / 2;

            g.DrawImage(img, left, top, img.Width, img.Height);
        }
    }

    /// <summary>
    /// The centred controls draw themselves; this step only syncs their background with the cell's
    /// current background colour.
    /// </summary>
    private void PaintCheckMark(PaintEventArgs e)
    {
        if (checkRadio is not null)
        {
            checkRadio.BackColor = BackgroundColor;
        }

        if (checkCheckbox is not null)
        {
            checkCheckbox.BackColor = BackgroundColor;
        }
    }

    /// <summary>
    /// Centres the column's ButtonImage in the cell, and only when the payload is a boolean.
    /// </summary>
    private void PaintImageButton(PaintEventArgs e)
    {
        if (Value is not null &&
            Value.Value is bool &&
            Column.ButtonImage is not null)
        {
            var img = Column.ButtonImage;
            int top = (Height - img.Height) / 2;
            int left = Left + (Width - img.Width) / 2;
            var rect = new Rectangle(left, top, img.Width, img.Height);
            e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Draws a dotted focus rectangle only when the grid has focus and shows focus rectangles, is
    /// not in small-list mode, the appearance does not suppress the selected border, and the column
    /// is not header-style.
    /// </summary>
    private void PaintSelected(PaintEventArgs e)
    {
        if (!GridList.Appearance.SuppressSelectedBorder &&
            GridList.ShowFocusRectangle == true &&
            !this.GridList.SmallListMode &&
            this.GridList.ContainsFocus &&
            this.Column.BackgroundStyle != GridListItemBackgroundStyle.Header)
        {
            ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(Left, 0, Width, Height - 1));
        }
    }

    /// <summary>
    /// Placeholder text from Column.FirstRowNullText, grey normally and white on a selected row.
    /// </summary>
    private void PaintFirstNullItem(PaintEventArgs e)
    {
        var textBounds = new Rectangle(TextX + 2, 0, Width - (TextX + 2 - Left), Height);
        System.Drawing.Color textColor = rowSelected ? System.Drawing.Color.White : System.Drawing.Color.FromArgb(135, 143, 155);

        GridList.DrawCenteredText(e.Graphics, Column.FirstRowNullText, GridList.Appearance.ItemFont, textColor, textBounds, false);
    }

    /// <summary>
    /// Paint order matters: the left image runs first and resets imageright to 0 when there is
    /// none, so the text painters on the same pass see the current offset. An empty cell draws only
    /// the first-row placeholder, and only on the first null row while the grid's text box is
    /// hidden and no tab or mouse-down is in progress. A filled cell picks one painter by display
    /// type, with Combo reusing the plain-text painter.
    /// </summary>
    public override void NotifyPaint(PaintEventArgs e)
    {
        base.NotifyPaint(e);

        if (!Visible)
        {
            return;
        }

        if (Column.DisplayImages &&
            Value is not null &&
            Value.Image is not null)
        {
            PaintImage(e);
        }
        else
        {
            this.imageright = 0;
        }

        if (Value is not null &&
            Value.RightImage is not null)
        {
            PaintRightImage(e);
        }

        if (Value is null)
        {
            if (Column.FirstRowNullText.Length > 0 &&
                !GridList.TextBox.Visible &&
                !GridList.PerformingTab &&
                !GridList.InMouseDown &&
                ((GridListRow)Row).IsFirstNullRow)
            {
                PaintFirstNullItem(e);
            }
        }
        else if (displayType == GridListItemDisplayType.Richtext ||
            displayType == GridListItemDisplayType.EditableRichtext ||
            displayType == GridListItemDisplayType.RichtextPreserved)
        {
            PaintRichText(e);
        }
        else if (displayType == GridListItemDisplayType.PlainText ||
            displayType == GridListItemDisplayType.EditableText)
        {
            PaintPlainText(e);
        }
        else if (displayType == GridListItemDisplayType.TextWithLinks)
        {
            PaintTextWithLinks(e);
        }
        else if (displayType == GridListItemDisplayType.Combo)
        {
            PaintPlainText(e);
        }
        else if (displayType == GridListItemDisplayType.Spinner)
        {
            PaintSpinnerComboText(e);
        }
        else if (displayType == GridListItemDisplayType.Hyperlink)
        {
            PaintHyperlinkText(e);
        }
        else if (displayType == GridListItemDisplayType.ImageButton)
        {
            PaintImageButton(e);
        }

        if (displayType == GridListItemDisplayType.Checkbox ||
            displayType == GridListItemDisplayType.Radio)
        {
            PaintCheckMark(e);
        }

        if (Row == GridList.SelectedRow &&
            IsSelected)
        {
            PaintSelected(e);
        }

        // For an anchored item in the row's first cell, and only when the grid shows item links, a
        // Delete16x16 marker is drawn centred on the cell's left edge, half of it outside the
        // cell. This happens only when the row has no group or its group is randomized.
        if (Row is GridListRow gridListRow)
        {
            if (gridListRow.GridList.ShowItemLinks &&
                   (gridListRow.Item is not null) &&
                (gridListRow.Item.Link & GridListItemLinkType.anchored) > 0 &&
                   IndexInRow == 0)
            {
                if ((gridListRow.Group is null) ||
                    ((gridListRow.Group is not null) &&
                    gridListRow.Group.Randomize))
                {
                    var image = StockResources.GetSharedImage(StockImages.Delete16x16) as Bitmap;
                    int left = Left - (image.Width / 2);
                    int top = (Height / 2) - (image.Height / 2);

                    e.Graphics.DrawImage(image, left, top, image.Width, image.Height);
                }
            }
        }
    }

    /// <summary>
    /// Hook for subclasses; the base handles no keys and returns false.
    /// </summary>
    public virtual bool RespondToKeyEvent(Keys Keydata)
    {
        return false;
    }

    /// <summary>
    /// Centres the radio horizontally in the cell and vertically within the grid's RowHeight, not
    /// the item's Height.
    /// </summary>
    private void PositionCheckRadio()
    {
        checkRadio.Height = checkRadioHeight;
        checkRadio.Width = checkRadioWidth;
        checkRadio.Top = (GridList.RowHeight - checkRadio.Height) / 2;
        checkRadio.Left = Left + (Width / 2) - (checkRadioWidth / 2);
    }

    /// <summary>
    /// Creates the centred radio or checkbox for those display types, wired up and added to the row
    /// while hidden. It then pushes the current boolean payload into the control and shows it only
    /// when a value is present and the item is visible.
    /// </summary>
    private void SetDisplayType()
    {
        if (displayType == GridListItemDisplayType.Radio)
        {
            checkRadio = new MetroGridListRadioButton();
            checkRadio.TabStop = false;
            checkRadio.BackColor = BackgroundColor;
            checkRadio.MouseDown += new MouseEventHandler(checkRadio_MouseDown);
            checkRadio.CheckedChanged += new EventHandler(checkRadio_CheckedChanged);
            Row.Controls.Add(checkRadio);
            PositionCheckRadio();
            checkRadio.Visible = false;
        }
        else if (displayType == GridListItemDisplayType.Checkbox)
        {
            checkCheckbox = new MetroGridListCheckbox();
            checkCheckbox.TabStop = false;
            checkCheckbox.BackColor = BackgroundColor;
            checkCheckbox.Click += new EventHandler(checkCheckbox_Click);
            Row.Controls.Add(checkCheckbox);
            checkCheckbox.Height = checkRadioHeight;
            checkCheckbox.Width = checkRadioWidth;
            checkCheckbox.Top = (GridList.RowHeight - checkCheckbox.Height) / 2;
            // With Left = 0 and Width = 60 this gives 23; NotifySizeChanged recomputes the
            // position on the next resize.
            checkCheckbox.Left = Left + (Width / 2) - 7;
            checkCheckbox.Visible = false;
        }

        if (val is not null &&
            val.Value is bool)
        {
            SetCheckBoxDisplay((bool)val.Value);
        }

        if (checkCheckbox is not null)
        {
            checkCheckbox.Visible = Value is not null && Visible;
            checkCheckbox.BackColor = BackgroundColor;
        }

        if (checkRadio is not null)
        {
            checkRadio.Visible = Value is not null && Visible;
            checkRadio.BackColor = BackgroundColor;
        }
    }

    /// <summary>
    /// Shows or hides the inline checkbox, the centred checkbox and the radio together with the
    /// item, and keeps them hidden for empty cells.
    /// </summary>
    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;

            if (checkbox is not null)
            {
                checkbox.Visible = value && Value is not null;
            }

            if (checkCheckbox is not null)
            {
                checkCheckbox.Visible = value && Value is not null;
            }

            if (checkRadio is not null)
            {
                checkRadio.Visible = value && Value is not null;
            }
        }
    }

    /// <summary>
    /// Mirrors the inline checkbox into Value.Checked and enables the button only while the
    /// checkbox is checked.
    /// </summary>
    private void checkbox_CheckedChanged(object sender, EventArgs e)
    {
        Value.Checked = checkbox.Checked;

        if (HasButton)
        {
            button.Enabled = checkbox.Checked;
        }
    }

    /// <summary>
    /// The shared text box is hidden and the item's existence ensured before the value's button
    /// callback runs.
    /// </summary>
    private void button_Click(object sender, EventArgs e)
    {
        GridList.HideTextBox();
        GridList.EnsureItemExists(this);
        Value.OnButtonClicked();
    }

    /// <summary>
    /// Turns a click on the child control into a synthetic left click at (1, 1), so it follows the
    /// same path as a click on the cell; that point is used only by the link hit test.
    /// </summary>
    private void checkRadio_MouseDown(object sender, MouseEventArgs e)
    {
        NotifyMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
    }

    private void checkCheckbox_Click(object sender, EventArgs e)
    {
        NotifyMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
    }

    /// <summary>
    /// Ignores changes made by SetCheckBoxDisplay; changes made by the user run the normal click
    /// handling.
    /// </summary>
    private void checkRadio_CheckedChanged(object sender, EventArgs e)
    {
        if (!radioChecking)
        {
            DoCheckBoxSelect();
        }
    }

    #region ITextBaseFormat Members

    /// <summary>
    /// Text defaults come from the grid's item font; the major and minor font names reuse the same
    /// name.
    /// </summary>
    string ITextBaseFormat.DefaultFontName
    {
        get { return this.GridList.Appearance.ItemFont.Name; }
    }

    /// <summary>
    /// No default style reference or theme style factory is supplied.
    /// </summary>
    public ITextStyleRef DefaultTextStyle => null;
    public IThemeTextStyleFactory ThemeTextStyleFactory => null;

    string ITextBaseFormat.MajorFontName
    {
        get { return this.GridList.Appearance.ItemFont.Name; }
    }

    string ITextBaseFormat.MinorFontName
    {
        get { return this.GridList.Appearance.ItemFont.Name; }
    }

    float ITextBaseFormat.DefaultFontSize
    {
        get { return GridList.Appearance.ItemFont.SizeInPoints; }
    }

    /// <summary>
    /// The selected text colour applies only while the row is selected and the cell is not in edit
    /// mode; otherwise it is the normal item text colour.
    /// </summary>
    TextColor ITextBaseFormat.DefaultForeColor
    {
        get
        {
            if (rowSelected &&
                !EditMode)
            {
                return GridList.Appearance.ItemSelectedText;
            }

            return GridList.Appearance.ItemText;
        }
    }

    /// <summary>
    /// Explicit colours pass through unchanged; any theme colour maps to the item text colour.
    /// </summary>
    System.Drawing.Color ITextBaseFormat.GetColor(TextColor textColor)
    {
        if (textColor.ThemeColorType == ThemeColorType.None)
        {
            return textColor.Color;
        }
        else
        {
            return GridList.Appearance.ItemText;
        }
    }

    System.Drawing.Color ITextBaseFormat.DefaultLinkColor
    {
        get { return System.Drawing.Color.Blue; }
    }

    System.Drawing.FontStyle ITextBaseFormat.DefaultFontStyle
    {
        get { return this.GridList.Appearance.ItemFont.Style; }
    }

    bool ITextBaseFormat.DefaultSmallCaps
    {
        get { return false; }
    }

    bool ITextBaseFormat.DefaultAllCaps
    {
        get { return false; }
    }

    Zaldaren.Enums.TextAlign ITextBaseFormat.DefaultTextAlign
    {
        get { return Zaldaren.Enums.TextAlign.Left; }
    }

    bool ITextBaseFormat.DefaultTextShadow
    {
        get { return false; }
    }

    /// <summary>
    /// Paragraph spacing and margins come from BlockStyles.DefaultBase.
    /// </summary>
    float ITextBaseFormat.DefaultLineSpacing
    {
        get { return BlockStyles.DefaultBase.LineSpacing.Value; }
    }

    LineSpacingRule ITextBaseFormat.DefaultLineSpacingRule
    {
        get { return BlockStyles.DefaultBase.LineSpacingRule.Value; }
    }

    float ITextBaseFormat.DefaultFirstLineMargin
    {
        get { return BlockStyles.DefaultBase.FirstLineMargin.Value; }
    }

    float ITextBaseFormat.DefaultLeadingMargin
    {
        get { return BlockStyles.DefaultBase.LeadingMargin.Value; }
    }

    float ITextBaseFormat.DefaultSpacingBefore
    {
        get { return BlockStyles.DefaultBase.SpacingBefore.Value; }
    }

    float ITextBaseFormat.DefaultSpacingAfter
    {
        get { return BlockStyles.DefaultBase.SpacingAfter.Value; }
    }

    /// <summary>
    /// Subscriptions are accepted and ignored, and this class never raises the event.
    /// </summary>
    event EventHandler ITextBaseFormat.Changed
    {
        add
        {

        }
        remove
        {

        }
    }

    #endregion
}
