/*
 * Swaps in a chosen mouse cursor while a ThreadDelayedCallback runs and puts the earlier one back
 * when it finishes; all constructors end in the three-argument one.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Threading;

namespace Zaldaren.Windows.Forms
{
	public sealed class DelayedCursor : ThreadDelayedCallback
	{
		private Cursor oldcursor = Cursors.Default;
		private Cursor cursor = Cursors.Default;
		/// <summary>
		/// Half a second, used by the constructors that take no delay.
		/// </summary>
		public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0, 0, 0, 0, 500);

		public override void Start()
		{
			base.Start();
			// The cursor in use is saved first so that Finish can restore it.
			this.oldcursor = Cursor.Current;
			Cursor.Current = this.cursor;
		}

		public override void Finish()
		{
			// Restoring before the base finish mirrors the order used in Start.
			Cursor.Current = this.oldcursor;
			base.Finish();
		}

		public Cursor Cursor
		{
			get
			{
				return this.cursor;
			}

			set
			{
				this.cursor = value;
			}
		}

		public DelayedCursor(Cursor cursor, TimeSpan delay, bool enabled) : base(delay, enabled)
		{
			this.cursor = cursor;
		}

		public DelayedCursor(Cursor cursor, TimeSpan delay) : this(cursor, delay, true)
		{
		}

		public DelayedCursor(Cursor cursor) : this(cursor, DEFAULT_DELAY)
		{
		}

		public DelayedCursor(Cursor cursor, bool enabled) : this(cursor, DEFAULT_DELAY, enabled)
		{
		}
	}
}
