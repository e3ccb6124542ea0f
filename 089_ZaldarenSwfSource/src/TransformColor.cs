/*
 * A value type holding four int channels for color transforms; the channels are plain ints and are
 * not range checked.
 */
namespace Zaldaren.SwfSource
{
	// used in transforms
	public struct TransformColor
	{

		/// <summary>
		/// All four channels are zero, including alpha, so IsEmpty is true for this value.
		/// </summary>
		public static TransformColor Empty = TransformColor.FromArgb(0,0,0,0);

		public int A;
		public int R;
		public int G;
		public int B;
	
		public bool IsEmpty
		{
			get{ return (A == 0 && R == 0 && G == 0 && B == 0); }
		}

		/// <summary>
		/// Alpha is set to 255, so FromArgb(0, 0, 0) gives a value whose IsEmpty is false.
		/// </summary>
		public static TransformColor FromArgb(int r, int g, int b)
		{ 
			return TransformColor.FromArgb(255, r, g, b);
		}

		public static TransformColor FromArgb(int a, int r, int g, int b)
		{
			TransformColor c = new TransformColor();
			c.A = a;
			c.R = r;
			c.G = g;
			c.B = b;

			return c;
		}
	}
}
