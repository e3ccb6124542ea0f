/*
 * Draws a Metro check box with its check and text pinned to the right edge. AutoSize is fixed off
 * and the text alignment fixed to middle-right, because their setters are ignored, and layout is
 * skipped.
 */
using System.Drawing;
using System.Windows.Forms;
using VisualStyles = System.Windows.Forms.VisualStyles;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Triggers.Properties;


namespace ElbeLia.Triggers.Internal.View;

sealed class GroupingCheckBox : MetroCheckBox
{
	public override bool AutoSize
	{
		get => false;
		set { }
	}

	public override ContentAlignment TextAlign
	{
		get => ContentAlignment.MiddleRight;
		set { }
	}

	public GroupingCheckBox()
	{
		this.Tooltip = Resources.GroupingCheckboxFormattedTooltip;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		var graphics = e.Graphics;
		using (var e1 = new PaintEventArgs(graphics, this.ClientRectangle))
			InvokePaintBackground(this, e1);
		var measuredSize = MeasureText();
		var textWidth = measuredSize.Width;

		// When the text is wider than its rectangle, only a 22-pixel check box is drawn at the
		// right and the text is left out; otherwise the check box rectangle starts TextOffset plus
		// the text width from the right edge.
		if (textWidth > this.TextRectangle.Width)
		{
			MetroRenderer.DrawCheckBox(graphics, this.CheckBoxState, new Rectangle(this.ClientRectangle.Right - 22, 0, 22, this.ClientRectangle.Height), ContentAlignment.MiddleLeft);
		}
		else
		{
			var offset = TextOffset + measuredSize.Width;

			MetroRenderer.DrawCheckBox(graphics, this.CheckBoxState, new Rectangle(this.ClientRectangle.Width - offset, 0, offset, this.ClientRectangle.Height), ContentAlignment.MiddleLeft);

			DoDrawTextGdi32(graphics, this.Text);
		}
	}

	protected override void OnLayout(LayoutEventArgs levent)
	{
		// do nothing
	}
}
