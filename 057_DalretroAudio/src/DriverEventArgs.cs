using System;
using System.ComponentModel;

namespace Dalretro.Audio
{
	/// <summary>
	/// Provides data for the Driver event.
	/// </summary>
	[CLSCompliant(true)]
	[Description("Provides data for the Driver event.")]
	public class DriverEventArgs : EventArgs
	{
		private DriverDetails _DriverDetails;
		private bool _Proceed;
		public DriverEventArgs(DriverDetails driverDetails, bool proceed)
		{
			_DriverDetails=driverDetails;
			_Proceed=proceed;
		}
		/// <summary>
		/// Gets driver details.
		/// </summary>
		[Description("Gets driver details.")]
		public DriverDetails DriverDetails
		{
			get
			{
				return _DriverDetails;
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
