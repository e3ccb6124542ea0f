using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The Font dialog of the text editor: font, size, styles, colour, effects (strikethrough,
/// superscript, subscript, small and all caps) and character spacing of the selected text. It
/// shows the selection's values (an unchecked box or an empty field where the selection is mixed)
/// and on OK writes back only what the user changed, as one edit of the editor.
/// </summary>
public sealed class FontDialog : Form
{
    private readonly ComboBox fontName = new() { Width = 200, DropDownStyle = ComboBoxStyle.DropDown };
    private readonly ComboBox fontSize = new() { Width = 70, DropDownStyle = ComboBoxStyle.DropDown };
    private readonly CheckBox bold = NewCheckBox("Bold");
    private readonly CheckBox italic = NewCheckBox("Italic");
    private readonly CheckBox underline = NewCheckBox("Underline");
    private readonly CheckBox strikeThrough = NewCheckBox("Strikethrough");
    private readonly CheckBox superscript = NewCheckBox("Superscript");
    private readonly CheckBox subscript = NewCheckBox("Subscript");
    private readonly CheckBox smallCaps = NewCheckBox("Small Caps");
    private readonly CheckBox allCaps = NewCheckBox("All Caps");
    private readonly NumericUpDown spacing = new() { Width = 70, DecimalPlaces = 1, Minimum = -100, Maximum = 100, Increment = 0.5m };
    private readonly Button color = new() { Text = "Font Color...", AutoSize = true };
    private Color? chosenColor;

    private static readonly float[] Sizes = [8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48, 54, 60, 66, 72, 80, 88, 96];

    private FontDialog(ITextFont font)
    {
        Text = Resources.AndFontDotDotDot.Replace("&", string.Empty).TrimEnd('.');
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        fontName.Items.AddRange(FontFamily.Families.Select(family => (object)family.Name).ToArray());
        fontSize.Items.AddRange(Sizes.Select(size => (object)size).ToArray());
        color.Click += (_, _) =>
        {
            using var dialog = new ColorDialog { FullOpen = true };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                chosenColor = dialog.Color;
            }
        };
        superscript.CheckedChanged += (_, _) => { if (superscript.CheckState == CheckState.Checked) subscript.Checked = false; };
        subscript.CheckedChanged += (_, _) => { if (subscript.CheckState == CheckState.Checked) superscript.Checked = false; };

        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        AcceptButton = ok;
        CancelButton = cancel;

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        AddRow(layout, "Font:", fontName);
        AddRow(layout, "Size:", fontSize);
        AddRow(layout, bold, italic);
        AddRow(layout, underline, strikeThrough);
        AddRow(layout, superscript, subscript);
        AddRow(layout, smallCaps, allCaps);
        AddRow(layout, "Character spacing (pt):", spacing);
        AddRow(layout, color, new FlowLayoutPanel { AutoSize = true, Controls = { ok, cancel } });
        Controls.Add(layout);

        fontName.Text = font.Name ?? string.Empty;
        fontSize.Text = font.Size?.ToString() ?? string.Empty;
        Set(bold, font.Bold);
        Set(italic, font.Italic);
        Set(underline, font.Underline);
        Set(strikeThrough, font.StrikeThrough);
        Set(superscript, font.Superscript);
        Set(subscript, font.Subscript);
        Set(smallCaps, font.SmallCaps);
        Set(allCaps, font.AllCaps);
        spacing.Value = Math.Max(spacing.Minimum, Math.Min(spacing.Maximum, (decimal)(font.Spacing ?? 0)));
    }

    /// <summary>
    /// Shows the dialog for the editor's selection and applies the changes on OK. Nothing happens
    /// without an editor.
    /// </summary>
    public static DialogResult Show(ITextEditor textEditor)
    {
        if (textEditor == null)
        {
            return DialogResult.Cancel;
        }

        ITextFont font = textEditor.Control.Document.Selection.Font;
        var initialName = font.Name;
        var initialSize = font.Size;
        var initialSpacing = font.Spacing ?? 0;

        using var dialog = new FontDialog(font);
        var owner = textEditor.Control.Control?.FindForm();
        var result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
        if (result != DialogResult.OK)
        {
            return result;
        }

        textEditor.BeginEdit();
        try
        {
            if (!string.IsNullOrWhiteSpace(dialog.fontName.Text) && dialog.fontName.Text != initialName)
                font.Name = dialog.fontName.Text;
            if (float.TryParse(dialog.fontSize.Text, out var size) && size > 0 && size != initialSize)
                font.Size = size;
            if (dialog.bold.CheckState != CheckState.Indeterminate && dialog.bold.Checked != font.Bold)
                font.Bold = dialog.bold.Checked;
            if (dialog.italic.CheckState != CheckState.Indeterminate && dialog.italic.Checked != font.Italic)
                font.Italic = dialog.italic.Checked;
            if (dialog.underline.CheckState != CheckState.Indeterminate && dialog.underline.Checked != font.Underline)
                font.Underline = dialog.underline.Checked;
            if (dialog.strikeThrough.CheckState != CheckState.Indeterminate && dialog.strikeThrough.Checked != font.StrikeThrough)
                font.StrikeThrough = dialog.strikeThrough.Checked;
            if (dialog.superscript.CheckState != CheckState.Indeterminate && dialog.superscript.Checked != font.Superscript)
                font.Superscript = dialog.superscript.Checked;
            if (dialog.subscript.CheckState != CheckState.Indeterminate && dialog.subscript.Checked != font.Subscript)
                font.Subscript = dialog.subscript.Checked;
            if (dialog.smallCaps.CheckState != CheckState.Indeterminate && dialog.smallCaps.Checked != font.SmallCaps)
                font.SmallCaps = dialog.smallCaps.Checked;
            if (dialog.allCaps.CheckState != CheckState.Indeterminate && dialog.allCaps.Checked != font.AllCaps)
                font.AllCaps = dialog.allCaps.Checked;
            if ((float)dialog.spacing.Value != initialSpacing)
                font.Spacing = (float)dialog.spacing.Value;
            if (dialog.chosenColor.HasValue)
                font.ForeColor = dialog.chosenColor.Value;
        }
        finally
        {
            textEditor.EndEdit();
        }

        textEditor.Invalidate();
        return result;
    }

    private static CheckBox NewCheckBox(string text) => new() { Text = text, AutoSize = true, ThreeState = false };

    /// <summary>A mixed (null) value shows as the indeterminate state until the user clicks.</summary>
    private static void Set(CheckBox checkBox, bool? value)
    {
        checkBox.CheckState = value switch
        {
            true => CheckState.Checked,
            false => CheckState.Unchecked,
            null => CheckState.Indeterminate
        };
    }

    private static void AddRow(TableLayoutPanel layout, string label, Control control) =>
        AddRow(layout, new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, control);

    private static void AddRow(TableLayoutPanel layout, Control left, Control right)
    {
        layout.Controls.Add(left);
        layout.Controls.Add(right);
    }
}
