using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The Win32 RECT: left, top, right and bottom edges; right and bottom lie outside the
	/// rectangle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public static readonly RECT Empty = new RECT();

		public RECT(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int X => Left;

		public int Y => Top;

		public int Width { get => Right - Left; set => Right = Left + value; }

		public int Height { get => Bottom - Top; set => Bottom = Top + value; }

		public Size Size => new Size(Width, Height);

		public static RECT FromLTWH(int left, int top, int width, int height) => new RECT(left, top, left + width, top + height);

		public static RECT FromRectangle(Rectangle rectangle) => new RECT(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);

		public Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);

		public static implicit operator Rectangle(RECT rect) => rect.ToRectangle();

		public static implicit operator RECT(Rectangle rectangle) => FromRectangle(rectangle);

		public void Offset(int x, int y)
		{
			Left += x;
			Right += x;
			Top += y;
			Bottom += y;
		}

		public void Inflate(int width, int height)
		{
			Left -= width;
			Right += width;
			Top -= height;
			Bottom += height;
		}

		public override string ToString() => $"{{Left={Left},Top={Top},Right={Right},Bottom={Bottom}}}";
	}
}
