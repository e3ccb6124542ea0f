/*
 * Orders markup tags as text is written. queue holds tags waiting to be written, both starts and
 * ends; stack holds opened tags whose ends are still owed, innermost on top. AddTag closes any
 * open tag of the same runtime type, together with the tags opened inside it, and queues fresh
 * starts to reopen those. WriteTags sorts the queue, appends each tag's text and moves opened tags
 * onto the stack, and CloseTags ends everything open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
	internal sealed class TagStack : IComparer
	{
		private Tag FindActiveTag(Tag tag)
		{
			return this.FindActiveTag(tag.GetType());
		}

		internal Tag FindActiveTag(Type tagType)
		{
			// Stack enumeration runs from the top, so this finds the most recently opened tag of
			// that type.
			return this.stack.FirstOrDefault((Tag tag) => tag.GetType().Equals(tagType));
		}

		internal Tag FindActiveTagAssignableFrom(Type baseTagType)
		{
			return this.stack.FirstOrDefault((Tag tag) => baseTagType.IsInstanceOfType(tag));
		}

		private Tag FindPendingTag(Tag tag)
		{
			return this.FindPendingTag(tag.GetType());
		}

		internal Tag FindPendingTag(Type tagType)
		{
			return this.queue.FirstOrDefault((Tag tag) => tag.GetType().Equals(tagType) && tag.Type == TagType.Start);
		}

		public void AddTag(Tag tag)
		{
			Tag tag2 = null;
			// A tag with end text reuses a still-pending start of the same type instead of queuing
			// a second one.
			if (tag.HasEndTag)
			{
				tag2 = this.FindPendingTag(tag);
				if (tag2 != null)
				{
					tag = tag2;
				}
			}
			// Suppose Italic was opened inside Bold and a Bold tag is added. The queue gets
			// Italic's end, Bold's end, the new Bold start, and then a Default copy of Italic's
			// start, so Italic reopens inside the new Bold.
			Queue queue = this.CloseActiveTag(tag);
			if (tag2 == null)
			{
				this.queue.Enqueue(tag);
			}
			if (queue != null)
			{
				foreach (Tag tag4 in queue)
				{
					// The closed tags are now End instances, so the ones being reopened are cloned
					// as starts. The closed type itself is not reopened.
					if (!tag4.GetType().Equals(tag.GetType()))
					{
						Tag tag5 = tag4.Clone();
						tag5.Type = TagType.Start;
						tag5.Default = true;
						this.queue.Enqueue(tag5);
					}
				}
			}
			if (tag is ParagraphTag)
			{
				this.extra = string.Empty;
			}
		}

		private void RemovePendingTag(Tag tag)
		{
			this.RemovePendingTag(tag.GetType());
		}

		private void RemovePendingTag(Type tagType)
		{
			Tag tag = this.FindPendingTag(tagType);
			if (tag != null)
			{
				// Enumerating a Stack built from the queue yields its items in reverse, so the
				// remaining pending tags come back reversed; WriteTags sorts the queue again
				// before writing.
				Stack stack = new Stack(this.queue);
				this.queue.Clear();
				foreach (object obj in stack)
				{
					Tag tag2 = (Tag)obj;
					if (tag2 != tag)
					{
						this.queue.Enqueue(tag2);
					}
				}
			}
		}

		private Queue CloseActiveTag(Tag tag)
		{
			return this.CloseActiveTag(tag.GetType());
		}

		private Queue CloseActiveTag(Type tagType)
		{
			Tag tag = this.FindActiveTag(tagType);
			if (tag != null)
			{
				Queue queue = new Queue();
				Tag tag2;
				// Pops the match and every tag above it, marks each one End and queues them
				// innermost first. Returns null when no tag of that type is open.
				do
				{
					tag2 = this.stack.Pop();
					queue.Enqueue(tag2);
				}
				while (tag2 != tag);
				foreach (object obj in queue)
				{
					Tag tag3 = (Tag)obj;
					tag3.Type = TagType.End;
					this.queue.Enqueue(tag3);
				}
				return queue;
			}
			return null;
		}

		public void CloseTag(Type tagType)
		{
			this.RemovePendingTag(tagType);
			this.CloseActiveTag(tagType);
		}

		internal void CloseTagAssignableFrom(Type baseTagType)
		{
			this.RemovePendingTagsAssignableFrom(baseTagType);
			Tag tag = this.FindActiveTagAssignableFrom(baseTagType);
			if (tag != null)
			{
				// Only the topmost open tag of a matching type is closed, along with the tags
				// above it.
				this.CloseTag(tag.GetType());
			}
		}

		private void RemovePendingTagsAssignableFrom(Type baseTagType)
		{
			// Passes once through the queue, keeping order, and drops pending starts that are
			// instances of the base type.
			int count = this.queue.Count;
			for (int i = 0; i < count; i++)
			{
				Tag tag = this.queue.Dequeue();
				if (!baseTagType.IsInstanceOfType(tag) || tag.Type != TagType.Start)
				{
					this.queue.Enqueue(tag);
				}
			}
		}

		internal IEnumerable<Tag> RemovePendingFormatTags()
		{
			List<Tag> list = new List<Tag>();
			if (this.queue.Count > 0)
			{
				List<Tag> list2 = new List<Tag>(this.queue.ToArray());
				List<Tag> collection = new List<Tag>();
				foreach (Tag tag in list2)
				{
					// Only pending starts that have end text and are italic, bold, underline or
					// font tags are pulled out; the rest keep their order. AddPendingFormatTags
					// appends such tags back at the end of the queue.
					if (tag.Type == TagType.Start && tag.HasEndTag && (tag is ItalicTag || tag is BoldTag || tag is UnderlineTag || tag is FontTag))
					{
						list.Add(tag);
					}
					else
					{
						collection.Add(tag);
					}
				}
				this.queue = new Queue<Tag>(collection);
			}
			return list;
		}

		internal void AddPendingFormatTags(IEnumerable<Tag> tags)
		{
			foreach (Tag tag in tags)
			{
				this.queue.Enqueue(tag);
			}
		}

		internal void WriteTags(ref string html)
		{
			if (this.queue.Count > 0)
			{
				Tag[] array = this.queue.ToArray();
				// Compare puts every end before every start, ends by descending Index and starts
				// by ascending Index. End 2, End 5, Start 3, Start 1 become End 5, End 2, Start 1,
				// Start 3.
				Array.Sort(array, this);
				this.queue.Clear();
				foreach (Tag item in array)
				{
					this.queue.Enqueue(item);
				}
			}
			while (this.queue.Count > 0)
			{
				Tag tag = this.queue.Dequeue();
				FontTag fontTag = tag as FontTag;
				// A font start with no text is dropped without being written or opened.
				if (fontTag == null || fontTag.HasText || tag.Type != TagType.Start)
				{
					html += tag.Value;
					if (tag.Type == TagType.Start && tag.HasEndTag)
					{
						// The written start becomes the End instance that later closing writes, so
						// it is flipped and pushed.
						tag.Type = TagType.End;
						tag.Default = false;
						this.stack.Push(tag);
					}
				}
			}
			html += this.Extra;
			this.extra = string.Empty;
		}

		internal void CloseTags(ref string html)
		{
			// Pending starts are discarded and only pending ends are kept before closing.
			int count = this.queue.Count;
			for (int i = 0; i < count; i++)
			{
				Tag tag = this.queue.Dequeue();
				if (tag.Type == TagType.End)
				{
					this.queue.Enqueue(tag);
				}
			}
			while (this.stack.Count > 0)
			{
				// The top tag is the topmost of its own type, so each call pops exactly that tag.
				this.CloseActiveTag(this.stack.Peek());
			}
			// Flushes the queued ends in Compare order.
			this.WriteTags(ref html);
		}

		private string Extra
		{
			get
			{
				return this.extra;
			}
			set
			{
				this.extra = value;
			}
		}

		internal void Clear()
		{
			this.stack.Clear();
			this.queue.Clear();
			this.extra = string.Empty;
		}

		public int Compare(object x, object y)
		{
			Tag tag = (Tag)x;
			Tag tag2 = (Tag)y;
			if (tag.Type == TagType.End)
			{
				if (tag2.Type == TagType.End)
				{
					if (tag.Index < tag2.Index)
					{
						return 1;
					}
					if (tag.Index <= tag2.Index)
					{
						return 0;
					}
					return -1;
				}
				return -1;
			}
			else
			{
				if (tag2.Type == TagType.End)
				{
					return 1;
				}
				if (tag.Index >= tag2.Index)
				{
					if (tag.Index <= tag2.Index)
					{
						return 0;
					}
					return 1;
				}
			}
			return -1;
		}

		private readonly Stack<Tag> stack = new Stack<Tag>();

		private Queue<Tag> queue = new Queue<Tag>();

		private string extra = string.Empty;
	}
}
