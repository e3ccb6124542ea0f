/*
 * Selection-change reasons as single-bit ulong flags, from 0x1000 up to 0x08000000, meant to be
 * combined with bitwise OR.
 */
using System.Linq;

namespace Zaldaren.Design
{
	public static class ShapeSelectionReason
	{
		public static readonly ulong Grouped = 0x00001000;

		public static readonly ulong Ungrouped = 0x00002000;

		public static readonly ulong Pasted = 0x00004000;

		public static readonly ulong ParentChanged = 0x00008000;

		public static readonly ulong Added = 0x00010000;

		public static readonly ulong InlineEdit = 0x00020000;

		public static readonly ulong Removed = 0x00040000;

		public static readonly ulong Edited = 0x00080000;

		/// A shape was added to a group
		public static readonly ulong ChildAdded = 0x00100000;

		/// A shape was removed from a group
		public static readonly ulong ChildRemoved = 0x00200000;

		public static readonly ulong SelectParent = 0x00400000;

		/// Shape data was restored from undo/redo
		public static readonly ulong Restore = 0x00800000;

		public static readonly ulong DragDrop = 0x01000000;
		public static readonly ulong LostFocus = 0x02000000;

		public static readonly ulong Trigger = 0x04000000;

		public static readonly ulong Variable = 0x08000000;

		/// <summary>
		/// The mask 0x0FFFF000 covers exactly the sixteen bits defined here. Contains(Pasted | 0x1)
		/// is true, but Contains(0x800) and Contains(0x10000000) are false because the low twelve
		/// bits and higher bits are ignored.
		/// </summary>
		public static bool Contains(ulong reason)
		{
			return (reason & 0x0FFFF000UL) != 0;
		}


	}
}
