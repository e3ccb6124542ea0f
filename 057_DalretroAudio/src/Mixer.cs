using System;
using System.Runtime.CompilerServices;

using System.ComponentModel;
using System.Drawing;

using Dalretro.Audio;

namespace Dalretro.Audio
{
	/// <summary>
	/// Represents volume control and multiple sound source (sources) mixer. 
	/// </summary>
	[ToolboxBitmap(typeof(Mixer),"Bitmap.Mixer.bmp")]
	[CLSCompliant(true)]
	public class Mixer : Component
	{
		// Summary:
		//     Represents multiple sound source (sources) mixer - playback is default.
		public static readonly int Playback = 4;
		//     Represents multiple sound source (sources) mixer - recording.
		public static readonly int Recording = 7;

		internal static int GetMixerNo(PlayerEx playerEx)
		{
			return GetMixerNo(playerEx.PlayerID,false);
		}
		internal static int GetMixerNo(RecorderEx recorderEx)
		{
			return GetMixerNo(recorderEx.RecorderID,true);
		}
		/// <summary>
		/// Returns the mixer number that the specified device (player or recorder) associates with.
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="isRecord"></param>
		/// <returns></returns>
		internal static int GetMixerNo(int deviceId,bool isRecord)
		{
			int deviceHandle=0;
			int mixerHandle=0;
			try
			{
				//Create Format
				WaveFormat wf = new WaveFormat();
				wf.wFormatTag=(short)WaveFormatType.PCM;
				wf.nChannels=1;
				wf.nSamplesPerSec=8000;
				wf.wBitsPerSample=8;
				FormatDetails [] fds=AudioCompressionManager.GetFormatList(wf);

				if(fds.Length==0)
				{
					return -1;
				}
				IntPtr formatHandle=fds[0].FormatHandle;

				//1, open
				const int CALLBACK_NULL=0x00000000;
				const int WAVE_MAPPED=0x00000004;
				const int WAVE_MAPPER = -1;

				int waveOpenFlags = (deviceId == WAVE_MAPPER) ? CALLBACK_NULL : CALLBACK_NULL | WAVE_MAPPED;
				if(isRecord)
				{
					RecorderEx.CheckInError(WinApi.waveInOpen(ref deviceHandle,(uint) deviceId,formatHandle,IntPtr.Zero,IntPtr.Zero,waveOpenFlags));
				}
				else 
				{
					PlayerEx.CheckOutError(WinApi.waveOutOpen(ref deviceHandle,(uint) deviceId,formatHandle,IntPtr.Zero,IntPtr.Zero,waveOpenFlags));
				}
				//2,Open Mixer
				const uint MIXER_OBJECTF_HWAVEOUT=0x90000000;
				const uint MIXER_OBJECTF_HWAVEIN=0xA0000000;
				if(isRecord)
				{
					CheckMixerError(WinApi.mixerOpen(ref mixerHandle,deviceHandle,IntPtr.Zero,IntPtr.Zero,MIXER_OBJECTF_HWAVEIN));
				}
				else 
				{
					CheckMixerError(WinApi.mixerOpen(ref mixerHandle,deviceHandle,IntPtr.Zero,IntPtr.Zero,MIXER_OBJECTF_HWAVEOUT));
				}
				//3,mixer no 
				CheckMixerError(WinApi.mixerGetID(mixerHandle,ref deviceId,WinApi.MIXER_OBJECTF.MIXER_OBJECTF_MIXER));
				
				return deviceId;
			}
			finally
			{
				//close mixer
				if(mixerHandle!=0)
				{
					WinApi.mixerClose(mixerHandle);
				}
				//close device
				if( deviceHandle!=0)
				{
					if(isRecord)WinApi.waveInClose(deviceHandle);
				}
				if( deviceHandle!=0 &&!isRecord)
				{
					WinApi.waveOutClose(deviceHandle);
				}
			}
		}
		/// <summary>
		/// Creates a new instance of the Mixer class.
		/// </summary>
		public Mixer()
		{
			MixerNo=0;
		}

		#region Mixer Static Members

