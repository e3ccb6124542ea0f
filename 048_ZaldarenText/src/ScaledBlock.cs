/*
 * Wraps a block so that its spans and its style are scaled by one factor, recomputed on every
 * read. The block style is scaled together with the theme style. Sub-blocks are wrapped again with
 * the same scale and theme style, so slicing keeps the scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
  /// <summary>
  /// Provides the ability to scale a block.
  /// </summary>
  internal class ScaledBlock: BlockWrapper
  {
    private readonly float scale;
    private readonly IBlockStyle themeStyle;

    public ScaledBlock(IBlock inner, float scale, IBlockStyle themeStyle)
      : base(inner)
    {
      this.scale = scale;
      this.themeStyle = themeStyle;
    }

    public override IEnumerable<ISpan> Spans
    {
      get
      {
        return base.Spans
          .Select(span => new
          {
            span,
            newStyle = span.Style == null ? null : SpanStyles.Scaled(span.Style, scale)
          })
          .Select(a =>
          {
            // A span is wrapped again only if scaling changed its style. A null style stays null,
            // and that span passes through unchanged.
            if(!Equals(a.newStyle, a.span.Style))
            {
              ISpan span = new StyledSpanWrapper(a.span, a.newStyle);
              return span;
            }
            return a.span;
          });
      }
    }

    public override IBlockStyle Style
    {
      get { return BlockStyles.Scaled(base.Style, scale, themeStyle, ScaleStyle.Both); }
    }

    public  override IBlock Sub(Range range)
    {
      // A range covering the whole block returns this wrapper instead of allocating a new one.
      if(range.Begin == 0 && range.Length == Length)
        return this;
      var theBlock = base.Sub(range);
      return new ScaledBlock(theBlock, scale, themeStyle);
    }
  }
}
