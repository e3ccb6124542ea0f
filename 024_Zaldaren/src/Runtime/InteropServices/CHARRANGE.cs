using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// A rich edit character range; cpMax -1 runs to the end of the text.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CHARRANGE
	{
		public int cpMin;
		public int cpMax;

		public CHARRANGE(int min, int max)
		{
			cpMin = min;
			cpMax = max;
		}

		public CHARRANGE Clone() => new CHARRANGE(cpMin, cpMax);

		/// <summary>Makes this the range of length characters from start.</summary>
		public void CollapseTo(int start, int length)
		{
			cpMin = start;
			cpMax = start + length;
		}

		/// <summary>Moves both ends by delta characters.</summary>
		public void Offset(int delta)
		{
			cpMin += delta;
			cpMax += delta;
		}

		/// <summary>The number of characters; setting it moves cpMax.</summary>
		public int Length
		{
			get => cpMax - cpMin;
			set => cpMax = cpMin + value;
		}
	}
}
