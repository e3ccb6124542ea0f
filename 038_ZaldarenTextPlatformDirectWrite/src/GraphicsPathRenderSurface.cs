/*
 * Render surface that turns text into outline geometry in a GDI+ GraphicsPath instead of painting
 * pixels. PaintText passes this surface to the block's Draw. The glyph run, underline and
 * strikethrough methods add strings and rectangles to the path. Backgrounds, selection, boxes,
 * wavy lines, clipping and transforms do nothing, and colors, scale and ids are ignored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class GraphicsPathRenderSurface : IRenderSurface, IDisposable
	{
		private readonly GraphicsPath graphicsPath;

		public GraphicsPathRenderSurface(GraphicsPath graphicsPath)
		{
			this.graphicsPath = graphicsPath;
		}

		/// <summary>
		/// The path is not disposed here; the caller that passed it in keeps it.
		/// </summary>
		public void Dispose()
		{
		}

		public void PaintBackground(PositionedBlock block, SizeF offset)
		{
		}

		public void PaintText(PositionedBlock block, float scale, SizeF offset, bool shadow)
		{
			block.Block.Draw(this, scale, offset.Width, offset.Height, shadow);
		}

		public void Transform(Matrix matrix)
		{
		}

		public void PaintInvertRectangle(RectangleF caretLayout)
		{
		}

		public void PaintBackground(Color fillColor, RectangleF rectangle)
		{
		}

		public void PaintBoxedRectangle(RectangleF rectangle, Color backColor, Color borderColor, Zaldaren.Model.Text.BoxedStyle style, bool mergePrevious, bool mergeNext)
		{
		}

		public void PaintSelection(Color fillColor, RectangleF rectangle)
		{
		}

		public void DrawGlyphRun(float baselineOriginX, float baselineOriginY, Zaldaren.Text.Platform.DirectWrite.GlyphRun glyphRun, SharpDX.DirectWrite.GlyphRunDescription glyphRunDescription, Color color, string gdiFontName, string underlineId)
		{
			// GraphicsPath.AddString places text by the top-left of its layout box, so the origin
			// is moved from the baseline by the offsets GetOffsets computes.
			PointF offsets = GetOffsets(glyphRun);
			float originX = baselineOriginX + offsets.X;
			float originY = baselineOriginY + offsets.Y;
			char[] actualCodePoints = glyphRun.GetActualCodePoints(glyphRunDescription);
			using FontFamily family = new FontFamily(gdiFontName);
			PointF origin = new PointF(originX, originY);
			for (int i = 0; i < actualCodePoints.Length; i++)
			{
				// Each code point is added as its own one-character string and the origin moves
				// between them, so glyph spacing follows the run's advances rather than GDI+
				// layout. All-caps is applied per character with the invariant culture.
				string text = actualCodePoints[i].ToString();
				if (glyphRun.IsAllCaps)
				{
					text = text.ToUpperInvariant();
				}
				graphicsPath.AddString(text, family, (int)GetFontStyle(glyphRun), glyphRun.FontSize, origin, StringFormat.GenericDefault);
				// PublishedAdvances are in player units; they are divided by 20 before moving the
				// origin.
				origin.X += glyphRun.PublishedAdvances[i] / 20f;
			}
		}

		public void DrawUnderline(float baselineOriginX, float baselineOriginY, ref SharpDX.DirectWrite.Underline underline, Color color, float scale, string id)
		{
			// The rectangle starts at the baseline plus DirectWrite's underline offset, with its
			// width and thickness.
			RectangleF rect = new RectangleF(baselineOriginX, baselineOriginY + underline.Offset, underline.Width, underline.Thickness);
			graphicsPath.AddRectangle(rect);
		}

		public void DrawStrikethrough(float baselineOriginX, float baselineOriginY, ref SharpDX.DirectWrite.Strikethrough strikethrough, Color color, float scale)
		{
			RectangleF rect = new RectangleF(baselineOriginX, baselineOriginY + strikethrough.Offset, strikethrough.Width, strikethrough.Thickness);
			graphicsPath.AddRectangle(rect);
		}

		public void PaintWavyLine(Color styleWavyUnderlineColor, SizeF offset, SizeF positionedRunLocationOffset, float scale, float runWidth, float runHeight)
		{
		}

		public void Clip()
		{
		}

		public void Unclip()
		{
		}

		private PointF GetOffsets(Zaldaren.Text.Platform.DirectWrite.GlyphRun glyphRun)
		{
			// x is a leftward shift proportional to font size: size 11.84 gives -2. For y, ascent
			// 1800 over 2048 design units at size 16 gives -14.0625. The queried FontFace1 is
			// released by the using.
			float x = glyphRun.FontSize / -5.92f;
			using SharpDX.DirectWrite.FontFace1 fontFace = ((SharpDX.ComObject)glyphRun.FontFace).QueryInterface<SharpDX.DirectWrite.FontFace1>();
			SharpDX.DirectWrite.FontMetrics1 metrics = fontFace.Metrics;
			float y = (0f - (float)metrics.Ascent / (float)metrics.DesignUnitsPerEm) * glyphRun.FontSize;
			return new PointF(x, y);
		}

		private FontStyle GetFontStyle(Zaldaren.Text.Platform.DirectWrite.GlyphRun glyphRun)
		{
			// Bold and italic flags are OR-ed into FontStyle bits, which DrawGlyphRun casts to int
			// for AddString.
			FontStyle fontStyle = FontStyle.Regular;
			if (glyphRun.IsBold)
			{
				fontStyle |= FontStyle.Bold;
			}
			if (glyphRun.IsItalic)
			{
				fontStyle |= FontStyle.Italic;
			}
			return fontStyle;
		}
	}
}
