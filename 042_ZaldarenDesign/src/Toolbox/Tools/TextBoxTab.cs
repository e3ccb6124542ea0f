using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox.Tools;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// This tab was specifically created to appear in the PowerPoint Style designer dialog.  
/// </summary>
public sealed partial class TextBoxTab : ToolTab
{
    /// <summary>
    /// Gets/Sets the TextBoxBase.VerticalAlign value.
    /// </summary>
    public VerticalAlign TextAlign
    {
        get
        {
            return shapes?.Select(shape => shape.VerticalAlign)
                .SkipWhile(value => value == VerticalAlign.NotSet)
                .GetConsistentValue(VerticalAlign.NotSet) ?? VerticalAlign.NotSet;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.FormatTextBox, null))
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    undoGroup.Add(shape);
                    shape.VerticalAlign = value;
                }
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.TextDirection value.
    /// </summary>
    public TextDirection TextDirection
    {
        get
        {
            return shapes?.Select(shape => shape.TextDirection)
                .SkipWhile(value => value == TextDirection.NotSet)
                .GetConsistentValue(TextDirection.NotSet) ?? TextDirection.NotSet;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.FormatTextBox, null))
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    undoGroup.Add(shape);
                    shape.TextDirection = value;
                }
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.Autofit value.
    /// </summary>
    public Autofit Autofit
    {
        get
        {
            return shapes?.Select(shape => shape.Autofit)
                .SkipWhile(value => value == Autofit.Default)
                .GetConsistentValue(Autofit.Default) ?? Autofit.Default;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.FormatTextBox, null))
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    undoGroup.Add(shape);
                    shape.Autofit = value;
                }
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.WrapText value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BoolState WrapText
    {
        get
        {
            return shapes?.Select(shape => shape.WrapText ? BoolState.True : BoolState.False)
                .GetConsistentValue(BoolState.Indeterminate) ?? BoolState.Indeterminate;
        }
        set
        {
            if (shapes is null || value == BoolState.Indeterminate)
            {
                return;
            }

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.FormatTextBox, null))
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    undoGroup.Add(shape);
                    shape.WrapText = value == BoolState.True;
                }
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.TextMarginLeft value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginLeft
    {
        get
        {
            float result = float.MaxValue;
            if (shapes is not null)
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    if (FloatingPointHelper.Equal(result, float.MaxValue))
                    {
                        result = shape.TextMarginLeft;
                        result = FloatingPointHelper.Equal(result, int.MaxValue) ? float.MaxValue : result;
                    }
                    else if (!FloatingPointHelper.Equal(result, shape.TextMarginLeft))
                    {
                        result = float.MaxValue;
                        break;
                    }
                }
            }
            return result;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using IUndoGroup undoGroup = 
                marginLeftHistory = BeginOrAppendToUndoGrouping(marginLeftHistory, Resources.FormatTextBox)!;

            foreach (ITextBoxBase shape in shapes)
            {
                marginLeftHistory.Add(shape);
                shape.TextMarginLeft = (int)value;
                shape.MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.TextMarginTop value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginTop
    {
        get
        {
            float result = float.MaxValue;
            if (shapes is not null)
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    if (FloatingPointHelper.Equal(result, float.MaxValue))
                    {
                        result = shape.TextMarginTop;
                        result = FloatingPointHelper.Equal(result, int.MaxValue) ? float.MaxValue : result;
                    }
                    else if (!FloatingPointHelper.Equal(result, shape.TextMarginTop))
                    {
                        result = float.MaxValue;
                        break;
                    }
                }
            }
            return result;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using IUndoGroup undoGroup = marginTopHistory = BeginOrAppendToUndoGrouping(marginTopHistory, Resources.FormatTextBox)!;
            foreach (ITextBoxBase shape in shapes)
            {
                marginTopHistory.Add(shape);
                shape.TextMarginTop = (int)value;
                shape.MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.TextMarginRight value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginRight
    {
        get
        {
            float result = float.MaxValue;
            if (shapes is not null)
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    if (FloatingPointHelper.Equal(result, float.MaxValue))
                    {
                        result = shape.TextMarginRight;
                        result = FloatingPointHelper.Equal(result, int.MaxValue) ? float.MaxValue : result;
                    }
                    else if (!FloatingPointHelper.Equal(result, shape.TextMarginRight))
                    {
                        result = float.MaxValue;
                        break;
                    }
                }
            }
            return result;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using IUndoGroup undoGroup = marginRightHistory = BeginOrAppendToUndoGrouping(marginRightHistory, Resources.FormatTextBox)!;
            foreach (ITextBoxBase shape in shapes)
            {
                marginRightHistory.Add(shape);
                shape.TextMarginRight = (int)value;
                shape.MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Gets/Sets the TextBoxBase.TextMarginBottom value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginBottom
    {
        get
        {
            float result = float.MaxValue;
            if (shapes is not null)
            {
                foreach (ITextBoxBase shape in shapes)
                {
                    if (FloatingPointHelper.Equal(result, float.MaxValue))
                    {
                        result = shape.TextMarginBottom;
                        result = FloatingPointHelper.Equal(result, int.MaxValue) ? float.MaxValue : result;
                    }
                    else if (!FloatingPointHelper.Equal(result, shape.TextMarginBottom))
                    {
                        result = float.MaxValue;
                        break;
                    }
                }
            }
            return result;
        }
        set
        {
            if (shapes is null)
            {
                return;
            }

            using IUndoGroup undoGroup = marginBottomHistory = BeginOrAppendToUndoGrouping(marginBottomHistory, Resources.FormatTextBox)!;
            foreach (ITextBoxBase shape in shapes)
            {
                marginBottomHistory.Add(shape);
                shape.TextMarginBottom = (int)value;
                shape.MakeDirty(true);
            }
        }
    }

    public TextBoxTab()
    {
        InitializeComponent();
        Init();
    }

    /// <summary>
    /// Sets an array of shapes being modified (TextBoxBase) that are derived from TextElement.
    /// </summary>
    public void SetShapes(IList<ITextBoxBase> selectedShapes)
    {
        bool enableAlignment = true;
        bool enableAutofit = true;
        bool enableMargin = true;
        bool enableWrap = true;

        List<ITextBoxBase> shapeList = new List<ITextBoxBase>(selectedShapes.Count);
        foreach (ITextBoxBase shape in selectedShapes)
        {
            if (shape is not null)
            {
                enableAlignment = enableAlignment && shape.EnabledTextFormatSections.HasFlag(TextTabSection.Aligment);
                enableAutofit = enableAutofit && shape.EnabledTextFormatSections.HasFlag(TextTabSection.Autofit);
                enableMargin = enableMargin && shape.EnabledTextFormatSections.HasFlag(TextTabSection.InternalMargin);
                enableWrap = enableWrap && shape.EnabledTextFormatSections.HasFlag(TextTabSection.Wrap);
                shapeList.Add(shape);
            }
        }

        shapes = shapeList.AsReadOnly();

        bool enabled = shapes.Count > 0 && FormatterContext.SupportsText != BoolState.False;

        // Disable the event hook-ups while we respond to this update.
        updating = true;
        try
        {
            // VerticalAlign
            labelAlignment.Enabled = enabled;
            comboBoxAlignment.Enabled = enabled && enableAlignment;
            VerticalAlign align = TextAlign;
            if (align == VerticalAlign.NotSet)
            {
                comboBoxAlignment.SelectedIndex = -1;
            }
            else
            {
                comboBoxAlignment.SelectedIndex = (int)align;
            }

            // TextDirection
            labelDirection.Enabled = enabled;
            comboBoxDirection.Enabled = enabled && enableAlignment;
            TextDirection verticalTextAlign = TextDirection;
            if (verticalTextAlign == TextDirection.NotSet)
            {
                comboBoxDirection.SelectedIndex = -1;
            }
            else
            {
                comboBoxDirection.SelectedIndex = (int)verticalTextAlign;
            }

            // Autofit
            Autofit autofit = Autofit;
            radioButtonDoNotAutofit.Checked = autofit == Autofit.None;
            radioButtonShrinkText.Checked = autofit == Autofit.ShrinkTextOnOverflow;
            radioButtonResizeShape.Checked = autofit == Autofit.ResizeShapeToFitText;
            radioButtonDoNotAutofit.Enabled = enabled && enableAutofit;
            radioButtonShrinkText.Enabled = enabled && enableAutofit;
            radioButtonResizeShape.Enabled = enabled && enableAutofit;

            // Left margin.
            {
                labelLeft.Enabled = enabled;
                spinButtonLeft.Enabled = enabled && enableMargin;
                float left = MarginLeft;
                if (FloatingPointHelper.Equal(left, float.MaxValue))
                {
                    spinButtonLeft.Value = enabled ? shapes[0].TextMarginLeft : 0;
                }
                else
                {
                    spinButtonLeft.Value = left;
                }
                spinButtonLeft.Indeterminate = FloatingPointHelper.Equal(left, float.MaxValue);
            }

            // Top margin.
            {
                labelTop.Enabled = enabled;
                spinButtonTop.Enabled = enabled && enableMargin;
                float top = MarginTop;
                if (FloatingPointHelper.Equal(top, float.MaxValue))
                {
                    spinButtonTop.Value = enabled ? shapes[0].TextMarginTop : 0;
                }
                else
                {
                    spinButtonTop.Value = top;
                }
                spinButtonTop.Indeterminate = FloatingPointHelper.Equal(top, float.MaxValue);
            }

            // Right margin.
            {
                labelRight.Enabled = enabled;
                spinButtonRight.Enabled = enabled && enableMargin;
                float right = MarginRight;
                if (FloatingPointHelper.Equal(right, float.MaxValue))
                {
                    spinButtonRight.Value = enabled ? shapes[0].TextMarginRight : 0;
                }
                else
                {
                    spinButtonRight.Value = right;
                }
                spinButtonRight.Indeterminate = FloatingPointHelper.Equal(right, float.MaxValue);
            }

            // Bottom margin.
            {
                labelBottom.Enabled = enabled;
                spinButtonBottom.Enabled = enabled && enableMargin;
                float bottom = MarginBottom;
                if (FloatingPointHelper.Equal(bottom, float.MaxValue))
                {
                    spinButtonBottom.Value = enabled ? shapes[0].TextMarginBottom : 0;
                }
                else
                {
                    spinButtonBottom.Value = bottom;
                }
                spinButtonBottom.Indeterminate = FloatingPointHelper.Equal(bottom, float.MaxValue);
            }

            // WrapText
            BoolState wrapText = WrapText;
            checkBoxWrap.Enabled = enabled && enableWrap;
            checkBoxWrap.CheckState = wrapText switch
            {
                BoolState.False => CheckState.Unchecked,
                BoolState.True => CheckState.Checked,
                _ => CheckState.Indeterminate
            };

        }
        finally
        {
            updating = false;
        }
    }

    public override void SetAppearances(IReadOnlyList<IAppearance> newAppearances)
    {
        base.SetAppearances(newAppearances);

        ResetHistory();
        List<ITextBoxBase> shapeList = FormatterContext.Shapes?.OfType<ITextBoxBase>().ToList() ?? 
            new List<ITextBoxBase>();
        SetShapes(shapeList.AsReadOnly());
    }

    /// <summary>
    /// Do initialization steps that can not be done through the visual designer.
    /// </summary>
    private void Init()
    {
        comboBoxAlignment.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextAlignTop")));
        comboBoxAlignment.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextAlignMiddle")));
        comboBoxAlignment.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextAlignBottom")));

        comboBoxDirection.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextDirectionHorizontal")));
        comboBoxDirection.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextDirectionRotate90")));
        comboBoxDirection.Items.Add(new CommandComboBoxItem(Command.GetCommand("TextDirectionRotate270")));

        comboBoxAlignment.DropDownWidth = 158;
        comboBoxAlignment.DropDownHeight = 182;
        comboBoxAlignment.MaxDropDownItems = 3;

        comboBoxDirection.DropDownWidth = 158;
        comboBoxDirection.DropDownHeight = 182;
        comboBoxDirection.MaxDropDownItems = 3;

        spinButtonRight.PostFix = Resources.PixelsPostFix;
        spinButtonTop.PostFix = Resources.PixelsPostFix;
        spinButtonBottom.PostFix = Resources.PixelsPostFix;
        spinButtonLeft.PostFix = Resources.PixelsPostFix;
    }

    private IUndoGroup? BeginOrAppendToUndoGrouping(IUndoGroup? appendToUndoGroup, string actionName)
    {
        if (ParentForm is TabDialog { } tabDialog)
        {
            return tabDialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
        }

        return null;
    }
    
    private void ResetHistory()
    {
        if (UndoManager is not null && UndoManager.IsGrouping)
        {
            return;
        }

        this.marginLeftHistory = null;
        this.marginTopHistory = null;
        this.marginRightHistory = null;
        this.marginBottomHistory = null;
    }

    #region Event Handlers

    private void ExecuteComboBoxCommand(ComboBox comboBox)
    {
        if (!updating)
        {
            if (comboBox.SelectedItem is CommandComboBoxItem commandComboBoxItem)
            {
                commandComboBoxItem.Command?.Execute();
            }
        }
    }

    private void comboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
    {
        ExecuteComboBoxCommand(sender as ComboBox);
    }

    private void comboBoxDirection_SelectedIndexChanged(object sender, EventArgs e)
    {
        ComboBox? comboBox = sender as ComboBox;

        ExecuteComboBoxCommand(comboBox);

        if (comboBox?.SelectedItem is not null)
        {
            CommandComboBoxItem item = (CommandComboBoxItem)comboBox.SelectedItem!;
            TextDirection? newTextDirection = (item.Command as TextDirectionBaseCommand)?.TextDirection;
            if (newTextDirection is not null)
            {
                switch (newTextDirection)
                {
                    case TextDirection.Horizontal:
                        labelAlignment.Text = Resources.AndVerticalAlignmentColon;
                        break;

                    case TextDirection.VerticalRotate270:
                    case TextDirection.VerticalRotate90:
                        labelAlignment.Text = Resources.AndHorizontalAlignmentColon;
                        break;
                }
            }

            comboBoxAlignment.Refresh();
        }
    }

    private void radioButtonDoNotAutofit_CheckedChanged(object sender, EventArgs e)
    {
        if (!updating && radioButtonDoNotAutofit.Checked)
        {
            Autofit = Autofit.None;
        }
    }

    private void radioButtonShrinkText_CheckedChanged(object sender, EventArgs e)
    {
        if (!updating && radioButtonShrinkText.Checked)
        {
            Autofit = Autofit.ShrinkTextOnOverflow;
        }
    }

    private void radioButtonResizeShape_CheckedChanged(object sender, EventArgs e)
    {
        if (!updating && radioButtonResizeShape.Checked)
        {
            Autofit = Autofit.ResizeShapeToFitText;
        }
    }

    private void checkBoxWrap_CheckedChanged(object sender, EventArgs e)
    {
        if (!updating)
        {
            WrapText = checkBoxWrap.Checked ? BoolState.True : BoolState.False;
        }
    }

    private void spinButtonLeft_ValueChanged(object sender, EventArgs e)
    {
        if (!updating)
        {
            float value = spinButtonLeft.ValueAsFloat;
            MarginLeft = value;
        }
    }

    private void spinButtonTop_ValueChanged(object sender, EventArgs e)
    {
        if (!updating)
        {
            float value = spinButtonTop.ValueAsFloat;
            MarginTop = value;
        }
    }

    private void spinButtonRight_ValueChanged(object sender, EventArgs e)
    {
        if (!updating)
        {
            float value = spinButtonRight.ValueAsFloat;
            MarginRight = value;
        }
    }

    private void spinButtonBottom_ValueChanged(object sender, EventArgs e)
    {
        if (!updating)
        {
            float value = spinButtonBottom.ValueAsFloat;
            MarginBottom = value;
        }
    }

    #endregion Event Handlers

    #region Hidden Features

    private void labelAlignment_DoubleClick(object sender, EventArgs e)
    {
#if DEBUG
        ResetVerticalAlign();
#endif // DEBUG
    }

    [Conditional("DEBUG")]
    private void ResetVerticalAlign()
    {
        foreach (ITextBoxBase shape in this.shapes)
        {
            shape.VerticalAlign = VerticalAlign.NotSet;
        }
        SetShapes(shapes);
    }

    private void labelDirection_DoubleClick(object sender, EventArgs e)
    {
#if DEBUG
        ResetHorizontalAlign();
#endif // DEBUG
    }

    [Conditional("DEBUG")]
    private void ResetHorizontalAlign()
    {
        foreach (ITextBoxBase shape in this.shapes)
        {
            shape.HorizontalAlign = HorizontalAlign.NotSet;
        }
        SetShapes(shapes);
    }

    private void labelAutofit_DoubleClick(object sender, EventArgs e)
    {
#if DEBUG
        ResetAutofit();
#endif // DEBUG
    }

    [Conditional("DEBUG")]
    private void ResetAutofit()
    {
        foreach (ITextBoxBase shape in this.shapes)
        {
            shape.Autofit = Autofit.Default;
        }
        SetShapes(shapes);
    }

    private void checkBoxWrap_MouseDown(object sender, MouseEventArgs e)
    {
    }

    [Conditional("DEBUG")]
    private void ResetWrapText()
    {
        foreach (ITextBoxBase shape in this.shapes)
        {
            shape.ResetWrapText();
        }
        SetShapes(shapes);
    }

    private void TextBoxTab_DoubleClick(object sender, EventArgs e)
    {
#if DEBUG
        ResetAppearance();
#endif // DEBUG
    }

    [Conditional("DEBUG")]
    private void ResetAppearance()
    {
        foreach (ITextBoxBase shape in this.shapes)
        {
            shape.Reset();
        }
        SetShapes(shapes);
    }

    private void labelDescription_DoubleClick(object sender, EventArgs e)
    {
    }

    #endregion

    // these ui elements only exist in Visual Designer view so they aren't tracked here.
    #region Private Variables

    private IList<ITextBoxBase>? shapes;

    /// <summary>
    /// Set to true when the UI is being updated based on things changed from the outside.  We don't want that to
    /// result in our input event handlers executing as a result.
    /// </summary>
    private bool updating;
    private IUndoGroup? marginLeftHistory;
    private IUndoGroup? marginTopHistory;
    private IUndoGroup? marginRightHistory;
    private IUndoGroup? marginBottomHistory;

    #endregion Private Variables
}
