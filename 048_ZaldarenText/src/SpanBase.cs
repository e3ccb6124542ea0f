using System;
using System.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
	/// <summary>
	/// Provides the basic features associated with a span.
	/// </summary>
	[Serializable]
	public abstract class SpanBase : ISpan, IEquatable<ISpan>
	{
		public abstract ISpanStyle Style { get; }
		public abstract string Text { get; }
		
		public virtual char CharAt(int index)
		{
			return Text[index];
		}

		public virtual int Length
		{
			get
			{
				return Text.Length;
			}
		}

		public virtual void AppendTextTo(StringBuilder stringBuilder)
		{
			stringBuilder.Append(Text);
		}

		IContentPart IContentPart.Sub(Range range)
		{
			return Sub(range);
		}

		public virtual ISpan Sub(Range range)
		{
			// The sub-span keeps a reference to this span instead of copying its text.
			return new SubSpan(this, range);
		}

		public virtual bool Equals(ISpan other)
		{
			// Spans are equal when text and style match, regardless of their concrete type.
			return other != null && Text == other.Text && Equals(Style, other.Style);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ISpan);
		}

		public override int GetHashCode()
		{
			// Style must be non-null here, although Equals allows a null style.
			return Text.GetHashCode() * 397 ^ Style.GetHashCode();
		}
	}

	/// <summary>
	/// Extensions to <see cref="ISpan"/>.
	/// </summary>
	static class SpanExtensions
	{
		/// <summary>
		/// Determine if this span has its style boxed by providing the variable name instead of the styling contents.
		/// </summary>
		internal static bool IsBoxed(this ISpan span)
		{
			// The null-conditional covers only the span; a span with a null style still throws.
			return span?.Style.VariableName != null;
		}
	}
}
