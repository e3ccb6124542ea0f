/*
 * Walks the tab stops of a block style in pixels. First comes an optional hanging-margin stop
 * derived from the first-line and leading margins, then the custom stops at or beyond it, then
 * default stops repeated without end. A caller sets Position and reads the width to the next stop,
 * or to the hanging-margin stop. The enumerator is kept between calls, so moving forward is
 * incremental and moving back restarts from the first stop.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Zaldaren.Text
{
	public class TabScanner
	{
		public TabScanner(IBlockStyle style)
		{
			float firstLineMargin;
			float leadingMargin;
			// Margins missing from the style fall back to BlockStyles.DefaultBase.
			if (style.FirstLineMargin == null)
			{
				firstLineMargin = BlockStyles.DefaultBase.FirstLineMargin.Value;
			}
			else
			{
				firstLineMargin = style.FirstLineMargin.GetValueOrDefault();
			}
			if (style.LeadingMargin == null)
			{
				leadingMargin = BlockStyles.DefaultBase.LeadingMargin.Value;
			}
			else
			{
				leadingMargin = style.LeadingMargin.GetValueOrDefault();
			}
			// With a negative first-line margin, the stop is the distance between the margins:
			// leading 0.5 and first-line -0.25 give 0.75 before IndentToPixels. Otherwise it is
			// the larger margin. Results are truncated to int.
			if (firstLineMargin < 0f)
			{
				this.hangingMarginTabStop = new int?((int)BlockStyleExtensions.IndentToPixels(Math.Abs(leadingMargin - firstLineMargin)));
			}
			else
			{
				if (leadingMargin - firstLineMargin > 0f)
				{
					this.hangingMarginTabStop = new int?((int)BlockStyleExtensions.IndentToPixels(Math.Abs(leadingMargin)));
				}
				else
				{
					if (leadingMargin - firstLineMargin <= 0f)
					{
						this.hangingMarginTabStop = new int?((int)BlockStyleExtensions.IndentToPixels(Math.Abs(firstLineMargin)));
					}
				}
			}
			// GetTabStops reads hangingMarginTabStop only when enumerated, so the field is set
			// first; Advance then moves onto the first stop.
			this.tabs = this.GetTabStops(style);
			this.enumerator = this.tabs.GetEnumerator();
			this.Advance();
		}

		public int Position
		{
			get
			{
				return this.position;
			}
			set
			{
				if (value < this.position)
				{
					this.enumerator = this.tabs.GetEnumerator();
					this.Advance();
				}
				// Skips every stop at or before the new position, leaving Current strictly after
				// it. A null enumerator means no stops remain.
				for (this.position = value; this.enumerator != null && this.enumerator.Current <= this.position; this.Advance())
				{
				}
			}
		}

		public int CurrentTabWidth
		{
			get
			{
				if (this.enumerator == null)
				{
					return 0;
				}
				return this.enumerator.Current - this.position;
			}
		}

		public int HangingMarginTabWidth
		{
			get
			{
				// A missing hanging stop counts as 0, and a position at or past the stop gives 0.
				return Math.Max(this.hangingMarginTabStop.GetValueOrDefault() - this.position, 0);
			}
		}

		private void Advance()
		{
			if (!this.enumerator.MoveNext())
			{
				this.enumerator = null;
			}
		}

		private IEnumerable<int> GetTabStops(IBlockStyle style)
		{
			if (this.hangingMarginTabStop != null)
			{
				yield return this.hangingMarginTabStop.Value;
			}
			foreach (int tabStop in TabScanner.GetDefinedTabStops(style))
			{
				// Custom stops left of the hanging stop are dropped so none precedes it.
				if (this.hangingMarginTabStop == null || this.hangingMarginTabStop.Value <= tabStop)
				{
					yield return tabStop;
				}
			}
			yield break;
		}

		private static IEnumerable<int> GetDefinedTabStops(IBlockStyle style)
		{
			float current = 0f;
			foreach (float tabStop in style.CustomTabStops)
			{
				yield return (int)tabStop;
				current = tabStop;
			}
			if (style.DefaultTabStop != null)
			{
				float? defaultTabStop = style.DefaultTabStop;
				if (defaultTabStop.Value != 0f)
				{
					// Default stops continue from the last custom stop without end. Custom stops
					// 100 and 250 with default 96 give 100, 250, 346, 442 and so on, so stops must
					// be pulled lazily. A zero default is skipped because it would never advance.
					for (;;)
					{
						current += style.DefaultTabStop.Value;
						yield return (int)current;
					}
				}
			}
			yield break;
		}

		private readonly IEnumerable<int> tabs;

		private readonly int? hangingMarginTabStop;

		private IEnumerator<int> enumerator;

		private int position;
	}
}
