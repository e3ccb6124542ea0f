/*
 * Measures and paints one trigger block as a run of GDI text, drawn inside a rounded box when the
 * block has a border or background color. Measure must run before Paint or Resize, since it fills
 * TextSize and the desired size they use. It runs only once per view, because a non-empty Size
 * makes it return at once. Text measurements are shared by all views through a static cache keyed
 * by text and font. Resize can shrink a view below its measured width, and ResetSize restores that
 * width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using System;
using FontStyle = ElbeLia.Triggers.Internal.ViewModel.FontStyle;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class BlockView
{
	private Size desiredSize;
	/// <summary>
	/// Static, so the same text in the same font is measured only once for all views.
	/// </summary>
	private static readonly Dictionary<Tuple<string, Font>, Size> TextRenderCache = new();

	public IBlock Block { get; }
	public string Text { get; }
	public Size Size { get; private set; }
	private Size TextSize { get; set; }

	public BlockView(IBlock block)
	{
		Block = block;
		Text = block.DisplayText;
		Size = Size.Empty;
	}
	
	public void Measure(Graphics graphics)
	{
		if (this.Size != Size.Empty)
			return;

		var styledBlock = Block as IStyledBlock;
		// Italic wins over bold, and unstyled blocks use the normal font; a NavigateToSlideBlock
		// below always switches to the jump font whatever its style.
		var font = styledBlock != null && styledBlock.FontStyle == FontStyle.Italic ? TriggersListStyles.ItalicFont :
			styledBlock != null && styledBlock.FontStyle == FontStyle.Bold ? TriggersListStyles.BoldFont :
			TriggersListStyles.NormalFont;

		if (Block is NavigateToSlideBlock)
			font = TriggersListStyles.JumpFont;
			
		var key = Tuple.Create(this.Text, font);

		if (TextRenderCache.ContainsKey(key))
		{
			TextSize = TextRenderCache[key];
		} else
		{
			TextSize = TextRenderer.MeasureText(graphics, Text, font, Size.Empty, TextFormatFlags.NoPadding);
			TextRenderCache[key] = TextSize;
		}

		try
		{
			// Boxed and target-slide blocks get 4 extra pixels of width, leaving 2 on each side of
			// the text for the box; for example, text 50 wide gives a Size 54 wide.
			if (BlockIsBoxed(Block))
				this.Size = new Size(TextSize.Width + 4, TextSize.Height);
			else if (Block is TargetSlideBlock)
				this.Size = new Size(TextSize.Width + 4, TextSize.Height);
			else
				this.Size = TextSize;
		}
		finally
		{
			// desiredSize keeps the full measured width so Resize can clamp to it and ResetSize
			// can return to it.
			desiredSize = Size;
		}
	}

	public void Paint(Graphics graphics, int x, int y, bool isHovered,
		bool selected, bool disabled, bool dragging, bool drawMouseOverState)
	{
		var font = TriggersListStyles.FontForBlock(Block, isHovered && drawMouseOverState, !disabled);

		var text = Block.DisplayText;

		var color = disabled ? DrawingHelper.AlphaBlend(Color.FromArgb(100, Block.Color), Color.White) :
			selected ? Block.ColorSelected : Block.Color;

		if (dragging)
			color = DrawingHelper.AlphaBlend(Color.FromArgb(150, color), Color.White);

		var blockXOffset = 0;

		// The text is shifted right by 2 so it sits inside the box, which is drawn 2 pixels
		// outside the text rectangle on every side.
		if (BlockIsBoxed(Block))
		{
			blockXOffset = 2;
			PaintBlockBackgroundAndBorder(graphics, this.Block, new Rectangle(new Point(x + blockXOffset, y), TextSize), selected);
		}

		var format = TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsTranslateTransform |
			TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis;
	
		format &= ~TextFormatFlags.PreserveGraphicsClipping;
		TextRenderer.DrawText(graphics, text,
			font,
			new Rectangle(new Point(x + blockXOffset, y), TextSize),
			color,
			format);
	}

	private static void PaintBlockBackgroundAndBorder(Graphics graphics, IBlock block, Rectangle blockBounds, bool selected)
	{
		var boxedRectangle = new Rectangle(blockBounds.X - 2, blockBounds.Y - 2, blockBounds.Width + 4, blockBounds.Height + 4);

		// make sure to return the graphics to its original state when done
		var container = graphics.BeginContainer();

		try
		{
			// make backgrounds smooth
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using var path = DrawingHelper.GetRoundedPath(boxedRectangle, 4);
			if (block.BackColor != Color.Empty)
			{
				using var brush = new SolidBrush(selected ? block.BackSelectedColor : block.BackColor);
				graphics.FillPath(brush, path);
			}

			if (block.BorderColor != Color.Empty)
			{
				using var pen = new Pen(selected ? block.BorderSelectedColor : block.BorderColor);
				pen.DashStyle = block.BorderIsDashed ? DashStyle.Dash : DashStyle.Solid;
				graphics.DrawPath(pen, path);
			}
		}
		finally
		{
			graphics.EndContainer(container);
		}
	}

	private static bool BlockIsBoxed(IBlock block) => block.BorderColor != Color.Empty || block.BackColor != Color.Empty;

	public void ResetSize()
	{
		if (this.desiredSize.Width != this.Size.Width)
		{
			Resize(desiredSize.Width);
		}
	}
		
	public void Resize(int width)
	{
		if (BlockIsBoxed(this.Block))
		{
			// Boxed example: with a desired width of 54, Resize(40) gives Size 40 and TextSize 36,
			// while Resize(80) is clamped to 54; EndEllipsis in Paint then cuts text that no
			// longer fits.
			this.Size = new Size(Math.Min(width, this.desiredSize.Width), this.TextSize.Height);
			this.TextSize = new Size(this.Size.Width - 4, this.TextSize.Height);
		}
		else
		{
			this.TextSize = new Size(Math.Min(width, this.desiredSize.Width), this.TextSize.Height);
			this.Size = this.TextSize;
		}
	}
}
