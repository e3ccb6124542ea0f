/*
 * Declares a disposable drawing surface for positioned text blocks. It covers block backgrounds
 * and text, plain and bordered rectangles, selections, the caret's inverted rectangle, glyph runs,
 * underlines, strikethroughs and wavy lines. A Transform call sets the world matrix used for later
 * drawing. Clip and Unclip bracket clipped drawing. Implementations may record these calls rather
 * than draw them, as TextProviderRenderSurface does.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using SharpDX.DirectWrite;
using ComObject = SharpDX.ComObject;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface IRenderSurface: IDisposable
{
	/// <summary>
	/// Overload taking a whole positioned block plus offset; the overload below fills an explicit
	/// rectangle with a color.
	/// </summary>
	void PaintBackground(PositionedBlock block, SizeF offset);

	void PaintText(PositionedBlock block, float scale, SizeF offset, bool shadow);

	void Transform(Matrix matrix);

	void PaintInvertRectangle(RectangleF caretLayout);

	void PaintBackground(Color fillColor, RectangleF rectangle);

	void PaintBoxedRectangle(RectangleF rectangle, Color backColor, Color borderColor, BoxedStyle style, bool mergePrevious, bool mergeNext);

	void PaintSelection(Color fillColor, RectangleF rectangle);

	void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Color color, string gdiFontName, string underlineId);

	void DrawUnderline(float baselineOriginX, float baselineOriginY, ref Underline underline, Color color, float scale, string id);

	void DrawStrikethrough(float baselineOriginX, float baselineOriginY, ref Strikethrough strikethrough, Color color, float scale);

	void PaintWavyLine(Color styleWavyUnderlineColor, SizeF offset, SizeF positionedRunLocationOffset, float scale, float runWidth, float runHeight);

	void Clip();

	void Unclip();
}
