/*
 * Presents an inner block style with its length values multiplied by scale on read and divided by
 * scale on write. The inner style therefore keeps unscaled values, and a round trip returns what
 * was set. Non-length properties, such as flow direction, alignment, list style, numbering and
 * text style, pass through unchanged. Change events from the inner style are raised again as this
 * style's own.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Applies a scale to all of the float values of the inner style.  This is useful for altering the resolution independent
	/// units to device independent units.
	/// </summary>
	public sealed class ScaledDynamicBlockStyle : DynamicBlockStyleBase
	{
		/// <summary>
		/// Receives the forwarded reads and writes. A null inner throws at the Changed subscription
		/// in the constructor.
		/// </summary>
		private DynamicBlockStyleBase inner;

		private readonly float scale = 1.0F;

		public ScaledDynamicBlockStyle(DynamicBlockStyleBase inner, float scale)
		{
			this.scale = scale;
			this.inner = inner;
			// The lambda captures this wrapper, and nothing here unsubscribes it, so the inner
			// style's event keeps the wrapper reachable.
			inner.Changed += (sender, args) => FireChanged();
		}

		public override ISpanStyle BaseSpanStyle
		{
			get
			{
				return SpanStyles.Scaled(inner.BaseSpanStyle, scale);
			}
			set
			{
				// Passing the reciprocal 1/scale shrinks the value back by the factor that the
				// getter's Scaled call applies.
				inner.BaseSpanStyle = SpanStyles.BaseScaled(value, 1.0F / scale);
			}
		}

		public override FlowDirection? FlowDirection
		{
			get { return inner.FlowDirection; }
			set { inner.FlowDirection = value; }
		}

		public override float? LeadingMargin
		{
			// Lifted nullable arithmetic keeps a null margin null. Otherwise, with scale 1.5, an
			// inner value of 10 reads as 15, and setting 15 stores 10.
			get { return inner.LeadingMargin * scale; }
			set { inner.LeadingMargin = value / scale; }
		}

		public override float? TrailingMargin
		{
			get { return inner.TrailingMargin * scale; }
			set { inner.TrailingMargin = value / scale; }
		}

		public override float? FirstLineMargin
		{
			get { return inner.FirstLineMargin * scale; }
			set { inner.FirstLineMargin = value / scale; }
		}

		public override TextAlign? Justification
		{
			get { return inner.Justification; }
			set { inner.Justification = value; }
		}

		public override float? DefaultTabStop
		{
			get { return inner.DefaultTabStop * scale; }
			set { inner.DefaultTabStop = value / scale; }
		}

		public override IEnumerable<float> CustomTabStops
		{
			get
			{
				// The result is a lazy projection over the inner sequence. A null sequence returns
				// null rather than an empty one.
				return inner.CustomTabStops == null ? null : inner.CustomTabStops.Select(f => f * scale);
			}
			set
			{
				// ToList materializes the divided values, so inner keeps a fixed list rather than
				// a query over the caller's sequence.
				inner.CustomTabStops = value == null ? null : value.Select(f => f / scale).ToList();
			}
		}

		public override IListStyle ListStyle
		{
			get { return inner.ListStyle; }
			set { inner.ListStyle = value; }
		}

		public override int? ItemNumber
		{
			get { return inner.ItemNumber; }
			set { inner.ItemNumber = value; }
		}

		public override int? IndentLevel
		{
			get { return inner.IndentLevel; }
			set { inner.IndentLevel = value; }
		}

		public override LineSpacingRule? LineSpacingRule
		{
			get { return inner.LineSpacingRule; }
			set { inner.LineSpacingRule = value; }
		}

		public override float? LineSpacing
		{
			// Only the Exactly and Multiple rules scale the spacing; other rules pass it through.
			// The rule is read at call time, so set LineSpacingRule before LineSpacing, or the
			// stored value gets the other conversion.
			get { return (LineSpacingRule == Enums.LineSpacingRule.Exactly || LineSpacingRule == Enums.LineSpacingRule.Multiple) ? (inner.LineSpacing * scale) : inner.LineSpacing; }
			set { if(LineSpacingRule == Enums.LineSpacingRule.Exactly || LineSpacingRule == Enums.LineSpacingRule.Multiple) inner.LineSpacing = value / scale; else inner.LineSpacing = value; }
		}

		public override float? IndentSize
		{
			get { return inner.IndentSize * scale; }
			set { inner.IndentSize = value / scale; }
		}

		public override float? SpacingBefore
		{
			get { return inner.SpacingBefore * scale; }
			set { inner.SpacingBefore = value / scale; }
		}

		public override float? SpacingAfter
		{
			get { return inner.SpacingAfter * scale; }
			set { inner.SpacingAfter = value / scale; }
		}

		public override ITextStyleRef TextStyle
		{
			get
			{
				return inner.TextStyle;
			}
			set
			{
				inner.TextStyle = value;
			}
		}

		public override bool IsStyleApplied
		{
			get { return inner.IsStyleApplied; }
			set { inner.IsStyleApplied = value; }
		}

		/// <summary>
		/// Unlike the other members, this value is stored on the wrapper itself and is not
		/// forwarded to inner.
		/// </summary>
		public override ITextStyleFactory TextStyleFactory { get; set; }

		public override IThemeTextStyleFactory ThemeTextStyleFactory
		{
			get { return inner.ThemeTextStyleFactory; }
			set { inner.ThemeTextStyleFactory = value; }
		}

		public override IBlockStyle ExplicitProperties
		{
			get
			{
				// We just-in-time disable any explicit properties here since we're just wrapping the inner style.  Other style
				// builders just apply the explicit properties at each wrapping.  We could be more precise here by maintaining the
				// corresponding ExplicitStyle inside the inner ExplicitProperties, but no current use cases call for this.
				return this;
			}
		}

		protected override void DisposeManagedResources()
		{
			// Disposing the wrapper disposes the inner style it was given, so inner must not be
			// used afterwards.
			inner.Dispose();
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
