/*
 * Holds one shaped span of text in a single style and font, with its character and glyph ranges,
 * width, spacing and underline metrics. Metric properties use the image size when the style
 * carries an image and the font's metrics otherwise. Sub makes a run over part of the characters
 * with the same style, font and script item value, and Dispose releases the script item, font and
 * style references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Zaldaren.Text;
using Zaldaren.Utility;

namespace Zaldaren.Text.Platform
{

// ReSharper disable InconsistentNaming
public partial class Run : IDisposable
{
  /// <summary>
  /// GDI index for horizontal pixels per logical inch, passed to GetDeviceCaps.
  /// </summary>
  const int LogPixelsX = 88;

  CharDataRange chars;
  GlyphDataRange glyphs;
  readonly CountedReference<LayoutSpanStyle> style;
  readonly CountedReference<LayoutFont> renderFont;
  bool markerRun;
  int width;
  int spacingDelta;
  int underlinePosition;
  int underlineSize;
  readonly ScriptItemPointer scriptItem;
  uint scriptTag;
  int justifiedWidth;

  [DllImport("gdi32.dll")]
  static extern int GetDeviceCaps(IntPtr hdc, int index);

  public void ReleaseGlyphs()
  {
    glyphs.Deallocate();
    glyphs.Detach();
  }

  public unsafe Run Sub(Range subRange)
  {
    var scriptItemPtr = ((NativePointerBase)scriptItem).GetPointer();
    var result = new Run(chars.Sub(subRange), style.Get(), *scriptItemPtr, scriptTag, markerRun, (LayoutFont)renderFont);
    return result;
  }

  public CharDataRange Chars => chars;
  public GlyphDataRange Glyphs => glyphs;
  public LayoutSpanStyle Style => style.Get();
  public IImageGlyph Image => style.Get().Image;
  public LayoutFont RenderFont => (LayoutFont)renderFont;

  public uint ScriptTag => scriptTag;
  public int Width => width;
  public int Height => Image != null ? Image.Image.Height : RenderFont.Height;
  /// <summary>
  /// An image stands on the baseline: its full height counts as ascent and its descent is zero.
  /// </summary>
  public int Ascent => Image != null ? Image.Image.Height : RenderFont.Ascent;
  public int Descent => Image != null ? 0 : RenderFont.Descent;
  public int FullAscent => Image != null ? Image.Image.Height : RenderFont.FullAscent;
  public int FullDescent => Image != null ? 0 : RenderFont.FullDescent;
  public int AverageGlyphWidth => Image != null ? Image.Image.Width : RenderFont.AverageWidth;
  public int JustifiedWidth => justifiedWidth;

  public bool MarkerRun => markerRun;

  public int UnderlinePosition
  {
    get => underlinePosition;
    set => underlinePosition = value;
  }

  public int UnderlineSize
  {
    get => underlineSize;
    set => underlineSize = value;
  }

  /// <summary>
  /// Ligatures are shown only when the spacing factor is zero within 1e-5.
  /// </summary>
  public bool ShowLigatures => FloatingPointHelper.Equal(style.Get().SpacingFactor, 0.0, 1e-05);

  public void UpdateJustifiedWidth()
  {
    UpdateWidth();
  }

  /// <summary>
  /// Returns alternating character lengths: first the span before the first missing glyph, then
  /// missing and valid spans in turn. Assuming one character per glyph, with 10 glyphs, glyphs 3-4
  /// and 8-9 missing and NextValidGlyph giving 10 at the end, the steps add 3, then 5-3=2, then
  /// 8-5=3, then 10-8=2, giving [3, 2, 3, 2].
  /// </summary>
  IList<int> GetFallbackRunLengths(ScriptShaping shaping)
  {
    IList<int> fallbackRuns = new List<int>();
    var firstMissingGlyph = shaping.FirstMissingGlyph;
    var fallbackRunLength = GlyphToCharIndex(firstMissingGlyph);
    var allFallbackCharRange = new Range(0, GlyphToCharIndex(firstMissingGlyph));
    // Begin is 0, so the leading length is added only when characters precede the first missing
    // glyph.
    if (allFallbackCharRange.Begin < fallbackRunLength)
      fallbackRuns.Add(fallbackRunLength);
    var trailingAcceptedCharsCount = fallbackRunLength;
    if (firstMissingGlyph != shaping.Count)
    {
      do
      {
        firstMissingGlyph = shaping.NextValidGlyph(firstMissingGlyph + 1);
        var endOfMissingGlyphs = GlyphToCharIndex(firstMissingGlyph);
        fallbackRuns.Add(endOfMissingGlyphs - trailingAcceptedCharsCount);
        var localBegin1 = endOfMissingGlyphs;

        if (firstMissingGlyph == shaping.Count)
        {
          break;
        }

        firstMissingGlyph = shaping.NextMissingGlyph(firstMissingGlyph + 1);
        var lengthOfFallbackGlyphs = GlyphToCharIndex(firstMissingGlyph);
        fallbackRuns.Add(lengthOfFallbackGlyphs - localBegin1);
        trailingAcceptedCharsCount = lengthOfFallbackGlyphs;
      } while (firstMissingGlyph != shaping.Count);
    }
    return fallbackRuns;
  }

  unsafe void GetFontMetrics(HDC__* hdc)
  {
    var img = style.Get().Image;
    // The font is measured at most once, and never for image runs.
    if (img == null && !RenderFont.IsMeasured)
    {
      RenderFont.Measure(hdc);
    }

    var spacing = (double)style.Get().SpacingFactor;
    // Converts the spacing factor from points to device pixels, rounding up: at 96 dpi a factor of
    // 1.5 gives 96/72*1.5 = 2.
    spacingDelta = (int)Math.Ceiling((float)GetDeviceCaps((IntPtr)hdc, LogPixelsX)/72.0 * spacing);
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose(bool disposing)
  {
    // Nested finally blocks release the font and style even if an earlier Dispose throws.
    if (disposing)
    {
      try
      {
      }
      finally
      {
        try
        {
          scriptItem.Dispose();
        }
        finally
        {
          try
          {
            renderFont.Dispose();
          }
          finally
          {
            try
            {
              style.Dispose();
            }
            finally
            {
            }
          }
        }
      }
    }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}
}
