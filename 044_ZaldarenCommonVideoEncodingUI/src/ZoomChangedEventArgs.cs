using System;

namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Summary description for ZoomChangedEventArgs.
	/// </summary>
	public class ZoomChangedEventArgs : EventArgs
	{
        int val;

        /// <summary>
        /// Get the new value.
        /// </summary>
        public int Value
        {
            get { return val; }
        }

        /// <summary>
        /// The value after clamping, as stored by TimeLineZoomControl.Value.
        /// </summary>
        public ZoomChangedEventArgs(int val)
        {
            this.val = val;
        }
	}
}
