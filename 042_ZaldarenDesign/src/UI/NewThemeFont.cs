using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.IO;

namespace Zaldaren.Design.UI;

/// <summary>
/// The dialog that creates or edits a set of theme fonts: its name, its heading font and its body
/// font. A new set is saved among the user's theme fonts; an edited one is saved to its file again.
/// </summary>
public static class NewThemeFont
{
    /// <summary>
    /// Opens the dialog on a copy of <paramref name="baseFonts"/>; on OK the new set is saved and
    /// returned, else null.
    /// </summary>
    public static IThemeFonts CreateThemeFonts(IThemeFonts baseFonts)
    {
        var service = new ThemeFontsService(ThemesProvider.Current);
        var fonts = (IThemeFonts)baseFonts.Clone();
        fonts.Name = Path.GetFileNameWithoutExtension(service.GetUniqueFileName());
        if (!Show(fonts, Properties.Resources.CreateNewThemeFonts))
        {
            fonts.Dispose();
            return null;
        }

        string fileName = Path.Combine(ThemesProvider.Current.UserThemeFontsPath, string.Concat(fonts.Name.Split(Path.GetInvalidFileNameChars())) + ".xml");
        service.SaveToFile(FileHelper.GetUniqueFileName(fileName), fonts);
        ThemesProvider.Current.AddCustomFonts(fonts);
        ThemesProvider.Current.SortCustomFonts();
        return fonts;
    }

    /// <summary>
    /// Opens the dialog on <paramref name="fonts"/>; on OK they are changed, saved to their file
    /// when they have one, and true is returned.
    /// </summary>
    public static bool EditThemeFonts(IThemeFonts fonts)
    {
        if (!Show(fonts, Properties.Resources.ModifyThemeFonts))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(fonts.Filename))
        {
            new ThemeFontsService(ThemesProvider.Current).SaveToFile(fonts.Filename, fonts);
        }

        ThemesProvider.Current.NotifyThemeFontsChanged(fonts);
        return true;
    }

    private static bool Show(IThemeFonts fonts, string title)
    {
        string[] fontNames = Fonts.Definitions.ToArray().Select(font => font.Name).Distinct().OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase).ToArray();

        using var form = new Form
        {
            Text = title,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent,
            ShowInTaskbar = false,
            MinimizeBox = false,
            MaximizeBox = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink
        };

        var headingFont = new ComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        headingFont.Items.AddRange(fontNames);
        headingFont.SelectedItem = fonts.MajorFontName;
        var bodyFont = new ComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        bodyFont.Items.AddRange(fontNames);
        bodyFont.SelectedItem = fonts.MinorFontName;
        var name = new TextBox { Width = 220, Text = fonts.Name ?? string.Empty };

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        layout.Controls.Add(new Label { Text = Properties.Resources.ThemeFontsHeading, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        layout.Controls.Add(headingFont, 1, 0);
        layout.Controls.Add(new Label { Text = Properties.Resources.ThemeFontsBody, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
        layout.Controls.Add(bodyFont, 1, 1);
        layout.Controls.Add(new Label { Text = Properties.Resources.ThemeFontsName, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
        layout.Controls.Add(name, 1, 2);

        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        layout.Controls.Add(buttons, 1, 3);

        // A set needs a name and both fonts before it can be saved.
        void UpdateOkButton() => okButton.Enabled = name.Text.Trim().Length > 0 && headingFont.SelectedItem != null && bodyFont.SelectedItem != null;
        name.TextChanged += (sender, e) => UpdateOkButton();
        headingFont.SelectedIndexChanged += (sender, e) => UpdateOkButton();
        bodyFont.SelectedIndexChanged += (sender, e) => UpdateOkButton();
        UpdateOkButton();

        form.Controls.Add(layout);
        form.AcceptButton = okButton;
        form.CancelButton = cancelButton;

        if (form.ShowDialog(Commands.Command.MainForm) != DialogResult.OK)
        {
            return false;
        }

        fonts.Name = name.Text.Trim();
        fonts.MajorFontName = (string)headingFont.SelectedItem;
        fonts.MinorFontName = (string)bodyFont.SelectedItem;
        return true;
    }
}
