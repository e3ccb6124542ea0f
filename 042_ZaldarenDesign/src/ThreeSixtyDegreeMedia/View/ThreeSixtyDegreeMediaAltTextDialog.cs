using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View;

/// <summary>
/// Edits the alt text of a 360° marker's button, or of its image or video together with the media
/// description (a button has none).
/// </summary>
public sealed class ThreeSixtyDegreeMediaAltTextDialog : MetroDialog
{
    private readonly MetroTextBox altTextBox = new() { Multiline = true, Height = 72 };
    private readonly MetroTextBox descriptionBox = new() { Multiline = true, Height = 72 };

    public ThreeSixtyDegreeMediaAltTextDialog(bool forButton = false)
    {
        Text = Zaldaren.Design.Properties.Resources.TabAltText;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ClientSize = new Size(420, forButton ? 200 : 300);

        var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, Padding = new Padding(12) };
        layout.Controls.Add(new MetroLabel { Text = Zaldaren.Design.Properties.Resources.AltTextLabel, AutoSize = true });
        layout.Controls.Add(altTextBox);
        altTextBox.Dock = DockStyle.Fill;
        if (!forButton)
        {
            layout.Controls.Add(new MetroLabel { Text = Zaldaren.Design.Properties.Resources.TranslateMediaDescription, AutoSize = true });
            layout.Controls.Add(descriptionBox);
            descriptionBox.Dock = DockStyle.Fill;
        }

        Controls.Add(layout);
        Controls.SetChildIndex(layout, 0);
    }

    /// <summary>The media asset's own alt text, which the marker follows while its text is the same.</summary>
    public string DefaultPreviewAltText { get; set; }

    public string PreviewAltText
    {
        get => altTextBox.Text;
        set => altTextBox.Text = value;
    }

    public string MediaDescription
    {
        get => descriptionBox.Text;
        set => descriptionBox.Text = value;
    }
}
