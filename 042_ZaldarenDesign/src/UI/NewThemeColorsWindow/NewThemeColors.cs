using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.NewThemeColorsWindow;

/// <summary>
/// The window that creates or edits a set of theme colours: the set's name and its twelve colours,
/// each picked with the colour dialog. A new set is saved among the user's theme colours; an edited
/// one is saved to its file again.
/// </summary>
public sealed class NewThemeColors : Form
{
	private readonly IThemeColors colors;
	private readonly TextBox nameBox;
	private readonly Button okButton;

	private NewThemeColors(IThemeColors colors)
	{
		this.colors = colors;

		Text = Properties.Resources.CreateNewThemeColors;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		ShowInTaskbar = false;
		MinimizeBox = false;
		MaximizeBox = false;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
		int row = 0;
		foreach (ColorInstance instance in CreateColorInstances(colors))
		{
			var button = new Button { Width = 60, FlatStyle = FlatStyle.Flat, BackColor = ToColor(instance), AccessibleName = instance.AccessibleName };
			button.Click += (sender, e) => PickColor(instance, button);
			layout.Controls.Add(new Label { Text = instance.Name, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			layout.Controls.Add(button, 1, row++);
		}

		nameBox = new TextBox { Width = 200, Text = colors.Name ?? string.Empty };
		nameBox.TextChanged += (sender, e) => UpdateOkButton();
		layout.Controls.Add(nameBox, 1, row++);

		okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK };
		var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel };
		var buttons = new FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		buttons.Controls.Add(cancelButton);
		buttons.Controls.Add(okButton);
		layout.Controls.Add(buttons, 1, row);

		Controls.Add(layout);
		AcceptButton = okButton;
		CancelButton = cancelButton;
		UpdateOkButton();
	}

	/// <summary>
	/// Opens the window on a copy of the current slide's colours; on OK the new set is saved among
	/// the user's theme colours and returned, else null.
	/// </summary>
	public static IThemeColors CreateNewTheme(IntPtr owner)
	{
		var newColors = (IThemeColors)ProjectProvider.CurrentThemeColors.Clone();
		newColors.Name = string.Empty;
		newColors.Filename = null;

		using (var window = new NewThemeColors(newColors))
		{
			if (window.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
			{
				newColors.Dispose();
				return null;
			}

			newColors.Name = window.nameBox.Text.Trim();
		}

		new NewThemeColorsViewModel(newColors).SaveTheme();
		return newColors;
	}

	/// <summary>
	/// Opens the window on a copy of <paramref name="theme"/>; on OK the changes are applied to it,
	/// saved to its file when it has one, and true is returned.
	/// </summary>
	public static bool EditTheme(IntPtr owner, IThemeColors theme)
	{
		using var copy = (IThemeColors)theme.Clone();
		using var window = new NewThemeColors(copy);
		if (window.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
		{
			return false;
		}

		copy.Name = window.nameBox.Text.Trim();
		theme.Apply(copy);
		new NewThemeColorsViewModel(theme, isEdit: true).SaveTheme();
		theme.NotifyChanged();
		return true;
	}

	private static IEnumerable<ColorInstance> CreateColorInstances(IThemeColors colors)
	{
		yield return new ColorInstance(ThemeColorType.Dark1.GetDescription(), () => colors.Dark1, c => colors.Dark1 = c);
		yield return new ColorInstance(ThemeColorType.Light1.GetDescription(), () => colors.Light1, c => colors.Light1 = c);
		yield return new ColorInstance(ThemeColorType.Dark2.GetDescription(), () => colors.Dark2, c => colors.Dark2 = c);
		yield return new ColorInstance(ThemeColorType.Light2.GetDescription(), () => colors.Light2, c => colors.Light2 = c);
		yield return new ColorInstance(ThemeColorType.Accent1.GetDescription(), () => colors.Accent1, c => colors.Accent1 = c);
		yield return new ColorInstance(ThemeColorType.Accent2.GetDescription(), () => colors.Accent2, c => colors.Accent2 = c);
		yield return new ColorInstance(ThemeColorType.Accent3.GetDescription(), () => colors.Accent3, c => colors.Accent3 = c);
		yield return new ColorInstance(ThemeColorType.Accent4.GetDescription(), () => colors.Accent4, c => colors.Accent4 = c);
		yield return new ColorInstance(ThemeColorType.Accent5.GetDescription(), () => colors.Accent5, c => colors.Accent5 = c);
		yield return new ColorInstance(ThemeColorType.Accent6.GetDescription(), () => colors.Accent6, c => colors.Accent6 = c);
		yield return new ColorInstance(ThemeColorType.Hyperlink.GetDescription(), () => colors.Hyperlink, c => colors.Hyperlink = c);
		yield return new ColorInstance(ThemeColorType.FollowedHyperlink.GetDescription(), () => colors.FollowedHyperlink, c => colors.FollowedHyperlink = c);
	}

	private static Color ToColor(ColorInstance instance) =>
		instance.Color.ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme);

	private void PickColor(ColorInstance instance, Button button)
	{
		using var dialog = new ColorDialog { Color = ToColor(instance), FullOpen = true };
		if (dialog.ShowDialog(this) == DialogResult.OK)
		{
			instance.Color = ThemeColor.FromColor(dialog.Color, 100000);
			button.BackColor = ToColor(instance);
		}
	}

	/// <summary>A set needs a name before it can be saved.</summary>
	private void UpdateOkButton()
	{
		okButton.Enabled = nameBox.Text.Trim().Length > 0;
	}
}
