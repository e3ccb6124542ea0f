namespace Zaldaren.Design.UI;

using System.Drawing;
using System.Windows.Forms;
using Windows.Forms;
using Windows.Forms.Metro;
using Zaldaren.Design.UI.Ribbon;

/// <summary>
/// The accessibility page of the Size and Position dialog: the alternative text that screen readers
/// read for the selection. It shows the first selected shape's text; the text typed is kept when
/// the page is left (validated) or the dialog closes, for every selected shape, as one undo step.
/// </summary>
public sealed class AccessibilityTab : BaseSizeTab
{
    private readonly MetroLabel labelAltText = new() { AutoSize = true, Location = new Point(12, 44) };
    private readonly MetroTextBox textBoxAltText = new() { Location = new Point(12, 68), Size = new Size(400, 120), Multiline = true, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };

    public AccessibilityTab(ITab tab)
        : base(tab)
    {
        labelAltText.Text = Properties.Resources.AltText;
        Controls.AddRange(new Control[] { labelAltText, textBoxAltText });
        Name = "AccessibilityTab";
        textBoxAltText.Leave += (_, _) => ValidateControls();
    }

    public override void UpdateControls(bool moved, bool shapesChanged)
    {
        base.UpdateControls(moved, shapesChanged);
        Enabled = enabled;
        var shapes = Shapes;
        if (!shapesChanged || shapes == null || shapes.Count == 0)
        {
            return;
        }

        BeginUpdate();
        try
        {
            textBoxAltText.Text = shapes[0].AltText ?? string.Empty;
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>Writes the typed text to the selected shapes whose text differs.</summary>
    public override void ValidateControls()
    {
        var shapes = Shapes;
        if (Updating || shapes == null || shapes.Count == 0)
        {
            return;
        }

        string text = textBoxAltText.Text;
        System.IDisposable group = null;
        foreach (var shape in shapes)
        {
            if ((shape.AltText ?? string.Empty) != text)
            {
                // The undo group opens on the first change, so an unchanged text opens none.
                group ??= FormatterContext.BeginUndoGrouping(Properties.Resources.TabAccessibility);
                shape.AltText = text;
            }
        }

        group?.Dispose();
    }

    protected override void OnClosing() => ValidateControls();
}
