using System;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
	#region NumberingFormat Value Type
	/// <summary>
	/// Value types that stores current numbering format at the selection.
	/// </summary>
	public struct NumberingFormat
	{
		/// <summary>
		/// Stores the numbering.
		/// </summary>
		public Numbering	Numbering;
		/// <summary>
		/// Stores the numbering style.
		/// </summary>
		public NumberingStyle NumberingStyle;
		/// <summary>
		/// Check if equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			// if the format
			if(obj is NumberingFormat)
			{
				// get the number format
				NumberingFormat num = (NumberingFormat)obj;
				// if the numbering and style match return true
				return num.Numbering == this.Numbering && num.NumberingStyle == this.NumberingStyle;
			}
			// other wise false
			return base.Equals (obj);
		}
		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode()
		{
			// create string 
			string numstr = this.Numbering.ToString() + ":" + this.NumberingStyle.ToString();
			// return the hash
			return numstr.GetHashCode();
		}
		/// <summary>
		/// Gets an empty NumberingFormat.
		/// </summary>
		public static NumberingFormat Empty
		{
			get{return new NumberingFormat(Numbering.None, NumberingStyle.None);}
		}

		/// <summary>
		/// Initialize a new instance of the NumberingFormat structure with the specified values.
		/// </summary>
		public NumberingFormat(Numbering numbering, NumberingStyle numberingStyle)
		{
			this.Numbering = numbering;
			this.NumberingStyle = numberingStyle;
		}

		/// <summary>
		/// Initialize a new instance of the NumberingFormat class based on the PARAFORMAT2 struct.
		/// </summary>
		/// <param name="pf"></param>
		public NumberingFormat(PARAFORMAT2 pf)
		{
			// validate Numbering
			this.Numbering = (Numbering)((int)(((pf.dwMask) & ParaFormatMask.PFM_NUMBERING) > 0 ? pf.wNumbering : -1));
			// validate NumberingStyle
			this.NumberingStyle = (NumberingStyle)((int)(((pf.dwMask) & ParaFormatMask.PFM_NUMBERINGSTYLE) > 0 ? pf.wNumberingStyle : -1));
		}

	}

	#endregion
}
