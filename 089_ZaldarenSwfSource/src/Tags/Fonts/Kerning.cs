/*
 * Describes a kerning adjustment between an ordered pair of characters; equality and the == and !=
 * operators compare only First and Second, so two entries that differ only in Adjust count as
 * equal.
 */
using System.Text;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	public sealed class Kerning  
	{
		public Kerning(){}
		
		public Kerning(char first, char second, short adjust)
		{
			this.First = first; 
			this.Second = second; 
			this.Adjust = adjust;
		}

		public char First {get; set;}
		public char Second {get; set;}
		public short Adjust { get; set; }
		
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			if(obj.GetType() != this.GetType())
				return false;

			Kerning k2 = (Kerning)obj;

			if(this != k2)
				return false;

			return true;
		}
		
		public override int GetHashCode()
		{
			return (int)(this.First << 16 + this.Second);
		}
		
		public static bool operator == ( Kerning k1, Kerning k2)
		{
			bool retval = false;

			// Casting to object keeps these null checks from calling this operator again.
			if((object)k1 == null && (object)k2 == null)
				return true;

			if( (object)k1 != null &&
				(object)k2 != null &&
				(k1.First == k2.First) && 
				(k1.Second == k2.Second))
			{
				retval = true;
			}
			return retval;
		}

		public static bool operator != ( Kerning k1, Kerning k2)
		{
			return !(k1 == k2);
		}
		
		public override string ToString()
		{
			// Produces (First,Second,Adjust); for 'A', 'V' and -80 this gives (A,V,-80).
			StringBuilder data = new StringBuilder("(");
			data.Append(this.First);
			data.Append(",");
			data.Append(this.Second);
			data.Append(",");
			data.Append(this.Adjust);
			data.Append(")");
			return data.ToString();
		}
	}
}
