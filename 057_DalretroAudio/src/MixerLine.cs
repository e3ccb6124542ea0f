/*
 * Wraps one mixer line's MIXERLINE structure, together with the id of the mixer it came from, and
 * exposes its channel count, line id and names. Controls is built lazily: the first read asks the
 * mixer for all of the line's controls in one native buffer. Each control structure is then read
 * out by offset and wrapped in a control class chosen by its type.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
namespace Dalretro.Audio {
#pragma warning disable 1591 // disable "XML comments" warnings
    public class MixerLine {
        private WinApi.MIXERLINE _mxl;
        private int _mixerID;
        internal MixerLine(WinApi.MIXERLINE mxl, int mixerID) {
            this._mxl=mxl;
            _mixerID=mixerID;
        }


		/// <summary>
		/// Gets the number of audio channels associated with the audio line.
		/// </summary>
        public int Channels {
			get {return (int)_mxl.cChannels;}
		}	

		/// <summary>
		/// Return the identifier of the line.
		/// </summary>
        public int MixerLineID {
			get {return (int)_mxl.dwLineID;}
		}

		/// <summary>
		/// Gets the descriptive name for the source line.
		/// </summary>
        public string Name {
            get { return _mxl.szName; }
		}

		public override string ToString() {
			return _mxl.szName;
		}

		/// <summary>
		/// Gets the short name for the component.
		/// </summary>
        public string ShortName {
			get {return _mxl.szShortName;}
		}

		public int MixerID {
			get {return _mixerID;}
		}

        /// <summary>
        /// Volume and mute types get their own wrappers, one raw type value gets a list control,
        /// and every other type falls back to MixerBoolControl.
        /// </summary>
        private MixerControl CreateMixerControl(WinApi.MIXERCONTROL mc) {
			if (mc.dwControlType==Helper.MIXERCONTROL_CONTROLTYPE_VOLUME)
				return new MixerIntControl(this, mc);
			if (mc.dwControlType==Helper.MIXERCONTROL_CONTROLTYPE_MUTE)
				return new MixerMuteControl(this, mc);
			if (mc.dwControlType==0x70010001)
				return new MixerListControl(this, mc);
			return new MixerBoolControl(this, mc);
		}

		/// <summary>
		/// Null until Controls is first read; after that the same array is returned on every read.
		/// </summary>
		MixerControl[] mcs=null;
		public unsafe MixerControl[] Controls {
			get  {
				if (mcs==null) {
					// With zero controls, the empty array is cached and no native call is made.
					MixerControl[] filled=new MixerControl[(int)this._mxl.cControls];
					if (_mxl.cControls>0) {
						IntPtr Ptr = IntPtr.Zero;
						WinApi.MIXERLINECONTROLS mlc=new WinApi.MIXERLINECONTROLS();
						mlc.cbStruct=Helper.SizeOfMIXERLINECONTROLS;
						int sizeOf=Helper.SizeOfMIXERCONTROL;
						mlc.cbmxctrl=sizeOf;
						mlc.dwLineID=this._mxl.dwLineID;
						mlc.cControls=_mxl.cControls;
						// Controls lie back to back, sizeOf bytes each, so with size S control 2
						// starts at offset 2*S.
						Ptr=Marshal.AllocHGlobal(sizeOf*_mxl.cControls);
						try {
						mlc.pamxctrl=Ptr;
						// If this throws, the finally block still frees the buffer and mcs stays
						// null, so the next read retries.
						Mixer.CheckMixerError(WinApi.mixerGetLineControls(_mixerID, ref mlc, 0));
						for (int loop=0; loop<this._mxl.cControls; loop++) {
							WinApi.MIXERCONTROL mc=(WinApi.MIXERCONTROL) Marshal.PtrToStructure(
								new IntPtr((byte*)Ptr+sizeOf*loop), Helper.typeOfMIXERCONTROL);
							MixerControl mixerControl=CreateMixerControl(mc);
							filled[loop]=mixerControl;
						}
						} finally {
							Marshal.FreeHGlobal(Ptr);
						}
					}
					mcs=filled;
				}
				return mcs;
			}
		}
	}
#pragma warning restore 1591 // restore warning
}
