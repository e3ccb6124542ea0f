/*
 * Carries a count and current position for a progress report and derives a whole-number percentage
 * from them.
 */
using System;

namespace ElbeLia
{
	public sealed class ProgressEventArgs : EventArgs
	{
		public int Current { get; }

		public int Count { get; }

		public int PercentComplete
		{
			// Count must be nonzero; 2 of 3 gives 66.67, rounded to 67.
			get { return Convert.ToInt32( ( (decimal)Current / (decimal)Count ) * 100 ); }
		}

		public ProgressEventArgs( int count, int current )
		{
			Count = count;
			Current = current;
		}
	}
}
