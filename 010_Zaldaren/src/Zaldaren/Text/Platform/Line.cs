/*
 * Builds one laid-out line from shaped runs, tracking its character range, natural and justified
 * widths and each run's offset. Append and Pop add and remove runs at the end, and
 * RestorePartialRun splits the run on top of a caller's stack of popped runs. RunForX and
 * RunForCharIndex map a point or character back to a run. Dispose calls DestroyGlyphRange, then
 * disposes the glyph buffer even if that call throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.ExceptionServices;
using Zaldaren.Text;
using Zaldaren.Collections;
using Zaldaren.Text.Platform;
using Zaldaren.Utility;

namespace Zaldaren.Text.Platform
{
// ReSharper disable InconsistentNaming
public partial class Line : IDisposable
{
  CharDataRange chars;
  readonly GlyphDataPointer glyphData;
  readonly List<PositionedRun> runs;
  readonly ReadOnlyListWrapper<PositionedRun> runsExposed;
  /// <summary>
  /// Indexed by visual position and giving an index into runs, so RunForX needs one entry per run.
  /// </summary>
  int[] visualToLogicalRunMap;
  int[] logicalToVisualRunMap;
  int width;
  int justifiedWidth;
  int ascent;
  int descent;
  int heightOffset;
  int blankCursorOffset;
  int blankCursorHeight;

  LayoutSpanStyle newlineStyle;
  bool wrap;

  public unsafe GlyphData* GlyphData => glyphData.get();

  public IReadOnlyList<PositionedRun> Runs => runsExposed;
  public bool IsEmpty => runs.Count == 0;

  public int Width => width;
  public int Height => descent + ascent;
  public int Ascent => ascent;
  public int Descent => descent;

  public int HeightOffset
  {
    get => heightOffset;
    set => heightOffset = value;
  }

  public LayoutSpanStyle NewlineStyle
  {
    get => newlineStyle;
    set => newlineStyle = value;
  }

  public int BlankCursorOffset => blankCursorOffset;
  public int BlankCursorHeight => blankCursorHeight;

  public int TrailingWhitespaceWidth => chars.TrailingWhitespaceWidth;

  /// <summary>
  /// When wrapping, trailing whitespace is excluded: width 120 with 8 of trailing space gives 112.
  /// </summary>
  public int RenderWidth => wrap ? width - chars.TrailingWhitespaceWidth : width;

  public CharDataRange Chars => chars;

  public unsafe void Append(Run run)
  {
    var newRange = new Range(chars.Offset, run.Chars.Offset + run.Chars.Count);
    chars = new CharDataRange(chars.Data, newRange);
    // The run's top sits ascent above the baseline, and its x is the justified width so far, not
    // the natural width.
    var relativeY = -run.Ascent;
    var position = new Size(justifiedWidth, relativeY);
    var positionedRun = new PositionedRun(position, run);
    runs.Add(positionedRun);
    var tmpWidth = width;
    width = run.Width + tmpWidth;

    var tmpJustifiedWidth = justifiedWidth;
    justifiedWidth = run.JustifiedWidth + tmpJustifiedWidth;
  }

  public PositionedRun RunForX(int x)
  {
    // Scans from the rightmost visual run for the first whose left edge is at or before x: with
    // runs at 0 and 40, x=50 picks the second and x=-5 falls through to the leftmost.
    for (var index = runs.Count - 1; index >= 0; index--)
    {
      var run = runs[visualToLogicalRunMap[index]];
      if (run.LocationOffset.Width <= x)
      {
        return run;
      }
    }

    return runs[visualToLogicalRunMap[0]];
  }

  public PositionedRun RunForCharIndex(int index)
  {
    foreach (var run in runs)
    {
      // With run lengths 3 and 4, index 5 becomes 2, then -2, selecting the second run; indexes
      // past the end get the last run.
      index -= run.Run.Chars.Count;
      if (index < 0)
        return run;
    }

    var lastRun = runs.Count - 1;
    return runs[lastRun];
  }

  public IEnumerable<Rectangle> GlyphAreasForChars(int begin, int end)
  {
    return Enumerable.Empty<Rectangle>();
  }

  unsafe Run Pop()
  {
    // Undoes Append: the range ends where the last run's characters begin, and both widths drop by
    // that run's widths.
    chars = new CharDataRange(chars.Data, new Range(chars.Offset, runs[runs.Count - 1].Run.Chars.Offset));
    width -= runs[runs.Count - 1].Run.Width;
    justifiedWidth -= runs[runs.Count - 1].Run.JustifiedWidth;
    var result = runs[runs.Count - 1].Run;
    runs.RemoveAt(runs.Count - 1);
    return result;
  }

  unsafe void RestorePartialRun(HDC__* hdc, Stack<Run> poppedRuns, int partialRunLength, int lineIndent, TabScanner tabScanner)
  {
    // The first partialRunLength characters are shaped at the line's current extent plus indent,
    // then appended.
    var firstHalf = poppedRuns.Peek().Sub(new Range(0, partialRunLength));
    firstHalf.Shape(hdc, glyphData.get(), width + lineIndent, tabScanner);
    Append(firstHalf);
    // The remainder replaces the original on top of the stack.
    var secondHalf = poppedRuns.Peek().Sub(new Range(partialRunLength, poppedRuns.Peek().Chars.Count));
    poppedRuns.Pop();
    poppedRuns.Push(secondHalf);
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      try
      {
        DestroyGlyphRange();
      }
      finally
      {
        glyphData.Dispose();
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
