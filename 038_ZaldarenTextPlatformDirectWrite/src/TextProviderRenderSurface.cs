/*
 * Records text for publishing rather than drawing it. Glyph runs become font records and text
 * elements, and underlines, strikethroughs and backgrounds become rectangle records, all added to
 * ITextRecords. PaintText stores the block in currentBlock while block.Block.Draw runs, and
 * DrawGlyphRun reads it, so glyph runs must arrive inside a PaintText call. Transform must run
 * before any drawing, because TransformBounds uses worldTransform directly. Every recorded item is
 * mapped through the layout offset and the world matrix, then dropped by Exclude when it falls
 * mostly outside provideTextBounds. Carets, selections, wavy lines and inline objects throw, and
 * clipping is a no-op.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Drawing;
using System.Drawing.Text;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Drawing.Text;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;
using SharpDX.DirectWrite;
using Color = System.Drawing.Color;
using ComObject = SharpDX.ComObject;
using Font = SharpDX.DirectWrite.Font;
using FontStyle = System.Drawing.FontStyle;
using FontWeight = SharpDX.DirectWrite.FontWeight;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class TextProviderRenderSurface: IRenderSurface
	{
		/// <summary>
		/// Sink for everything this surface records: font records keyed by FontRecordKey, text
		/// elements and rectangle records.
		/// </summary>
		internal readonly ITextRecords textRecords;

		/// <summary>
		/// Filter region in transformed coordinates; when empty, Exclude keeps everything.
		/// </summary>
		internal readonly RectangleF provideTextBounds;

		/// <summary>
		/// Only its top-left is used, as an offset added before the world transform.
		/// </summary>
		private readonly Rectangle layoutBounds;

		private readonly Factory factory;

		private readonly FontLoader fontLoader;

		/// <summary>
		/// Owned clone, disposed when replaced and in Dispose; null until Transform is called.
		/// </summary>
		internal Matrix worldTransform;

		/// <summary>
		/// Non-null only during PaintText.
		/// </summary>
		internal PositionedBlock currentBlock;

		public TextProviderRenderSurface(ITextRecords textRecords, RectangleF provideTextBounds, Rectangle layoutBounds, Factory factory, FontLoader fontLoader)
		{
			this.textRecords = textRecords;
			this.provideTextBounds = provideTextBounds;
			this.layoutBounds = layoutBounds;
			this.factory = factory;
			this.fontLoader = fontLoader;
		}

		public void Dispose()
		{
			worldTransform?.Dispose();
		}

		public void BeginPainting(Rectangle bounds)
		{
		}

		public void Transform(Matrix matrix)
		{
			// Disposes the previous clone and stores a fresh copy, so the caller keeps ownership
			// of its own matrix.
			worldTransform?.Dispose();
			worldTransform = matrix.Clone();
		}

		public void PaintBackground(PositionedBlock block, SizeF offset)
		{
		}

		public void PaintText(PositionedBlock block, float scale, SizeF offset, bool shadow)
		{
			currentBlock = block;
			block.Block.Draw(this, scale, offset.Width, offset.Height, shadow);
			currentBlock = null;
		}

		public void PaintInvertRectangle(RectangleF caretLayout)
		{
			throw new NotImplementedException("We don't show carets at publish time.");
		}

		public void PaintBackground(Color fillColor, RectangleF rectangle)
		{
			PaintRectangle(fillColor, rectangle.ToContainedRectangle());
		}

		public void PaintBoxedRectangle(RectangleF rectangle, Color backColor, Color borderColor, BoxedStyle style, bool mergePrevious, bool mergeNext)
		{
			// Passes silently only when both colors are empty; any real box color throws.
			if (!(backColor.IsEmpty && borderColor.IsEmpty)) throw new NotImplementedException("We don't paint boxed rectangles at publish time");
		}

		public void PaintSelection(Color fillColor, RectangleF rectangle)
		{
			throw new NotImplementedException("We don't paint selection at publish time");
		}

		public void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Color color, string gdiFontName, string underlineId)
		{
			FontRecordKey fontRecordKey;
			RectangleF bounds;
			float ascentPoints;
			using (var font = currentBlock.Block.GetFont(glyphRun.FontFace))
			{
				using var font1 = glyphRun.FontFace.QueryInterface<FontFace1>();
				// Bounds are already transformed; a run that Exclude rejects adds neither a text
				// element nor a font record.
				bounds = FindBounds(currentBlock, baselineOriginX, baselineOriginY, glyphRun, font1.Metrics);
				if (Exclude(bounds))
				{
					return;
				}
				var publishedFontStyle = GetPublishedFontStyle(glyphRun, font);
				// Each distinct key (resolved family name, charset 1, size, published style) gets
				// one FontRecord; later runs with the same key reuse it.
				fontRecordKey = new FontRecordKey(fontLoader.CalculateActualFontFamilyName(glyphRun, font, gdiFontName), 1, glyphRun.FontSize, publishedFontStyle);
				// Design-unit ascent scaled to the font size, e.g. ascent 1900 with 2048 units per
				// em at size 12 gives about 11.13.
				ascentPoints = font1.Metrics.Ascent / (float)font1.Metrics.DesignUnitsPerEm * glyphRun.FontSize;
				if (!textRecords.FontRecords.ContainsKey(fontRecordKey))
				{
					var value = new FontRecord(fontRecordKey.FontName, glyphRun.FontSize, fontRecordKey.CharSet, fontRecordKey.FontStyle, font, font.ToDirectWriteFontData("en-US", FindNormalFaceFontWeight));
					textRecords.FontRecords.Add(fontRecordKey, value);
				}
			}

			// Shifts left by the first glyph's x offset, after the font scope has closed; the
			// vertical position is unchanged.
			bounds.Offset(-glyphRun.FirstGlyphXOffset, 0);
			textRecords.TextElements.Add(new TextElement(bounds, bounds.Location, glyphRun.PublishedIndices, glyphRun.GetCodePointsList(glyphRunDescription), computeGlyphIdAsIndex: true, glyphRun.PublishedAdvances, fontRecordKey, color, Color.Empty, null, glyphRun.PublishedOffsets, glyphRun.GetActualCodePoints(glyphRunDescription), null, ascentPoints, glyphRun.FontSize, glyphRunDescription.TextPosition, underlineId));
		}

		/// <summary>
		/// Gets the family's Normal weight/stretch/style match. Italic is flagged when the run is
		/// italic and that face is missing or upright. Bold is flagged when the run is bold and
		/// that face is missing, lighter than Bold, or GetFontWeightCount reports more than one
		/// weight. A plain run returns Regular without the lookup.
		/// </summary>
		private static FontStyle GetPublishedFontStyle(GlyphRun glyphRun, Font font)
		{
			if (!glyphRun.IsItalic && !glyphRun.IsBold)
			{
				return FontStyle.Regular;
			}
			var fontStyle = FontStyle.Regular;
			using var matchingFonts = font.FontFamily.GetMatchingFonts(FontWeight.Normal, FontStretch.Normal, SharpDX.DirectWrite.FontStyle.Normal);
			using var font2 = matchingFonts.GetFont(0);
			if (glyphRun.IsItalic && (font2 == null || font2.Style == SharpDX.DirectWrite.FontStyle.Normal))
			{
				fontStyle |= FontStyle.Italic;
			}
			if (glyphRun.IsBold && (font2 == null || font2.Weight < FontWeight.Bold || font2.GetFontWeightCount(matchingFonts) > 1))
			{
				fontStyle |= FontStyle.Bold;
			}
			return fontStyle;
		}

		public void DrawUnderline(float baselineOriginX, float baselineOriginY, ref Underline underline, Color color, float scale, string id)
		{
			// The rectangle starts at the baseline plus the underline offset. The id is passed
			// through so the record is kept even when the color is transparent.
			var bounds = new RectangleF(baselineOriginX, baselineOriginY + underline.Offset, underline.Width, underline.Thickness);
			PaintPixelSnappedRectangle(color, bounds, id);
		}

		public void DrawStrikethrough(float baselineOriginX, float baselineOriginY, ref Strikethrough strikethrough, Color color, float scale)
		{
			var bounds = new RectangleF(baselineOriginX, baselineOriginY + strikethrough.Offset, strikethrough.Width, strikethrough.Thickness);
			PaintPixelSnappedRectangle(color, bounds);
		}

		public void PaintWavyLine(Color styleWavyUnderlineColor, SizeF offset, SizeF positionedRunLocationOffset, float scale, float runWidth, float runHeight)
		{
			throw new NotImplementedException();
		}

		public void Clip()
		{
		}

		public void Unclip()
		{
		}

		public SharpDX.Result DrawInlineObject(object clientDrawingContext, float originX, float originY, InlineObject inlineObject, bool isSideways, bool isRightToLeft, ComObject clientDrawingEffect)
		{
			throw new NotImplementedException();
		}

		private bool Exclude(RectangleF bounds)
		{
			if (provideTextBounds.IsEmpty)
			{
				return false;
			}
			// Excluded when the bounds miss the region entirely or less than half their height
			// lies inside it.
			return !provideTextBounds.IntersectsWith(bounds) || !ContainsMost(bounds);
		}

		private bool ContainsMost(RectangleF bounds)
		{
			var rectangle = bounds;
			rectangle.Intersect(provideTextBounds);
			// Only height is compared: bounds 10 high overlapping 4 give 4 < 5, so the item is
			// excluded; width overlap is ignored.
			return rectangle.Height >= bounds.Height / 2f;
		}

		private RectangleF TransformBounds(RectangleF bounds)
		{
			// Adds the layout's top-left, maps only the top-left and bottom-right corners through
			// worldTransform, and rebuilds the rectangle from them.
			bounds.Offset(layoutBounds.TopLeft());
			var points = new PointF[]
			{
				bounds.Location,
				new PointF(bounds.Right, bounds.Bottom)
			};
			worldTransform.TransformPoints(points);
			bounds = RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
			return bounds;
		}

		private RectangleF FindBounds(PositionedBlock block, float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, FontMetrics1 metrics)
		{
			// Metrics are in design units and scale by FontSize / DesignUnitsPerEm. Height is
			// ascent + descent + line gap, e.g. (1900 + 500 + 0) / 2048 × 12 ≈ 14.06. The top sits
			// one ascent above the baseline.
			float fontAscent = metrics.Ascent / (float)metrics.DesignUnitsPerEm * glyphRun.FontSize;
			float fontDescent = metrics.Descent / (float)metrics.DesignUnitsPerEm * glyphRun.FontSize;
			float fontLinfGap = metrics.LineGap / (float)metrics.DesignUnitsPerEm * glyphRun.FontSize;
			float height = fontAscent + fontDescent + fontLinfGap;
			// Width is the sum of all glyph advances in the run.
			var width = glyphRun.Advances.Aggregate(0f, (float a1, float a2) => a1 + a2);
			return TransformBounds(new RectangleF(block.LocationOffset.Width + baselineOriginX, baselineOriginY - fontAscent, width, height));
		}

		private void PaintRectangle(Color fillColor, RectangleF rectangle, string id = null)
		{
			var bounds = TransformBounds(rectangle);
			// Drops rectangles that Exclude rejects, and transparent ones that carry no id; an id
			// keeps even a transparent rectangle.
			if (Exclude(bounds) || (fillColor.IsTransparent() && string.IsNullOrEmpty(id)))
			{
				return;
			}
			textRecords.RectangleRecords.Add(new RectangleRecord(fillColor, bounds, id));
		}

		private void PaintPixelSnappedRectangle(Color fillColor, RectangleF rectangle, string id = null)
		{
			// Rounds X, Y and height but not width, with a height of at least 1: thickness 0.4
			// rounds to 0 and becomes 1, and 1.6 becomes 2.
			PaintRectangle(fillColor, new RectangleF((float)System.Math.Round(rectangle.X), (float)System.Math.Round(rectangle.Y), rectangle.Width, System.Math.Max(1f, (float)System.Math.Round(rectangle.Height))), id);
		}

		/// <summary>
		/// Callback for ToDirectWriteFontData. It converts the DirectWrite font to a LOGFONT
		/// through GDI interop and makes a Regular-style GdiFont from it. It then returns the
		/// weight of the font fontLoader.FindFont resolves for that face.
		/// </summary>
		private FontWeight FindNormalFaceFontWeight(Font font)
		{
			using var gdiInterop = factory.GdiInterop;
			var logFont = new LOGFONT();
			gdiInterop.ToLogFont(font, logFont);
			using var gdiFont = GdiFont.FromLogFont(logFont);
			using var fontAsNormalFace = new GdiFont(gdiFont, System.Drawing.FontStyle.Regular);
			using var referenceFont = this.fontLoader.FindFont(fontAsNormalFace);
			return referenceFont.Weight;
		}
	}
}
