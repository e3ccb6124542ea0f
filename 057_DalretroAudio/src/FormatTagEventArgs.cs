using System;
using System.ComponentModel;

namespace Dalretro.Audio
{
	/// <summary>
	/// Provides data for the FormatTag event.
	/// </summary>
	[Description("Provides data for the FormatTag event.")]
	[CLSCompliant(true)]
	public class FormatTagEventArgs : EventArgs
	{
		private FormatTagDetails _FormatTagDetails;
		private bool _Proceed;
		public FormatTagEventArgs(FormatTagDetails formatTagDetails, bool proceed)
		{
			_FormatTagDetails=formatTagDetails;
			_Proceed=proceed;
		}
		/// <summary>
		/// Gets format tag details.
		/// </summary>
		[Description("Gets format tag details.")]
		public FormatTagDetails FormatTagDetails
		{
			get
			{
				return _FormatTagDetails;
			}
		}
		/// <summary>
		/// Sets true to continue enumeration or false to stop enumeration.
		/// </summary>
		[Description("Sets true to continue enumeration or false to stop enumeration.")]
		public bool Proceed
		{
			get
			{
				return _Proceed;
			}
			set
			{
				_Proceed=value;
			}
		}
	}
}
