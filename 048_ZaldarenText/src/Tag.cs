/*
 * Holds the start and end text of one markup tag, an Index, a Default flag, and whether it is to
 * be written as a start or an end; Value returns the text for that state.
 */
using System;

namespace Zaldaren.Text
{
	public class Tag
	{
		internal int Index { get; set; }

		internal virtual string Start
		{
			get
			{
				return this.start;
			}
		}

		internal virtual string End
		{
			get
			{
				return this.end;
			}
		}

		internal bool HasEndTag
		{
			get
			{
				// A tag whose end text is empty has no closing counterpart, and TagStack never
				// pushes it for closing.
				return this.end.Length > 0;
			}
		}

		internal string Value
		{
			get
			{
				if (this.tagtype == TagType.Start)
				{
					return this.Start;
				}
				return this.End;
			}
		}

		public bool Default { get; set; }

		internal TagType Type
		{
			get
			{
				return this.tagtype;
			}
			set
			{
				this.tagtype = value;
			}
		}

		internal virtual Tag Clone()
		{
			// The copy is created as the same runtime type and gets start, end, Index and Default.
			// Type is not copied, so the copy keeps its own initial value.
			Tag tag = (Tag)Activator.CreateInstance(base.GetType());
			tag.start = this.start;
			tag.end = this.end;
			tag.Index = this.Index;
			tag.Default = this.Default;
			return tag;
		}

		private Tag()
		{
		}

		internal Tag(string start, string end)
		{
			this.start = start;
			this.end = end;
		}

		private string start = string.Empty;

		private string end = string.Empty;

		private TagType tagtype = TagType.Start;
	}
}
