/*
 * Event arguments for format enumeration: each event hands a handler one FormatDetails value and a
 * Proceed flag. Proceed is the only writable member, so it is how the handler tells the
 * enumerating code whether to go on.
 */
using System;
using System.ComponentModel;


namespace Dalretro.Audio
{
	/// <summary>
	/// FormatEventArgs
	/// </summary>
	[CLSCompliant(true)]
	[Description("Provides data for the Format event.")]
	public class FormatEventArgs:EventArgs
	{
        private FormatDetails _FormatDetails;
        private bool _Proceed;

        /// <summary>
        /// proceed sets the starting value of the flag that a handler may then overwrite.
        /// </summary>
        public FormatEventArgs(FormatDetails formatDetails, bool proceed)
        {
            _FormatDetails = formatDetails;
            _Proceed = proceed;
        }
        [Description("Gets format details.")]
		public FormatDetails FormatDetails
		{
			get
			{
                return _FormatDetails;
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
                _Proceed = value;
			}
		}
    }
}
