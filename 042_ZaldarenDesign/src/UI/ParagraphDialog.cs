using System;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.UI;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The Paragraph dialog of the text editor: alignment, indentation (left, right, first line) and
/// spacing (before, after, line spacing) of the selected paragraphs. It shows the selection's
/// values (empty where the selection is mixed) and on OK writes back only what the user changed,
/// as one edit of the editor.
/// </summary>
public sealed class ParagraphDialog : Form
{
    private readonly ComboBox alignment = NewList(typeof(TextAlign));
    private readonly NumericUpDown leftIndent = NewNumber(0);
    private readonly NumericUpDown rightIndent = NewNumber(0);
    private readonly NumericUpDown firstLineIndent = NewNumber(0, -10000);
    private readonly NumericUpDown spaceBefore = NewNumber(1);
    private readonly NumericUpDown spaceAfter = NewNumber(1);
    private readonly ComboBox lineSpacingRule = NewList(typeof(LineSpacingRule));
    private readonly NumericUpDown lineSpacing = NewNumber(2);

    private ParagraphDialog(ITextPara paragraph)
    {
        Text = Resources.AndParagraphDotDotDot.Replace("&", string.Empty).TrimEnd('.');
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        AcceptButton = ok;
        CancelButton = cancel;

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        AddRow(layout, "Alignment:", alignment);
        AddRow(layout, "Indent before text:", leftIndent);
        AddRow(layout, "Indent after text:", rightIndent);
        AddRow(layout, "First line:", firstLineIndent);
        AddRow(layout, "Spacing before (pt):", spaceBefore);
        AddRow(layout, "Spacing after (pt):", spaceAfter);
        AddRow(layout, "Line spacing:", lineSpacingRule);
        AddRow(layout, "At:", lineSpacing);
        layout.Controls.Add(new Label());
        layout.Controls.Add(new FlowLayoutPanel { AutoSize = true, Controls = { ok, cancel } });
        Controls.Add(layout);

        Set(alignment, paragraph.Alignment);
        Set(leftIndent, paragraph.LeftIndent);
        Set(rightIndent, paragraph.RightIndent);
        Set(firstLineIndent, paragraph.FirstLineIndent);
        Set(spaceBefore, paragraph.SpaceBefore);
        Set(spaceAfter, paragraph.SpaceAfter);
        Set(lineSpacingRule, paragraph.LineSpacingRule);
        Set(lineSpacing, paragraph.LineSpacing);
    }

    /// <summary>
    /// Shows the dialog for the editor's selected paragraphs and applies the changes on OK.
    /// Nothing happens without an editor.
    /// </summary>
    public static DialogResult Show(ITextEditor textEditor)
    {
        if (textEditor == null)
        {
            return DialogResult.Cancel;
        }

        ITextPara paragraph = textEditor.Control.Document.Selection.Paragraph;

        using var dialog = new ParagraphDialog(paragraph);
        var owner = textEditor.Control.Control?.FindForm();
        var result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
        if (result != DialogResult.OK)
        {
            return result;
        }

        textEditor.BeginEdit();
        try
        {
            if (Changed(dialog.alignment, paragraph.Alignment, out TextAlign align))
                paragraph.Alignment = align;
            if (Changed(dialog.leftIndent, paragraph.LeftIndent, out var left))
                paragraph.LeftIndent = (int)left;
            if (Changed(dialog.rightIndent, paragraph.RightIndent, out var right))
                paragraph.RightIndent = (int)right;
            if (Changed(dialog.firstLineIndent, paragraph.FirstLineIndent, out var firstLine))
                paragraph.FirstLineIndent = (int)firstLine;
            if (Changed(dialog.spaceBefore, paragraph.SpaceBefore, out var before))
                paragraph.SpaceBefore = (float)before;
            if (Changed(dialog.spaceAfter, paragraph.SpaceAfter, out var after))
                paragraph.SpaceAfter = (float)after;
            if (Changed(dialog.lineSpacingRule, paragraph.LineSpacingRule, out LineSpacingRule rule))
                paragraph.LineSpacingRule = rule;
            if (Changed(dialog.lineSpacing, paragraph.LineSpacing, out var lines))
                paragraph.LineSpacing = (float)lines;
        }
        finally
        {
            textEditor.EndEdit();
        }

        textEditor.Invalidate();
        return result;
    }

    private static ComboBox NewList(Type enumType)
    {
        var list = new ComboBox { Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
        foreach (var value in Enum.GetValues(enumType))
        {
            list.Items.Add(value);
        }
        return list;
    }

    private static NumericUpDown NewNumber(int decimals, int minimum = 0) =>
        new() { Width = 80, DecimalPlaces = decimals, Minimum = minimum, Maximum = 10000 };

    /// <summary>A mixed (null) value leaves the field empty.</summary>
    private static void Set<T>(ComboBox list, T? value) where T : struct
    {
        list.SelectedItem = value.HasValue ? value.Value : null;
    }

    private static void Set(NumericUpDown number, float? value)
    {
        if (value.HasValue)
        {
            number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, (decimal)value.Value));
        }
        else
        {
            number.Text = string.Empty;
        }
    }

    private static bool Changed<T>(ComboBox list, T? initial, out T value) where T : struct
    {
        value = list.SelectedItem is T selected ? selected : default;
        return list.SelectedItem is T && !Equals(value, initial);
    }

    /// <summary>An emptied field counts as unchanged.</summary>
    private static bool Changed(NumericUpDown number, float? initial, out decimal value)
    {
        value = number.Value;
        return number.Text.Length > 0 && (!initial.HasValue || (decimal)initial.Value != value);
    }

    private static void AddRow(TableLayoutPanel layout, string label, Control control)
    {
        layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
        layout.Controls.Add(control);
    }
}
