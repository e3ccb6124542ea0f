/*
 * Holds a shape's four padding sides in a model whose All flag marks them as equal. With All set,
 * Top stores the shared value and Left, Right and Bottom read Top. Setting one side clears the
 * flag, and setting All sets it and writes all four fields. Equality, hashing and text use these
 * effective values, while Scale multiplies the stored fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes
{
	[Serializable]
	[TypeConverter(typeof (ShapePaddingConverter))]
	public sealed class ShapePadding :
		ModelItem<ShapePaddingModel>,
		IShapePadding
	{
		public ShapePadding(ShapePaddingModel model)
			: base(model)
		{
		}

		public int All
		{
			get
			{
				if ((bool) Model.All)
				{
					return Top;
				}
				else
				{
					// -1 signals that the sides are set individually.
					return -1;
				}
			}
			set
			{
				// Skips the write only when All is already set and Top matches, e.g. All set with
				// Top 4 and value 4.
				if (!(bool) Model.All || Top != value)
				{
					Model.All = true;
					Model.Top = (Int32Value) value;
					Model.Left = (Int32Value) value;
					Model.Right = (Int32Value) value;
					Model.Bottom = (Int32Value) value;
				}
			}
		}

		public int Bottom
		{
			get { return (Int32Value) ((bool) Model.All ? Model.Top : Model.Bottom); }
			set
			{
				// Clearing All makes each side read its own stored field again; after the All
				// setter, all four still hold the same value.
				if ((bool) Model.All || Bottom != value)
				{
					Model.All = false;
					Model.Bottom = (Int32Value) value;
				}
			}
		}

		public int Left
		{
			get { return (Int32Value) ((bool) Model.All ? Model.Top : Model.Left); }
			set
			{
				if ((bool) Model.All || Left != value)
				{
					Model.All = false;
					Model.Left = (Int32Value) value;
				}
			}
		}

		public int Right
		{
			get { return (Int32Value) ((bool) Model.All ? Model.Top : Model.Right); }
			set
			{
				if ((bool) Model.All || Right != value)
				{
					Model.All = false;
					Model.Right = (Int32Value) value;
				}
			}
		}

		public int Top
		{
			get { return Model.Top; }
			set
			{
				if ((bool) Model.All || Top != value)
				{
					Model.All = false;
					Model.Top = (Int32Value) value;
				}
			}
		}

		public int Horizontal
		{
			get { return Left + Right; }
		}

		public int Vertical
		{
			get { return Top + Bottom; }
		}

		public bool IsEmpty
		{
			get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
		}

		public Size Size
		{
			get { return new Size(Horizontal, Vertical); }
		}

		public override bool Equals(object other)
		{
			var padding = other as ShapePadding;
			// Delegates to the operator, so paddings with equal effective sides are equal whatever
			// their All flag.
			return (object) padding != null && padding == this;
		}

		public static bool operator ==(ShapePadding p1, ShapePadding p2)
		{
			if ((object) p1 == null || (object) p2 == null)
				return (object) p1 == (object) p2;
			return p1.Left == p2.Left && p1.Top == p2.Top && p1.Right == p2.Right && p1.Bottom == p2.Bottom;
		}

		public static bool operator !=(ShapePadding p1, ShapePadding p2)
		{
			return !(p1 == p2);
		}

		public override int GetHashCode()
		{
			// Rotating each side by a different byte offset keeps, for example, Left 1 and Top 0
			// from hashing like Left 0 and Top 1.
			return Left ^ CommonUtils.RotateLeft(Top, 8) ^ CommonUtils.RotateLeft(Right, 16) ^
			       CommonUtils.RotateLeft(Bottom, 24);
		}

		public override string ToString()
		{
			return "{Left=" + Left.ToString(CultureInfo.CurrentCulture) +
			       ",Top=" + Top.ToString(CultureInfo.CurrentCulture) +
			       ",Right=" + Right.ToString(CultureInfo.CurrentCulture) +
			       ",Bottom=" + Bottom.ToString(CultureInfo.CurrentCulture) + "}";
		}

		/// <summary>
		/// Works on stored fields and leaves All alone, truncating toward zero: Left 5 with dx 1.5
		/// becomes 7; with All set, every side reads Top, which is scaled by dy.
		/// </summary>
		internal void Scale(float dx, float dy)
		{
			Model.Top = (Int32Value) (int) ((int) Model.Top*dy);
			Model.Left = (Int32Value) (int) ((int) Model.Left*dx);
			Model.Right = (Int32Value) (int) ((int) Model.Right*dx);
			Model.Bottom = (Int32Value) (int) ((int) Model.Bottom*dy);
		}
	}
}
