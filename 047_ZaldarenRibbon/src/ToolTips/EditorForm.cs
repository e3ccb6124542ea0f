using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.ToolTips
{
	/// <summary>
	/// The designer's dialog for editing a <see cref="SuperToolTip"/>: its title, description and
	/// help flag, with a preview drawn by the ribbon's renderer.
	/// </summary>
	internal class EditorForm : Form
	{
		private readonly RibbonRenderer renderer;
		private readonly TextBox titleBox = new TextBox();
		private readonly TextBox descriptionBox = new TextBox();
		private readonly CheckBox helpBox = new CheckBox();
		private readonly Panel preview = new Panel();
		private Image image;

		public EditorForm(RibbonRenderer renderer)
		{
			this.renderer = renderer;
			Text = "SuperToolTip";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 300);

			titleBox.SetBounds(10, 10, 400, 20);
			descriptionBox.SetBounds(10, 40, 400, 80);
			descriptionBox.Multiline = true;
			helpBox.SetBounds(10, 126, 400, 20);
			helpBox.Text = "Show help";
			preview.SetBounds(10, 150, 400, 105);
			preview.Paint += OnPreviewPaint;
			titleBox.TextChanged += (s, e) => preview.Invalidate();
			descriptionBox.TextChanged += (s, e) => preview.Invalidate();
			helpBox.CheckedChanged += (s, e) => preview.Invalidate();

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(250, 265, 75, 25);
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			cancel.SetBounds(335, 265, 75, 25);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { titleBox, descriptionBox, helpBox, preview, ok, cancel });
		}

		/// <summary>Fills the fields from a tooltip; null leaves them empty.</summary>
		public void Assign(SuperToolTip tooltip)
		{
			if (tooltip == null)
				return;
			titleBox.Text = tooltip.FeatureName;
			descriptionBox.Text = tooltip.Description;
			helpBox.Checked = tooltip.ShowHelp;
			image = tooltip.Image;
		}

		/// <summary>The tooltip the fields describe; null when the title is empty.</summary>
		public SuperToolTip ToolTip
		{
			get
			{
				if (titleBox.Text.Length == 0)
					return null;
				return new SuperToolTip(titleBox.Text, descriptionBox.Text, image, helpBox.Checked);
			}
		}

		private void OnPreviewPaint(object sender, PaintEventArgs e)
		{
			SuperToolTip tooltip = ToolTip;
			if (tooltip == null)
				return;
			Size size = tooltip.Measure(e.Graphics, Font, RightToLeft == RightToLeft.Yes);
			Rectangle bounds = new Rectangle(Point.Empty, size);
			tooltip.DrawBackground(e.Graphics, renderer, bounds);
			tooltip.DrawForeground(e.Graphics, renderer, bounds, Font, RightToLeft == RightToLeft.Yes);
		}
	}
}