		public static string GetMixerName(int index)
		{
			return GetMixerCaps(index).szPname;
		}
		/// <summary>
		/// Returns a structure that contains information about the specified mixer device. 
		/// </summary>
		/// <param name="index">Specifies the mixer device identifier. </param>
		/// <returns>Returns a structure that contains information about the specified mixer device. </returns>
		private static WinApi.MIXERCAPS GetMixerCaps(int index)
		{
			WinApi.MIXERCAPS caps=new WinApi.MIXERCAPS();
			WinApi.mixerGetDevCaps((uint) index, ref caps,Helper.SizeOfMIXERCAPS);
			return caps;
		}
		/// <summary>
		/// Gets the number of mixer devices present in the system.
		/// </summary>
		public static int MixerCount
		{
			get
			{
				return WinApi.mixerGetNumDevs();  
			}
		}
		#endregion Static Members

		#region Properties
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		public int MixerID
		{
			get
			{
				return fMixerHandle;
			}
		}
		int _MixerNo;
		[DefaultValue(0)]
		public int MixerNo
		{
			get
			{
				return _MixerNo; 
			}
			set
			{
				const uint CALLBACK_WINDOW=0x00010000;
				const uint MIXER_OBJECTF_HMIXER=0x80000000;
				_MixerNo=value;
				caps= new WinApi.MIXERCAPS();
				WinApi.mixerGetDevCaps((uint) _MixerNo, ref caps,Helper.SizeOfMIXERCAPS);
				_mixerName=caps.szPname;
				
				if(fMixerHandle!=0)
				{
					WinApi.mixerClose(fMixerHandle);
					fMixerHandle=0;
				}
				if(_callbackWindow==null)
				{
					_callbackWindow=new MixerWindow();
					_callbackWindow.ControlChange+=new ControlChangeEventHandler(_callbackWindow_ControlChange);
				}
				WinApi.mixerOpen(ref fMixerHandle,(int) _MixerNo,_callbackWindow.Handle, IntPtr.Zero, CALLBACK_WINDOW | MIXER_OBJECTF_HMIXER);
			}
		}
		int fMixerHandle;
		MixerWindow _callbackWindow;
		WinApi.MIXERCAPS caps;
		string _mixerName;

		public string MixerName
		{
			get
			{
				return _mixerName;
			}
		}
		
		#endregion Properties

		#region Implementations

		/// <summary>
		/// If err is not equal to MMSYSERR_NOERROR, throws exception.
		/// </summary>
		internal static void CheckMixerError(int err)
		{
			if (err == WinApi.MMSYSERR_NOERROR)
			{
				return;
			}
			throw new MixerException(err);
		}

		/// <summary>
		/// Returns a destination line for specified type.
		/// </summary>
		/// <param name="lineType">Specifies the component type of the destination line: 
		///  Mixer.Playback or Mixer.Recording. </param>
		/// <returns>Returns a destination line. </returns>
		public DestinationLine GetDestination(int lineType)
		{

			WinApi.MIXERLINE line=new WinApi.MIXERLINE();
			line.cbStruct=Helper.SizeOfMIXERLINE;
			line.dwComponentType = (WinApi.MIXERLINE_COMPONENTTYPE) lineType;
			
			CheckMixerError(WinApi.mixerGetLineInfo((uint) _MixerNo, ref line,WinApi.MIXER_GETLINEINFOF_COMPONENTTYPE));
			return new DestinationLine(line,fMixerHandle, line.dwDestination,line.cConnections);
		}

		#endregion Implementations

		public delegate void ControlChangeEventHandler(object sender, ControlChangeEventArgs e);

		public event ControlChangeEventHandler ControlChange;

		/// <summary>
		/// Creates the ControlChange event.
		/// </summary>
		
		protected virtual void OnControlChange(int mixerID,int controlID)
		{
			if (ControlChange != null)
			{
				ControlChange(this,new ControlChangeEventArgs(mixerID,controlID));
			}
		}
		private void _callbackWindow_ControlChange(object sender, ControlChangeEventArgs e)
		{
			OnControlChange(e.MixerID,e.ControlID);
		}

		protected override void Dispose(bool disposing)
		{
			if(fMixerHandle!=0)
			{
				WinApi.mixerClose(fMixerHandle);
				fMixerHandle=0;
			}
			if(disposing && _callbackWindow!=null)
			{
				_callbackWindow.Dispose();
				_callbackWindow=null;
			}
			base.Dispose(disposing);
		}
	}
}
