/*
 * Wraps one destination line of a mixer. On the first read of Sources it asks the mixer for each
 * connected source line, one query per connection, and caches the array.
 */
namespace Dalretro.Audio
{
	/// <summary>
	/// Represents destination mixer line object.
	/// </summary>
	public class DestinationLine:MixerLine
	{
        private int _ndx;
        private int _connections;

        internal DestinationLine(WinApi.MIXERLINE mxl, int mixerID, int ndx,int connections) : base(mxl, mixerID)
		{
			_ndx=ndx;
			_connections=connections;
		}
		private MixerLine[] sls;
		/// <summary>
		/// Gets the mixer line connected. 
		/// </summary>
		public MixerLine[] Sources
		{
			get
			{
				// The array is built only once, and later reads return the same array. Zero
				// connections gives a cached empty array.
				if (sls == null)
				{
					sls = new MixerLine[_connections];
					WinApi.MIXERLINE mxls = new WinApi.MIXERLINE();
					mxls.cbStruct = Helper.SizeOfMIXERLINE;

					for (int i=0; i < _connections; ++i)
					{
						mxls.dwDestination = _ndx;
						mxls.dwSource = i;
						// A nonzero result code throws a MixerException before the line is
						// wrapped.
						Mixer.CheckMixerError(WinApi.mixerGetLineInfo((uint) MixerID, ref mxls, WinApi.MIXER_GETLINEINFOF_SOURCE));
                        sls[i] = new MixerLine(mxls,MixerID);
					}
				}
				return sls;
			}
		}
	}
}
