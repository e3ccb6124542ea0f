/*
 * A toolbar strip and states panel that let the user view and edit the states of the one shape
 * currently being formatted. Assigning Command subscribes to its updates. Each update either loads
 * that shape through SetShape, which fills the initial-state and sibling-shape combo boxes and
 * hands the shape to StatesPanel, or resets everything through ClearShape. Edit mode is global: it
 * is on whenever ProjectProvider.CurrentShapeState is set. UpdateControls swaps the initial-state
 * picker for the edit buttons, and ResizeControls trims label and checkbox texts step by step so
 * the button row never runs into the shape picker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Characters;

using ViewType = Zaldaren.Design.UI.ViewType;
namespace ElbeLia.Forms;

using Resources = ElbeLia.Properties.Resources;
using IContainer = System.ComponentModel.IContainer;

public sealed class StatesTab : UserControl, ICommandControl
{
    /// <summary>
    /// Upper bound, in pixels, for the shape-name label in non-edit mode.
    /// </summary>
    private const int maxnamewidth = 500;
    private const int defaultwidth = 875;
    /// <summary>
    /// Set while the combo boxes and checkbox are refilled in code, so their change handlers skip
    /// writing back to the shape.
    /// </summary>
    bool _updating;
    /// <summary>
    /// Shape whose states the combo boxes currently show; null after ClearShape.
    /// </summary>
    IShape _shape;
    ICommand command;

    #region Properties

    /// <summary>
    /// Free space between the states combo and the panel's right edge, with 8 px margins on each
    /// side, capped at 500. Example: panel right 900, combo right 300 gives 900 - 8 - 300 - 8 =
    /// 584, which is capped to 500.
    /// </summary>
    int MaxNameWidth => Math.Min(maxnamewidth, panelTab.Right - 8 - comboBoxStates.Right - 8);

    /// <summary>
    /// Fixed widths picked by culture and by mode. Example: Japanese in edit mode gives 230, and
    /// any culture not listed gives 80 in edit mode and 108 otherwise.
    /// </summary>
    int ButtonEditStatesWidth =>
        Workspace.ZaldarenCulture switch
        {
            ZaldarenCultureCode.cs =>
                InEditMode ? 250 : 155,
            ZaldarenCultureCode.he =>
                InEditMode ? 250 : 145,
            ZaldarenCultureCode.ja =>
                InEditMode ? 230 : 145,
            _ => InEditMode ? 80 : 108
        };

    /// <summary>
    /// Static, so Commit and every instance read the same global edit state.
    /// </summary>
    public static bool InEditMode => ProjectProvider.CurrentShapeState != null;

    /// <summary>
    /// When true, UpdateControls(IShapeState) returns at once and leaves all controls untouched.
    /// </summary>
    internal bool SuspendUpdate { get; set; }

    internal IShapeState SelectedState
    {
        get => StatesPanel.SelectedState;
        set => StatesPanel.SelectedState = value;
    }

    [Browsable(false)]
    public ICommand Command
    {
        get => command;
        // Detaches the old command's Updated handler before attaching the new one, then calls the
        // handler at once so visibility and the loaded shape match the new command straight away.
        // Assigning the same command again does nothing, and assigning null only detaches.
        set
        {
            if (command != value)
            {
                if (command != null)
                    command.Updated -= command_Updated;
                command = value;
                if (command != null)
                {
                    command.Updated += command_Updated;
                    command_Updated(command, new CommandEventArgs(command));
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Width seen by the last edit-mode ResizeControls. Comparing it with the current Width decides
    /// whether to shrink or expand the texts. EditStates resets it to the default.
    /// </summary>
    int lastwidth = defaultwidth;

    public StatesTab()
    {
        InitializeComponent();

        // Lets the control itself hold focus, so its key handling in ProcessDialogKey can take
        // part.
        SetStyle(ControlStyles.Selectable, true);

        buttonNew.Image = StockResources.GetSharedImage(StockImages.Add);
        buttonDuplicate.Image = StockResources.GetSharedImage(StockImages.Copy);
        buttonDelete.Image = StockResources.GetSharedImage(StockImages.Delete);
        buttonReset.Image = StockResources.GetSharedImage(StockImages.Refresh);
        buttonInsertPictureSequence.Image = StockResources.GetSharedImage(StockImages.InsertSequence);

        buttonNew.Tooltip = Resources.NewState;
        buttonDuplicate.Tooltip = Resources.DuplicateState;
        buttonDelete.Tooltip = Resources.DeleteState;
        buttonReset.Tooltip = Resources.ResetState;
        buttonInsertPictureSequence.Tooltip = Resources.InsertPictureSequence;

        buttonRename.Image = StockResources.GetSharedImage(StockImages.Edit);
        buttonRename.Tooltip = Resources.RenameStateTooltip;

        labelEditing.Text = Resources.ObjectColon;

        StatesPanel.BackColor = MetroTheme.ColorTable.SidePanelBackColor;
        StatesPanel.Padding = new Padding(1, 1, 0, 0);
        // The 54 px top padding leaves a band above panelTab's other content for the toolbar row
        // positioned below.
        panelTab.Padding = new Padding(0, 54, 0, 0);

        // Buttons and combos share a row at Top 11. The checkbox (15) and labels (18) sit lower so
        // their text lines up with the buttons.
        buttonEditStates.Top = 11;
        comboBoxStates.Top = 11;
        buttonNew.Top = 11;
        buttonInsertPictureSequence.Top = 11;
        buttonDuplicate.Top = 11;
        buttonRename.Top = 11;
        buttonDelete.Top = 11;
        buttonReset.Top = 11;
        labelName.Top = 11;
        comboBoxShapes.Top = 11;

        checkBoxDim.Top = 15;
        labelInitialState.Top = 18;
        labelEditing.Top = 18;

        // These two subscriptions are to objects outside this control, so Dispose removes them.
        // The panelTab and combo handlers belong to child controls.
        ProjectFile.CurrentSlideChanged += ProjectFile_CurrentSlideChanged;
        BaseCommand.MainForm.ViewChanging += MainForm_ViewChanging;
        panelTab.SizeChanged += panelTab_SizeChanged;
        comboBoxShapes.HighlightIndexChanged += comboBoxShapes_highlightIndexChanged;
    }

    public void Clear() => ClearShape();

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        Painter.PaintAppBackground(e.Graphics, FindForm(), this);
        FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this);
    }


    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        ResizeControls();
    }

    /// <summary>
    /// Keys work only while the panel holds states. Right moves to the lower index and Left to the
    /// higher. End selects index 0 and Home the last. Delete or Back, Insert, Ctrl+D and Ctrl+N
    /// click the matching button only if it is enabled. Every other key, and a disabled button's
    /// key, goes to the base with its modifiers intact.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        var isctrl = (keyData & Keys.Control) == Keys.Control;
        var originalKeyData = keyData;

        // Stripping both modifiers makes Shift+Right act like Right and Ctrl+Insert like Insert.
        // The Ctrl state is kept in isctrl for the D and N checks.
        keyData &= ~Keys.Control;
        keyData &= ~Keys.Shift;

        if (StatesPanel.StatesCount > 0)
        {
            var index = StatesPanel.SelectedIndex;

            if (keyData == Keys.Right)
            {
                if (index > 0)
                    StatesPanel.SelectedIndex--;
                return true;
            }

            if (keyData == Keys.Left)
            {
                if (index < StatesPanel.StatesCount - 1)
                    StatesPanel.SelectedIndex++;
                return true;
            }

            if (keyData == Keys.End)
            {
                StatesPanel.SelectedIndex = 0;
                return true;
            }

            if (keyData == Keys.Home)
            {
                StatesPanel.SelectedIndex = StatesPanel.StatesCount - 1;
                return true;
            }

            if ((keyData == Keys.Delete) || (keyData == Keys.Back))
            {
                if (buttonDelete.Enabled)
                {
                    buttonDelete.PerformClick();
                    return true;
                }
            }
            else
            {
                if (keyData == Keys.Insert)
                {
                    if (buttonNew.Enabled)
                    {
                        buttonNew.PerformClick();
                        return true;
                    }
                }
                else
                {
                    if ((keyData == Keys.D) && isctrl)
                    {
                        if (buttonDuplicate.Enabled)
                        {
                            buttonDuplicate.PerformClick();
                            return true;
                        }
                    }
                    else
                    {
                        if ((keyData == Keys.N) && isctrl)
                        {
                            if (buttonNew.Enabled)
                            {
                                buttonNew.PerformClick();
                                return true;
                            }
                        }
                    }
                }
            }
        }

        // Passes the unmodified key data on, so keys not handled here keep their Ctrl and Shift
        // bits.
        return base.ProcessDialogKey(originalKeyData);
    }

    /// <summary>
    /// In edit mode the New, Duplicate, Delete, Reset, Rename, picture-sequence, dim and
    /// shape-picker controls are shown. Otherwise the initial-state label and combo and the name
    /// label are shown. A null state disables every edit button, and the default state cannot be
    /// deleted, reset or renamed.
    /// </summary>
    internal void UpdateControls(IShapeState state)
    {
        if (SuspendUpdate)
            return;

        var editing = InEditMode;

        // can only edit if the selected shape supports states
        buttonEditStates.Enabled = StatesPanel.Shape != null && StatesPanel.Shape.SupportsStates;

        buttonNew.Visible = editing;
        buttonNew.Enabled = state != null;

        buttonDuplicate.Visible = editing;
        buttonDuplicate.Enabled = state != null;

        buttonDelete.Visible = editing;
        buttonDelete.Enabled = state != null && !state.IsDefault;

        buttonReset.Visible = editing;
        buttonReset.Enabled = state != null && !state.IsDefault;

        buttonInsertPictureSequence.Visible = editing;
        // The pattern is false when state is null, and also for character shapes even though they
        // are picture shapes.
        buttonInsertPictureSequence.Enabled = (state?.Shape is IPictureShape and not ICharacterShape);

        labelInitialState.Visible = !editing;
        // The initial-state picker follows the Edit States button, so it is usable only for shapes
        // that support states.
        labelInitialState.Enabled = buttonEditStates.Enabled;

        comboBoxStates.Visible = !editing;
        comboBoxStates.Enabled = buttonEditStates.Enabled;

        labelName.Visible = !editing;
        labelEditing.Visible = editing;
        comboBoxShapes.Visible = editing;
        checkBoxDim.Visible = editing;
        buttonRename.Visible = editing;

        buttonRename.Enabled = state != null && !state.IsDefault;

        if (!editing)
        {
            var shape = StatesPanel.Shape;

            string name;
            if (shape == null || !shape.SupportsStates)
            {
                name = string.Empty;
                labelName.Visible = false;
            }
            else
            {
                // The name is added only when it differs from the display name and is not empty.
                // Example: display name "Picture" and name "Logo" use the StatesForXDashY format;
                // name "" uses StatesForX.
                if (shape.DisplayName == shape.Name || string.IsNullOrEmpty(shape.Name))
                    name = string.Format(Resources.StatesForX, shape.DisplayName);
                else
                    name = string.Format(Resources.StatesForXDashY, shape.DisplayName, shape.Name);
            }

            // Each CR and LF becomes a space so the label stays on one line; a CRLF pair therefore
            // becomes two spaces.
            labelName.Text = Regex.Replace(name, "\\r|\\n", " ");
            // The parameterless overload re-measures the labels now that their text may have
            // changed.
            UpdateControls();
        }

        ResizeControls();
    }

    /// <summary>
    /// A shape with zero states is detached from the panel before the edit command runs. Resetting
    /// lastwidth to the default then makes ResizeControls measure against the default width.
    /// </summary>
    internal void EditStates()
    {
        if (StatesPanel.Shape is { States.Count: 0 })
            StatesPanel.Shape = null;

        Zaldaren.Design.Commands.Command.GetCommand<ShapeEditStatesCommand>().Execute();

        lastwidth = defaultwidth;
        ResizeControls();
    }

    /// <summary>
    /// Switching to the slide (normal) or TimelineOnly view commits any open state edit first, so the controls
    /// then show non-edit mode.
    /// </summary>
    void MainForm_ViewChanging(object sender, EventArgs e)
    {
        if ((BaseCommand.View == ViewType.Slide) || (BaseCommand.View == ViewType.TimelineOnly))
        {
            Commit();
            RefreshControls();
        }
    }

    /// <summary>
    /// Resizing the panel re-measures the labels, which keeps the name label right-aligned.
    /// </summary>
    void panelTab_SizeChanged(object sender, EventArgs e) => UpdateControls();

    /// <summary>
    /// Sizes the name label and the two fixed labels to fit their current text.
    /// </summary>
    void UpdateControls()
    {
        SetNameLabelSize();

        SetLabelWidth(labelEditing);
        SetLabelWidth(labelInitialState);
    }

    void SetLabelWidth(MetroLabel label)
    {
        var size = TextRenderer.MeasureText(label.Text, label.Font);
        label.Width = size.Width;
    }

    /// <summary>
    /// Right-aligns the name label 8 px from the panel edge, at no more than MaxNameWidth. Example:
    /// text 620 px wide, limit 500, panel right 900 gives width 500 at X = 392; AutoEllipsis then
    /// cuts the text.
    /// </summary>
    void SetNameLabelSize()
    {
        var size = TextRenderer.MeasureText(labelName.Text, labelName.Font);
        var maxWidth = Math.Min(MaxNameWidth, size.Width);

        var r = labelName.Bounds;

        r.X = panelTab.Right - 8 - maxWidth;
        r.Width = maxWidth;

        labelName.Bounds = r;
    }

    /// <summary>
    /// Reacts only in the Slide or TimelineOnly view. It re-selects the state being edited, but
    /// only when the panel holds an item for it.
    /// </summary>
    void ProjectFile_CurrentSlideChanged(object sender, SlideEventArgs e)
    {
        if ((BaseCommand.View == ViewType.Slide) || (BaseCommand.View == ViewType.TimelineOnly))
        {
            RefreshControls();

            var state = ProjectProvider.CurrentShapeState;
            if (state != null)
            {
                if (StatesPanel.GetItem(state) != null)
                    SelectedState = state;
            }
        }
    }

    /// <summary>
    /// Painting is suspended while many properties change; the finally block resumes it even if a
    /// step throws. The button width must be set before the labels and combo are placed from its
    /// right edge.
    /// </summary>
    void RefreshControls()
    {
        panelTab.SuspendPainting();
        try
        {
            buttonEditStates.Text = InEditMode ? Resources.Done : Resources.EditStates;
            buttonEditStates.NotifyDefault(InEditMode);

            buttonEditStates.Width = ButtonEditStatesWidth;

            UpdateControls(StatesPanel.SelectedState);

            Invalidate(true);

            labelInitialState.Left = buttonEditStates.Right + 16;

            // With an empty initial-state label, the states combo moves up to sit 6 px after the
            // Edit States button.
            if (labelInitialState.Text != "")
                comboBoxStates.Left = labelInitialState.Right + 6;
            else
                comboBoxStates.Left = buttonEditStates.Right + 6;

            ResizeControls();
        }
        finally
        {
            panelTab.ResumePainting();
            panelTab.Invalidate(true);
        }
    }

    /// <summary>
    /// Chains the buttons left to right: 6 px after Edit States, then 4 px gaps, with the
    /// picture-sequence button only when visible, and the dim checkbox 8 px after Reset.
    /// labelEditing ends 8 px before the shape combo, starts at its left edge when the label has no
    /// text, or sits at its right edge when the combo is hidden. That label's left edge is the
    /// limit ResizeControls tests against.
    /// </summary>
    void LayoutControls()
    {
        buttonNew.Left = buttonEditStates.Right + 6;
        if (buttonInsertPictureSequence.Visible)
        {
            buttonInsertPictureSequence.Left = buttonNew.Right + 4;

            buttonDuplicate.Left = buttonInsertPictureSequence.Right + 4;
        }
        else
        {
            buttonDuplicate.Left = buttonNew.Right + 4;
        }
        buttonRename.Left = buttonDuplicate.Right + 4;
        buttonDelete.Left = buttonRename.Right + 4;
        buttonReset.Left = buttonDelete.Right + 4;

        checkBoxDim.Left = buttonReset.Right + 8;

        if (comboBoxShapes.Visible)
        {
            if (labelEditing.Text == "") // Text was already shrunk, align object name to combobox.
                labelEditing.Left = comboBoxShapes.Left;
            else labelEditing.Left = comboBoxShapes.Left - 8 - labelEditing.Width;
        }
        else labelEditing.Left = comboBoxShapes.Right;
    }

    /// <summary>
    /// Runs only while the control is visible and in edit mode. If the control got narrower since
    /// last time, it shrinks one step at a time until the checkbox plus 8 px clears labelEditing or
    /// no step is left. If it got wider, it expands until the gap closes. At equal width it only
    /// lays out. Example: lastwidth 875 and Width 700 take the shrink loop.
    /// </summary>
    void ResizeControls()
    {
        if (Visible && InEditMode)
        {
            LayoutControls(); // ensures checkBoxDim.Right gets updated before comparing with labelEditing.Left.

            if (lastwidth > Width)
            {
                while (checkBoxDim.Right + 8 > labelEditing.Left)
                {
                    if (!ShrinkControls())
                        break;

                    LayoutControls();
                }
            }
            else if (lastwidth < Width)
            {
                while (checkBoxDim.Right + 8 < labelEditing.Left)
                {
                    if (!ExpandControls())
                        break;

                    LayoutControls();
                }

                // The last expansion may overshoot into the label; a single shrink step undoes it.
                LayoutControls();

                if (checkBoxDim.Right + 8 > labelEditing.Left)
                    ShrinkControls();
            }

            LayoutControls();

            lastwidth = Width;
        }
    }

    /// <summary>
    /// Returns true when one step was taken and false when nothing more can be removed. It first
    /// sets any longer editing text back to ObjectColon, then shortens the dim text to AndDim, then
    /// clears labelEditing, then clears the dim text, and finally hides the shape combo. Clearing
    /// labelEditing happens only when the initial-state label is empty or hidden.
    /// </summary>
    bool ShrinkControls()
    {
        if (labelEditing.Text == "")
        {
            if (checkBoxDim.Text != "")
            {
                checkBoxDim.Text = "";
                return true;
            }
            else if (comboBoxShapes.Visible)
            {
                comboBoxShapes.Hide();
                return true;
            }
            return false;
        }
        else if (labelEditing.Text == Resources.EditingColon || labelEditing.Text == Resources.ObjectColon)
        {
            if (checkBoxDim.Text == Resources.AndDim)
            {
                if (labelInitialState.Text == "" || !labelInitialState.Visible)
                {
                    if (labelEditing.Text != "")
                    {
                        labelEditing.Text = "";
                        return true;
                    }

                    return false;
                }
            }
            else
            {
                checkBoxDim.Text = Resources.AndDim;
                return true;
            }
        }
        else
        {
            labelEditing.Text = Resources.ObjectColon;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Undoes ShrinkControls one step per call, in reverse: show the combo, restore AndDim, restore
    /// ObjectColon, widen the dim text to its full wording. labelEditing grows to
    /// EditingStatesOnColon only when it reads EditingColon.
    /// </summary>
    bool ExpandControls()
    {
        if (!comboBoxShapes.Visible)
        {
            comboBoxShapes.Show();
            return true;
        }

        if (checkBoxDim.Text == "")
        {
            checkBoxDim.Text = Resources.AndDim;
            return true;
        }

        if (labelEditing.Text == "")
        {
            labelEditing.Text = Resources.ObjectColon;
            return true;
        }

        if (checkBoxDim.Text == Resources.AndDim)
        {
            checkBoxDim.Text = Resources.DimBackgroundObjects;
            return true;
        }

        if (labelEditing.Text == Resources.EditingColon)
        {
            labelEditing.Text = Resources.EditingStatesOnColon;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns at once when the Edit States button is already disabled. In edit mode only the
    /// button is disabled. Otherwise the states combo is reset to Normal and Hidden with Normal
    /// selected, the shape list is emptied, and the shape is detached.
    /// </summary>
    void ClearShape()
    {
        if (!buttonEditStates.Enabled)
            return;

        buttonEditStates.Enabled = false;

        if (InEditMode)
            return;

        // Guarded so the refill does not run comboBoxStates_SelectedIndexChanged against the old
        // shape.
        _updating = true;
        try
        {
            comboBoxStates.BeginUpdate();
            try
            {
                comboBoxStates.Items.Clear();

                comboBoxStates.Items.AddRange(new object[]
                {
                    new EnumItem(new ShapeStateName("Normal").LocalName, true),
                    new EnumItem(new ShapeStateName("Hidden").LocalName, true)
                });

                comboBoxStates.SelectedEnum = new ShapeStateName("Normal").LocalName;
            }
            finally
            {
                comboBoxStates.EndUpdate();
            }

            comboBoxShapes.Items.Clear();
        }
        finally
        {
            _updating = false;
        }

        _shape = StatesPanel.Shape = null;
        UpdateControls(null);
    }

    /// <summary>
    /// The button is enabled for shapes that support states or that sit inside a shape state. The
    /// method returns only when it was disabled before and stays so. A shape inside a state is
    /// swapped for that state's owner. With refresh false in edit mode, the same shape already
    /// loaded skips the rebuild.
    /// </summary>
    void SetShape(IShape newShape, bool refresh = false)
    {
        var enable = newShape.SupportsStates || (newShape.Slide is IShapeState);

        var prev = buttonEditStates.Enabled;

        buttonEditStates.Enabled = enable;

        // A disabled-before-but-enabled-now shape, or the reverse, continues. In the reverse case
        // the lists are still filled, and UpdateControls(null) runs at the end.
        if (!enable && !prev)
            return;

        // override shape if a selection it an inner shape of shape state
        if (newShape.Slide is IShapeState state)
            newShape = state.Shape;

        // no need to refresh the dropdowns if it has shapes and its still the same shape
        if (InEditMode && StatesPanel.StatesCount > 0 && !refresh)
        {
            if (StatesPanel.Shape == newShape || _shape == newShape)
                return;
        }

        _shape = newShape;

        var items = new List<string>();

        // Uses the local names of the shape's states, or just Normal when it has none. Hidden is
        // always appended, and Distinct drops a duplicate if the shape already has a Hidden state.
        if (_shape.States.Count > 0)
            items.AddRange(_shape.States.Select(state2 => new ShapeStateName(state2.Name).LocalName));
        else
        {
            var s = new ShapeStateName("Normal").LocalName;
            items.Add(s);
        }

        // An empty initial state is shown as Normal.
        var current = _shape.InitialState;
        if (string.IsNullOrEmpty(current))
            current = "Normal";

        var hs = new ShapeStateName("Hidden");
        items.Add(hs.LocalName);

        _updating = true;
        try
        {
            comboBoxStates.BeginUpdate();
            try
            {
                comboBoxStates.Items.Clear();
                comboBoxStates.Items.AddRange(items.Distinct().Select(s => new EnumItem(s, true)).ToArray());

                comboBoxStates.SelectedEnum = (new ShapeStateName(current)).LocalName;
            }
            finally
            {
                comboBoxStates.EndUpdate();
            }

            // Only sibling shapes on the same slide that support states are offered, each labelled
            // with its Name.
            var shapes = _shape.Slide.GetShapes(false);

            comboBoxShapes.BeginUpdate();
            try
            {
                comboBoxShapes.Items.Clear();

                comboBoxShapes.Items.AddRange(shapes.Where(shape => shape.SupportsStates).Select(shape => new EnumItem(shape, shape.Name, true)).ToArray());

                comboBoxShapes.SelectedEnum = _shape;
            }
            finally
            {
                comboBoxShapes.EndUpdate();
            }

            // The dim checkbox is ticked when the slide's background time-manager visibility is
            // Transparent. This is read only when the shape's slide is an ISlide.
            if (_shape.Slide is ISlide slide)
                checkBoxDim.Checked = slide.BackgroundTimeManagerVisibility == BackgroundTimeManagerVisibilityState.Transparent;
        }
        finally
        {
            _updating = false;
        }

        // The panel receives the shape only after both combos are filled.
        StatesPanel.Shape = _shape;

        if (!_shape.SupportsStates)
            UpdateControls(null);
    }

    /// <summary>
    /// Acts as a toggle. Commit returns true when an edit was open and ends it, and the selection
    /// is then reset; otherwise editing starts. Undo history is cleared in both cases.
    /// </summary>
    void buttonEditStates_Click(object sender, EventArgs e)
    {
        StatesPanel.ClearHistory();

        if (!Commit())
            EditStates();
        else
            StatesPanel.ResetSelection();
    }

    /// <summary>
    /// Converts the picked local name back to a state name and ignores it if empty. It then stores
    /// it as the shape's initial state and selects the matching panel item when one exists.
    /// </summary>
    void comboBoxStates_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!_updating)
        {
            var name = ShapeStateNameTranslator.CreateFromLocalName(comboBoxStates.SelectedEnum as string);
            if (string.IsNullOrEmpty(name.Name))
                return;

            _shape.InitialState = name.Name;

            var item = StatesPanel.GetItem(name.LocalName);
            if (item != null)
                StatesPanel.SelectedItem = item;
        }
    }

    /// <summary>
    /// Mirrors the command's Visible and Enabled flags. Exactly one non-null shape to format loads
    /// that shape. Any other selection clears the tab, except in edit mode, which keeps the current
    /// shape.
    /// </summary>
    void command_Updated(object sender, CommandEventArgs e)
    {
        Visible = e.Command.Visible;
        Enabled = e.Command.Enabled;

        var shapes = FormatterContext.ShapesToFormat;
        if (shapes is { Count: 1 } && shapes[0] != null)
            SetShape(shapes[0]);
        else
        {
            if ((!InEditMode))
                ClearShape();
        }
    }

    void buttonNew_Click(object sender, EventArgs e) => StatesPanel.NewState();

    void buttonDuplicate_Click(object sender, EventArgs e) => StatesPanel.DuplicateState();

    /// <summary>
    /// Prompts only while the workspace setting is on. The "don't ask again" flag comes back
    /// through the ref argument and is stored inverted, so ticking it turns the prompt off. With
    /// the setting off, deletion proceeds without asking.
    /// </summary>
    bool PromptCanDeleteState()
    {
        var result = true;

        var prompt = Workspace.ConfirmShapeStateDelete;

        if (prompt)
        {
            prompt = false;

            var dr = MessageBoxEx.Show(null, Resources.DeleteStateConfirm, Resources.DialogTitleDeleteShapeState, MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref prompt, Zaldaren.Resources.Properties.Resources.DontAskAgain);

            Workspace.ConfirmShapeStateDelete = !prompt;

            result = MessageBoxEx.IsPositiveResult(dr);
        }

        return result;
    }

    void buttonDelete_Click(object sender, EventArgs e)
    {
        if (PromptCanDeleteState())
            StatesPanel.DeleteState();
    }

    void buttonReset_Click(object sender, EventArgs e) => StatesPanel.ResetState();

    void buttonRename_Click(object sender, EventArgs e) => StatesPanel.RenameState();

    /// <summary>
    /// Highlights only while the drop-down is open, so changes made in code do not mark shapes on
    /// the stage.
    /// </summary>
    void comboBoxShapes_highlightIndexChanged(object sender, HighlightIndexChangedArgs e)
    {
        if (!comboBoxShapes.DroppedDown) return;

        var highlightedItem = GetHighlightedShapeFromComboBox(comboBoxShapes, e.Index);
        HighlightShapeOnStage(highlightedItem);
    }

    /// <summary>
    /// Returns null when the item is not an EnumItem or its value is not a shape.
    /// </summary>
    IShape GetHighlightedShapeFromComboBox(ComboBox comboBox, int highlightIndex)
    {
        var item = comboBox.Items[highlightIndex] as EnumItem;
        if (item == null) return null;
        return item.Value as IShape;
    }

    /// <summary>
    /// Works only with a loaded shape, a stage whose slide is a trigger, and a selected state. For
    /// the shape being edited, the selected state's DefaultShape is highlighted in its place. A
    /// null shape is passed straight through.
    /// </summary>
    void HighlightShapeOnStage(IShape shape)
    {
        if (_shape != null && BaseCommand.Stage != null)
        {
            var trigger = BaseCommand.Stage.Slide as ITrigger;
            if (trigger != null && StatesPanel.SelectedState != null)
            {
                if (StatesPanel.Shape == shape)
                {
                    shape = StatesPanel.SelectedState.DefaultShape;
                }

                trigger.HighlightShape(shape);
            }
        }
    }

    // Resets the highlighting on the stage once the drop-down closes.
    void comboBoxShapes_DropDownClosed(object sender, EventArgs e)
    {
        HighlightShapeOnStage(null);
    }

    /// <summary>
    /// For a shape with no states, the Default getter is read and the result discarded before
    /// SetShape rebuilds both lists. Refresh is forced so the same-shape shortcut is skipped.
    /// </summary>
    void comboBoxShapes_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!_updating)
        {
            if (comboBoxShapes.SelectedEnum is IShape shape)
            {
                if (shape.States.Count == 0)
                    _ = shape.States.Default;

                SetShape(shape, true);
            }
        }
    }

    /// <summary>
    /// Writes to the root slide, whereas SetShape reads the checkbox value from the shape's own
    /// slide.
    /// </summary>
    void checkBoxDim_CheckedChanged(object sender, EventArgs e)
    {
        if (!_updating)
        {
            if (_shape != null)
            {
                var slide = _shape.Slide.RootSlide;
                if (slide != null)
                    slide.BackgroundTimeManagerVisibility = checkBoxDim.Checked ? BackgroundTimeManagerVisibilityState.Transparent : BackgroundTimeManagerVisibilityState.Show;
            }
        }
    }

    /// <summary>
    /// Only a confirmed multi-file selection is passed to the panel.
    /// </summary>
    void insertPictureSequence_Click(object sender, EventArgs e)
    {
        var browser = new MediaBrowser { MultiSelect = true };

        if (browser.Browse(out string[] files))
            StatesPanel.InsertPictureSequence(files);
    }

    /// <summary>
    /// If a state is being edited, it makes the owning shape's active slide the current container,
    /// selects that shape alone and makes it the only shape to format, then returns true. With no
    /// state open it changes nothing and returns false.
    /// </summary>
    public static bool Commit()
    {
        var state = ProjectProvider.CurrentShapeState;
        if (state != null)
        {
            // force updating of shape and state.
            var shape = state.Shape;
            ProjectProvider.CurrentShapeContainer = shape.Slide.ActiveSlide as IShapeContainer;
            shape.SelectOnly(ShapeSelectionReason.Edited);
            FormatterContext.Shapes = new List<IShape> {shape};

            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the handlers added in the constructor. MainForm is checked because it may already be
    /// gone.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ProjectFile.CurrentSlideChanged -= ProjectFile_CurrentSlideChanged;
            if (BaseCommand.MainForm != null)
                BaseCommand.MainForm.ViewChanging -= MainForm_ViewChanging;
        }

        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    IContainer components;
    Panel panelTab;
    StatesPanel StatesPanel;
    ToolTipEx toolTip;
    MetroToolButton buttonReset;
    MetroToolButton buttonNew;
    MetroToolButton buttonDuplicate;
    MetroToolButton buttonDelete;
    MetroLabel labelName;
    MetroComboBox comboBoxStates;
    MetroLabel labelInitialState;
    MetroLabel labelEditing;
    MetroComboBox comboBoxShapes;
    MetroCheckBox checkBoxDim;
    MetroButton buttonEditStates;
    MetroToolButton buttonInsertPictureSequence;
    MetroToolButton buttonRename;

    /// <summary>
    /// Creates the child controls, applies their localized resources and wires the click and change
    /// handlers used above; the constructor then overrides positions and images.
    /// </summary>
    void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new ComponentResourceManager(typeof(StatesTab));
        buttonEditStates = new MetroButton();
        panelTab = new Panel();
        buttonRename = new MetroToolButton();
        buttonInsertPictureSequence = new MetroToolButton();
        checkBoxDim = new MetroCheckBox();
        labelEditing = new MetroLabel();
        comboBoxShapes = new MetroComboBox();
        labelInitialState = new MetroLabel();
        comboBoxStates = new MetroComboBox();
        buttonReset = new MetroToolButton();
        buttonNew = new MetroToolButton();
        buttonDuplicate = new MetroToolButton();
        buttonDelete = new MetroToolButton();
        labelName = new MetroLabel();
        toolTip = new ToolTipEx(components);
        StatesPanel = new StatesPanel();
        panelTab.SuspendLayout();
        SuspendLayout();
        // 
        // buttonEditStates
        // 
        resources.ApplyResources(buttonEditStates, "buttonEditStates");
        buttonEditStates.Name = "buttonEditStates";
        buttonEditStates.Click += buttonEditStates_Click;
        // 
        // panelTab
        // 
        panelTab.BackColor = Color.Transparent;
        panelTab.Controls.Add(buttonRename);
        panelTab.Controls.Add(buttonInsertPictureSequence);
        panelTab.Controls.Add(checkBoxDim);
        panelTab.Controls.Add(labelEditing);
        panelTab.Controls.Add(comboBoxShapes);
        panelTab.Controls.Add(labelInitialState);
        panelTab.Controls.Add(comboBoxStates);
        panelTab.Controls.Add(buttonReset);
        panelTab.Controls.Add(buttonNew);
        panelTab.Controls.Add(buttonDuplicate);
        panelTab.Controls.Add(buttonDelete);
        panelTab.Controls.Add(StatesPanel);
        panelTab.Controls.Add(buttonEditStates);
        panelTab.Controls.Add(labelName);
        resources.ApplyResources(panelTab, "panelTab");
        panelTab.Name = "panelTab";
        // 
        // buttonRename
        // 
        resources.ApplyResources(buttonRename, "buttonRename");
        buttonRename.Name = "buttonRename";
        buttonRename.Click += buttonRename_Click;
        // 
        // buttonInsertPictureSequence
        // 
        resources.ApplyResources(buttonInsertPictureSequence, "buttonInsertPictureSequence");
        buttonInsertPictureSequence.Name = "buttonInsertPictureSequence";
        buttonInsertPictureSequence.Click += insertPictureSequence_Click;
        // 
        // checkBoxDim
        // 
        resources.ApplyResources(checkBoxDim, "checkBoxDim");
        checkBoxDim.Name = "checkBoxDim";
        checkBoxDim.WordWrap = false;
        checkBoxDim.CheckedChanged += checkBoxDim_CheckedChanged;
        // 
        // labelEditing
        // 
        resources.ApplyResources(labelEditing, "labelEditing");
        labelEditing.Name = "labelEditing";
        // 
        // comboBoxShapes
        // 
        resources.ApplyResources(comboBoxShapes, "comboBoxShapes");
        comboBoxShapes.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxShapes.FormattingEnabled = true;
        comboBoxShapes.Name = "comboBoxShapes";
        comboBoxShapes.ShowMnemonic = false;
        comboBoxShapes.SelectedIndexChanged += comboBoxShapes_SelectedIndexChanged;
        comboBoxShapes.DropDownClosed += comboBoxShapes_DropDownClosed;
        // 
        // labelInitialState
        // 
        resources.ApplyResources(labelInitialState, "labelInitialState");
        labelInitialState.Name = "labelInitialState";
        // 
        // comboBoxStates
        // 
        comboBoxStates.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxStates.FormattingEnabled = true;
        resources.ApplyResources(comboBoxStates, "comboBoxStates");
        comboBoxStates.Name = "comboBoxStates";
        comboBoxStates.ShowMnemonic = false;
        comboBoxStates.SelectedIndexChanged += comboBoxStates_SelectedIndexChanged;
        // 
        // buttonReset
        // 
        resources.ApplyResources(buttonReset, "buttonReset");
        buttonReset.Name = "buttonReset";
        buttonReset.Click += buttonReset_Click;
        // 
        // buttonNew
        // 
        resources.ApplyResources(buttonNew, "buttonNew");
        buttonNew.Name = "buttonNew";
        buttonNew.Click += buttonNew_Click;
        // 
        // buttonDuplicate
        // 
        resources.ApplyResources(buttonDuplicate, "buttonDuplicate");
        buttonDuplicate.Name = "buttonDuplicate";
        buttonDuplicate.Click += buttonDuplicate_Click;
        // 
        // buttonDelete
        // 
        resources.ApplyResources(buttonDelete, "buttonDelete");
        buttonDelete.Name = "buttonDelete";
        buttonDelete.Click += buttonDelete_Click;
        // 
        // labelName
        // 
        resources.ApplyResources(labelName, "labelName");
        labelName.AutoEllipsis = true;
        labelName.Name = "labelName";
        labelName.UseMnemonic = false;
        // 
        // toolTip
        // 
        toolTip.AutomaticDelay = 270;
        toolTip.AutoPopDelay = 2700;
        toolTip.InitialDelay = 270;
        toolTip.ReshowDelay = 54;
        // 
        // StatesPanel
        // 
        resources.ApplyResources(StatesPanel, "StatesPanel");
        StatesPanel.BackColor = Color.Transparent;
        StatesPanel.Name = "StatesPanel";
        StatesPanel.SelectedItem = null;
        StatesPanel.Shape = null;
        // 
        // StatesTab
        // 
        AutoScaleMode = AutoScaleMode.None;
        BackColor = Color.White;
        Controls.Add(panelTab);
        Name = "StatesTab";
        resources.ApplyResources(this, "$this");
        panelTab.ResumeLayout(false);
        panelTab.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
