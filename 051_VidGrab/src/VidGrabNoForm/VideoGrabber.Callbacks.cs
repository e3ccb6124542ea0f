/*
 * Wraps one native video-grabber instance behind managed events and disposal. The delegate types
 * fix the unmanaged calling shapes, with explicit marshaling for each argument. The private
 * handlers turn native callback arguments into event-argument objects and raise the matching
 * public event, with this wrapper as sender. The constructor creates the native instance and pins
 * a handle to it, and both the native calls and DoubleBuffered depend on that. Dispose and the
 * finalizer share one guarded teardown path, driven by m_VideoGrabberAllocated, so the native
 * object is destroyed and the handle freed at most once per allocation.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using VidGrabNoForm;

namespace VidGrabNoForm
{
	public partial class VideoGrabber : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Every delegate here begins with the same two 32-bit integers, Object and Sender.
		/// FrameRate and Duration are by reference, so whatever the managed side writes into them
		/// is visible to the native caller once the call returns.
		/// </summary>
		private unsafe delegate void TOnAVIDurationUpdatedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.U4)] UInt32 Frames, [MarshalAs(UnmanagedType.R8)] ref Double FrameRate, [MarshalAs(UnmanagedType.I8)] ref long Duration);
		private unsafe delegate void TOnAudioDeviceSelectedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		private unsafe delegate void TOnAudioPeakCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.R8)] Double Left_Percent, [MarshalAs(UnmanagedType.R8)] Double Left_DB, [MarshalAs(UnmanagedType.R8)] Double Right_Percent, [MarshalAs(UnmanagedType.R8)] Double Right_DB);
		/// <summary>
		/// Username and Password are by-reference wide strings. They are marshaled in, and then
		/// copied back out after the call, which lets managed code supply credentials to the native
		/// side.
		/// </summary>
		private unsafe delegate void TOnAuthenticationNeededCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, TAuthenticationType AuthenticationType, [MarshalAs(UnmanagedType.LPWStr)] String Realm, [MarshalAs(UnmanagedType.LPWStr)] String Server, [MarshalAs(UnmanagedType.LPWStr)] ref String Username, [MarshalAs(UnmanagedType.LPWStr)] ref String Password);
		private unsafe delegate void TOnBacktimedFramesCountReachedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		/// <summary>
		/// Position and Duration are marshaled as 64-bit integers (I8), while Percent stays a
		/// 32-bit integer.
		/// </summary>
		private unsafe delegate void TOnBitmapsLoadingProgressCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration, [MarshalAs(UnmanagedType.LPWStr)] String Comment);
		private unsafe delegate void TOnClickCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		/// <summary>
		/// UnmanagedType.Bool is the 4-byte Win32 BOOL, not a 1-byte value, so the native side must
		/// pass a full 32-bit truth value here.
		/// </summary>
		private unsafe delegate void TOnClientConnectionCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.Bool)] bool Connected, [MarshalAs(UnmanagedType.LPWStr)] String ClientInfo);
		private unsafe delegate void TOnColorKeyChangeCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 ColorKey);
		private unsafe delegate void TOnCopyPreallocDataCompletedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String SourceFile, [MarshalAs(UnmanagedType.LPWStr)] String DestFile, [MarshalAs(UnmanagedType.Bool)] bool Success);
		private unsafe delegate void TOnCopyPreallocDataProgressCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration);
		private unsafe delegate void TOnCopyPreallocDataStartedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String SourceFile, [MarshalAs(UnmanagedType.LPWStr)] String DestFile);
		private unsafe delegate void TOnCreatePreallocFileCompletedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.Bool)] bool Success);
		private unsafe delegate void TOnCreatePreallocFileProgressCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 Percent, [MarshalAs(UnmanagedType.I8)] long Position, [MarshalAs(UnmanagedType.I8)] long Duration);
		private unsafe delegate void TOnCreatePreallocFileStartedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String FileName);
		private unsafe delegate void TOnDVCommandCompletedCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 NewStateValue, [MarshalAs(UnmanagedType.LPWStr)] String NewStateLabel);
		/// <summary>
		/// DeliverNewFrame is a by-reference 4-byte BOOL, so a managed change to it flows back to
		/// the native caller.
		/// </summary>
		private unsafe delegate void TOnDVDiscontinuityCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.Bool)] ref bool DeliverNewFrame);
		private unsafe delegate void TOnDblClickCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		private unsafe delegate void TOnDeviceArrivalOrRemovalCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.Bool)] bool IsDeviceArrival, [MarshalAs(UnmanagedType.Bool)] bool IsVideoDevice, [MarshalAs(UnmanagedType.LPWStr)] String DeviceName, [MarshalAs(UnmanagedType.I4)] Int32 DeviceIndex);
		private unsafe delegate void TOnDeviceLostCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		private unsafe delegate void TOnDirectNetworkStreamingHostUrlCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.LPWStr)] String HostUrl, [MarshalAs(UnmanagedType.LPWStr)] String HostName, [MarshalAs(UnmanagedType.I4)] Int32 HostPort);
		private unsafe delegate void TOnDiskFullCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender);
		private unsafe delegate void TOnDragDropCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 Source, [MarshalAs(UnmanagedType.I4)] Int32 X, [MarshalAs(UnmanagedType.I4)] Int32 Y);
		/// <summary>
		/// State has no MarshalAs attribute, so it is marshaled by the enum's underlying integer
		/// type. Accept is by reference so the managed answer reaches the native caller.
		/// </summary>
		private unsafe delegate void TOnDragOverCb([MarshalAs(UnmanagedType.I4)] Int32 Object, [MarshalAs(UnmanagedType.I4)] Int32 Sender, [MarshalAs(UnmanagedType.I4)] Int32 Source, [MarshalAs(UnmanagedType.I4)] Int32 X, [MarshalAs(UnmanagedType.I4)] Int32 Y, TDragAction State, [MarshalAs(UnmanagedType.Bool)] ref bool Accept);

		/// <summary>
		/// Every handler below follows one pattern: raise nothing when the event has no
		/// subscribers, otherwise build the arguments and raise the event with this wrapper as
		/// sender. The native Object argument is never read. Handlers that raise with plain
		/// EventArgs, like this one, also drop Sender.
		/// </summary>
		private void OnFirstFrameReceivedCb(int Object,int Sender)
		{
			if (this.OnFirstFrameReceived!=null)
			{
				EventArgs e=new EventArgs();
				this.OnFirstFrameReceived(this,e);
			}
		}

		/// <summary>
		/// FrameInfo and BitmapInfo are forwarded as raw unsigned values, without being interpreted
		/// or dereferenced here.
		/// </summary>
		private void OnFrameBitmapCb(int Object,int Sender,uint FrameInfo,uint BitmapInfo)
		{
			if (this.OnFrameBitmap!=null)
			{
				TOnFrameBitmapEventArgs e=new TOnFrameBitmapEventArgs();
				e.sender=Sender;
				e.frameInfo=FrameInfo;
				e.bitmapInfo=BitmapInfo;
				this.OnFrameBitmap(this,e);
			}
		}

		/// <summary>
		/// The bitmap handle arrives as a 32-bit integer and is copied into the arguments
		/// unchanged. Width, height, destination, file name and success flag travel with it, so one
		/// event describes the whole capture result.
		/// </summary>
		private void OnFrameCaptureCompletedCb(int Object,int Sender,int FrameBitmapHandle,int BitmapWidth,int BitmapHeight,uint FrameNumber,long FrameTime,TFrameCaptureDest DestType,string FileName,bool Success,int FrameId)
		{
			if (this.OnFrameCaptureCompleted!=null)
			{
				TOnFrameCaptureCompletedEventArgs e=new TOnFrameCaptureCompletedEventArgs();
				e.sender=Sender;
				e.frameBitmapHandle=FrameBitmapHandle;
				e.bitmapWidth=BitmapWidth;
				e.bitmapHeight=BitmapHeight;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.destType=DestType;
				e.fileName=FileName;
				e.success=Success;
				e.frameId=FrameId;
				this.OnFrameCaptureCompleted(this,e);
			}
		}

		/// <summary>
		/// The device-context value is handed to subscribers exactly as the native side supplied
		/// it, together with the frame number, time and id of the frame being overlaid.
		/// </summary>
		private void OnFrameOverlayUsingDCCb(int Object,int Sender,int Dc,uint FrameNumber,long FrameTime,int FrameId)
		{
			if (this.OnFrameOverlayUsingDC!=null)
			{
				TOnFrameOverlayUsingDCEventArgs e=new TOnFrameOverlayUsingDCEventArgs();
				e.sender=Sender;
				e.dc=Dc;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				this.OnFrameOverlayUsingDC(this,e);
			}
		}

		/// <summary>
		/// Same shape as the DC overlay handler, except that the subscriber receives a frame bitmap
		/// handle instead of a device context.
		/// </summary>
		private void OnFrameOverlayUsingDIBCb(int Object,int Sender,int FrameBitmapHandle,uint FrameNumber,long FrameTime,int FrameId)
		{
			if (this.OnFrameOverlayUsingDIB!=null)
			{
				TOnFrameOverlayUsingDIBEventArgs e=new TOnFrameOverlayUsingDIBEventArgs();
				e.sender=Sender;
				e.frameBitmapHandle=FrameBitmapHandle;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				this.OnFrameOverlayUsingDIB(this,e);
			}
		}

		private void OnFrameProgressCb(int Object,int Sender,uint FrameNumber,long FrameTime,int FrameId)
		{
			if (this.OnFrameProgress!=null)
			{
				TOnFrameProgressEventArgs e=new TOnFrameProgressEventArgs();
				e.sender=Sender;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				this.OnFrameProgress(this,e);
			}
		}

		/// <summary>
		/// The second progress variant carries a single packed FrameInfo value instead of separate
		/// number, time and id fields.
		/// </summary>
		private void OnFrameProgress2Cb(int Object,int Sender,uint FrameInfo)
		{
			if (this.OnFrameProgress2!=null)
			{
				TOnFrameProgress2EventArgs e=new TOnFrameProgress2EventArgs();
				e.sender=Sender;
				e.frameInfo=FrameInfo;
				this.OnFrameProgress2(this,e);
			}
		}

		private void OnGraphBuiltCb(int Object,int Sender)
		{
			if (this.OnGraphBuilt!=null)
			{
				EventArgs e=new EventArgs();
				this.OnGraphBuilt(this,e);
			}
		}

		private void OnInactiveCb(int Object,int Sender)
		{
			if (this.OnInactive!=null)
			{
				EventArgs e=new EventArgs();
				this.OnInactive(this,e);
			}
		}

		private void OnLastCommandCompletedCb(int Object,int Sender)
		{
			if (this.OnLastCommandCompleted!=null)
			{
				EventArgs e=new EventArgs();
				this.OnLastCommandCompleted(this,e);
			}
		}

		/// <summary>
		/// LogType, Severity and InfoMsg pass through untouched. Severity arrives as a string, not
		/// as an enum.
		/// </summary>
		private void OnLogCb(int Object,int Sender,TLogType LogType,string Severity,string InfoMsg)
		{
			if (this.OnLog!=null)
			{
				TOnLogEventArgs e=new TOnLogEventArgs();
				e.sender=Sender;
				e.logType=LogType;
				e.severity=Severity;
				e.infoMsg=InfoMsg;
				this.OnLog(this,e);
			}
		}

		/// <summary>
		/// CaptureFrame makes a round trip: the native value seeds e.captureFrame, subscribers may
		/// change it, and the result is written back through the ref parameter. For example, if the
		/// native side passes false and a subscriber sets e.captureFrame to true, the native side
		/// reads true. With no subscribers, the value is left as it was passed.
		/// </summary>
		private void OnMotionDetectedCb(int Object,int Sender,double GlobalMotionRatio,int MaxMotionCellX,int MaxMotionCellY,int FrameBitmapHandle,uint FrameNumber,long FrameTime,int FrameId,ref bool CaptureFrame)
		{
			if (this.OnMotionDetected!=null)
			{
				TOnMotionDetectedEventArgs e=new TOnMotionDetectedEventArgs();
				e.sender=Sender;
				e.globalMotionRatio=GlobalMotionRatio;
				e.maxMotionCellX=MaxMotionCellX;
				e.maxMotionCellY=MaxMotionCellY;
				e.frameBitmapHandle=FrameBitmapHandle;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				e.captureFrame=CaptureFrame;
				this.OnMotionDetected(this,e);
				// This write-back has to come after the event is raised. Moving it earlier would
				// return the native value and ignore every subscriber's decision.
				CaptureFrame=e.captureFrame;
			}
		}

		/// <summary>
		/// Follows the same CaptureFrame round-trip contract as the motion-detected handler, minus
		/// the motion ratio and the cell coordinates.
		/// </summary>
		private void OnMotionNotDetectedCb(int Object,int Sender,int FrameBitmapHandle,uint FrameNumber,long FrameTime,int FrameId,ref bool CaptureFrame)
		{
			if (this.OnMotionNotDetected!=null)
			{
				TOnMotionNotDetectedEventArgs e=new TOnMotionNotDetectedEventArgs();
				e.sender=Sender;
				e.frameBitmapHandle=FrameBitmapHandle;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				e.captureFrame=CaptureFrame;
				this.OnMotionNotDetected(this,e);
				CaptureFrame=e.captureFrame;
			}
		}

		/// <summary>
		/// VideoWindow is forwarded as an integer, and DirectionUp carries the wheel direction as a
		/// boolean. X and Y are passed on without any coordinate conversion.
		/// </summary>
		private void OnMouseWheelCb(int Object,int Sender,int VideoWindow,bool DirectionUp,int X,int Y)
		{
			if (this.OnMouseWheel!=null)
			{
				TOnMouseWheelEventArgs e=new TOnMouseWheelEventArgs();
				e.sender=Sender;
				e.videoWindow=VideoWindow;
				e.directionUp=DirectionUp;
				e.x=X;
				e.y=Y;
				this.OnMouseWheel(this,e);
			}
		}

		private void OnNoVideoDevicesCb(int Object,int Sender)
		{
			if (this.OnNoVideoDevices!=null)
			{
				EventArgs e=new EventArgs();
				this.OnNoVideoDevices(this,e);
			}
		}

		/// <summary>
		/// StartingToBuffer is the only payload here, so subscribers tell the start and end of
		/// buffering apart by this flag.
		/// </summary>
		private void OnPlayerBufferingDataCb(int Object,int Sender,bool StartingToBuffer)
		{
			if (this.OnPlayerBufferingData!=null)
			{
				TOnPlayerBufferingDataEventArgs e=new TOnPlayerBufferingDataEventArgs();
				e.sender=Sender;
				e.startingToBuffer=StartingToBuffer;
				this.OnPlayerBufferingData(this,e);
			}
		}

		private void OnPlayerEndOfPlaylistCb(int Object,int Sender)
		{
			if (this.OnPlayerEndOfPlaylist!=null)
			{
				EventArgs e=new EventArgs();
				this.OnPlayerEndOfPlaylist(this,e);
			}
		}

		private void OnPlayerEndOfStreamCb(int Object,int Sender)
		{
			if (this.OnPlayerEndOfStream!=null)
			{
				EventArgs e=new EventArgs();
				this.OnPlayerEndOfStream(this,e);
			}
		}

		private void OnPlayerOpenedCb(int Object,int Sender)
		{
			if (this.OnPlayerOpened!=null)
			{
				EventArgs e=new EventArgs();
				this.OnPlayerOpened(this,e);
			}
		}

		/// <summary>
		/// Both the old and the new player state are passed, so subscribers can react to specific
		/// transitions rather than just to the resulting state.
		/// </summary>
		private void OnPlayerStateChangedCb(int Object,int Sender,TPlayerState OldPlayerState,TPlayerState NewPlayerState)
		{
			if (this.OnPlayerStateChanged!=null)
			{
				TOnPlayerStateChangedEventArgs e=new TOnPlayerStateChangedEventArgs();
				e.sender=Sender;
				e.oldPlayerState=OldPlayerState;
				e.newPlayerState=NewPlayerState;
				this.OnPlayerStateChanged(this,e);
			}
		}

		/// <summary>
		/// Reuses TOnFrameProgressEventArgs with the same three fields as OnFrameProgressCb, so
		/// code that reads frame progress also works for trackbar updates.
		/// </summary>
		private void OnPlayerUpdateTrackbarPositionCb(int Object,int Sender,uint FrameNumber,long FrameTime,int FrameId)
		{
			if (this.OnPlayerUpdateTrackbarPosition!=null)
			{
				TOnFrameProgressEventArgs e=new TOnFrameProgressEventArgs();
				e.sender=Sender;
				e.frameNumber=FrameNumber;
				e.frameTime=FrameTime;
				e.frameId=FrameId;
				this.OnPlayerUpdateTrackbarPosition(this,e);
			}
		}

		private void OnPreviewStartedCb(int Object,int Sender)
		{
			if (this.OnPreviewStarted!=null)
			{
				EventArgs e=new EventArgs();
				this.OnPreviewStarted(this,e);
			}
		}

		/// <summary>
		/// The sample buffer and the format blocks arrive as 32-bit integer addresses and are
		/// handed to subscribers as-is. That pointer width fits a 32-bit process, which matches the
		/// load-failure text that directs 64-bit hosts to build for x86.
		/// </summary>
		private void OnRawAudioSampleCb(int Object,int Sender,int pSampleBuffer,int SampleBufferSize,int SampleDataLength,TFormatType FormatType,int pFormat,int pWaveFormatEx,long SampleStartTime,long SampleStopTime)
		{
			if (this.OnRawAudioSample!=null)
			{
				TOnRawAudioSampleEventArgs e=new TOnRawAudioSampleEventArgs();
				e.sender=Sender;
				e.pSampleBuffer=pSampleBuffer;
				e.sampleBufferSize=SampleBufferSize;
				e.sampleDataLength=SampleDataLength;
				e.formatType=FormatType;
				e.pFormat=pFormat;
				e.pWaveFormatEx=pWaveFormatEx;
				e.sampleStartTime=SampleStartTime;
				e.sampleStopTime=SampleStopTime;
				this.OnRawAudioSample(this,e);
			}
		}

		/// <summary>
		/// Mirrors the raw audio handler, except that the format is given by a bitmap-info-header
		/// address instead of a wave-format address.
		/// </summary>
		private void OnRawVideoSampleCb(int Object,int Sender,int pSampleBuffer,int SampleBufferSize,int SampleDataLength,TFormatType FormatType,int pFormat,int pBitmapInfoHeader,long SampleStartTime,long SampleStopTime)
		{
			if (this.OnRawVideoSample!=null)
			{
				TOnRawVideoSampleEventArgs e=new TOnRawVideoSampleEventArgs();
				e.sender=Sender;
				e.pSampleBuffer=pSampleBuffer;
				e.sampleBufferSize=SampleBufferSize;
				e.sampleDataLength=SampleDataLength;
				e.formatType=FormatType;
				e.pFormat=pFormat;
				e.pBitmapInfoHeader=pBitmapInfoHeader;
				e.sampleStartTime=SampleStartTime;
				e.sampleStopTime=SampleStopTime;
				this.OnRawVideoSample(this,e);
			}
		}

		private void OnRecordingCompletedCb(int Object,int Sender,string FileName,bool Success)
		{
			if (this.OnRecordingCompleted!=null)
			{
				TOnRecordingCompletedEventArgs e=new TOnRecordingCompletedEventArgs();
				e.sender=Sender;
				e.fileName=FileName;
				e.success=Success;
				this.OnRecordingCompleted(this,e);
			}
		}

		private void OnRecordingPausedCb(int Object,int Sender)
		{
			if (this.OnRecordingPaused!=null)
			{
				EventArgs e=new EventArgs();
				this.OnRecordingPaused(this,e);
			}
		}

		private void OnRecordingReadyToStartCb(int Object,int Sender)
		{
			if (this.OnRecordingReadyToStart!=null)
			{
				EventArgs e=new EventArgs();
				this.OnRecordingReadyToStart(this,e);
			}
		}

		/// <summary>
		/// Uses the general file-notification arguments, which carry only the sender and the file
		/// name.
		/// </summary>
		private void OnRecordingStartedCb(int Object,int Sender,string FileName)
		{
			if (this.OnRecordingStarted!=null)
			{
				TOnFileNotificationEventArgs e=new TOnFileNotificationEventArgs();
				e.sender=Sender;
				e.fileName=FileName;
				this.OnRecordingStarted(this,e);
			}
		}

		/// <summary>
		/// The source and destination paths plus the success flag are packed into the shared
		/// source-to-destination completion arguments.
		/// </summary>
		private void OnReencodingCompletedCb(int Object,int Sender,string SourceFile,string DestFile,bool Success)
		{
			if (this.OnReencodingCompleted!=null)
			{
				TOnSourceFileToDestFileCompletedEventArgs e=new TOnSourceFileToDestFileCompletedEventArgs();
				e.sender=Sender;
				e.sourceFile=SourceFile;
				e.destFile=DestFile;
				e.success=Success;
				this.OnReencodingCompleted(this,e);
			}
		}

		/// <summary>
		/// Percent, Position and Duration are copied straight through; no percentage is recomputed
		/// on the managed side.
		/// </summary>
		private void OnReencodingProgressCb(int Object,int Sender,int Percent,long Position,long Duration)
		{
			if (this.OnReencodingProgress!=null)
			{
				TOnProgressEventArgs e=new TOnProgressEventArgs();
				e.sender=Sender;
				e.percent=Percent;
				e.position=Position;
				e.duration=Duration;
				this.OnReencodingProgress(this,e);
			}
		}

		/// <summary>
		/// The started notification carries only the source and destination paths; the outcome
		/// arrives later through the completion handler.
		/// </summary>
		private void OnReencodingStartedCb(int Object,int Sender,string SourceFile,string DestFile)
		{
			if (this.OnReencodingStarted!=null)
			{
				TOnSourceFileToDestFileStartedEventArgs e=new TOnSourceFileToDestFileStartedEventArgs();
				e.sender=Sender;
				e.sourceFile=SourceFile;
				e.destFile=DestFile;
				this.OnReencodingStarted(this,e);
			}
		}

		private void OnReinitializingCb(int Object,int Sender)
		{
			if (this.OnReinitializing!=null)
			{
				EventArgs e=new EventArgs();
				this.OnReinitializing(this,e);
			}
		}

		private void OnResizeVideoCb(int Object,int Sender,int SourceWidth,int SourceHeight)
		{
			if (this.OnResizeVideo!=null)
			{
				TOnResizeVideoEventArgs e=new TOnResizeVideoEventArgs();
				e.sender=Sender;
				e.sourceWidth=SourceWidth;
				e.sourceHeight=SourceHeight;
				this.OnResizeVideo(this,e);
			}
		}

		private void OnTextOverlayScrollingCompletedCb(int Object,int Sender,int TextOverlayIndex)
		{
			if (this.OnTextOverlayScrollingCompleted!=null)
			{
				TOnTextOverlayScrollingCompletedEventArgs e=new TOnTextOverlayScrollingCompletedEventArgs();
				e.sender=Sender;
				e.textOverlayIndex=TextOverlayIndex;
				this.OnTextOverlayScrollingCompleted(this,e);
			}
		}

		/// <summary>
		/// The interface object is forwarded unchanged along with its list location; this handler
		/// performs no casting or release.
		/// </summary>
		private void OnThirdPartyFilterConnectedCb(int Object,int Sender,TThirdPartyFilterList Location,object Intf)
		{
			if (this.OnThirdPartyFilterConnected!=null)
			{
				TOnThirdPartyFilterConnectedEventArgs e=new TOnThirdPartyFilterConnectedEventArgs();
				e.sender=Sender;
				e.location=Location;
				e.intf=Intf;
				this.OnThirdPartyFilterConnected(this,e);
			}
		}

		private void OnTVChannelScanCompletedCb(int Object,int Sender)
		{
			if (this.OnTVChannelScanCompleted!=null)
			{
				EventArgs e=new EventArgs();
				this.OnTVChannelScanCompleted(this,e);
			}
		}

		/// <summary>
		/// MinChannel and MaxChannel give subscribers the range being scanned before any channel is
		/// selected.
		/// </summary>
		private void OnTVChannelScanStartedCb(int Object,int Sender,int MinChannel,int MaxChannel)
		{
			if (this.OnTVChannelScanStarted!=null)
			{
				TOnTVChannelScanStartedEventArgs e=new TOnTVChannelScanStartedEventArgs();
				e.sender=Sender;
				e.minChannel=MinChannel;
				e.maxChannel=MaxChannel;
				this.OnTVChannelScanStarted(this,e);
			}
		}

		/// <summary>
		/// All four frequencies are forwarded together, so subscribers can compare the default,
		/// overridden and tuner values for the selected channel.
		/// </summary>
		private void OnTVChannelSelectedCb(int Object,int Sender,int Channel,bool Locked,int DefaultVideoFrequency,int OverriddenVideoFrequency,int TunerVideoFrequency,int TunerAudioFrequency)
		{
			if (this.OnTVChannelSelected!=null)
			{
				TOnTVChannelSelectedEventArgs e=new TOnTVChannelSelectedEventArgs();
				e.sender=Sender;
				e.channel=Channel;
				e.locked=Locked;
				e.defaultVideoFrequency=DefaultVideoFrequency;
				e.overriddenVideoFrequency=OverriddenVideoFrequency;
				e.tunerVideoFrequency=TunerVideoFrequency;
				e.tunerAudioFrequency=TunerAudioFrequency;
				this.OnTVChannelSelected(this,e);
			}
		}

		/// <summary>
		/// The five capability flags come paired with five default values, so subscribers can check
		/// whether a setting is supported before using its default.
		/// </summary>
		private void OnVideoCompressionSettingsCb(int Object,int Sender,bool CanKeyFrameRate,bool CanPFramesPerKeyFrame,bool CanQuality,bool CanWindowSize,bool CanSpecifyDataRate,int DefaultFrameRate,int DefaultPFramesPerKey,double DefaultQuality,int DefaultWindowSize,int DefaultDataRate)
		{
			if (this.OnVideoCompressionSettings!=null)
			{
				TOnVideoCompressionSettingsEventArgs e=new TOnVideoCompressionSettingsEventArgs();
				e.sender=Sender;
				e.canKeyFrameRate=CanKeyFrameRate;
				e.canPFramesPerKeyFrame=CanPFramesPerKeyFrame;
				e.canQuality=CanQuality;
				e.canWindowSize=CanWindowSize;
				e.canSpecifyDataRate=CanSpecifyDataRate;
				e.defaultFrameRate=DefaultFrameRate;
				e.defaultPFramesPerKey=DefaultPFramesPerKey;
				e.defaultQuality=DefaultQuality;
				e.defaultWindowSize=DefaultWindowSize;
				e.defaultDataRate=DefaultDataRate;
				this.OnVideoCompressionSettings(this,e);
			}
		}

		private void OnVideoDeviceSelectedCb(int Object,int Sender)
		{
			if (this.OnVideoDeviceSelected!=null)
			{
				EventArgs e=new EventArgs();
				this.OnVideoDeviceSelected(this,e);
			}
		}

		/// <summary>
		/// FirstSample lets a subscriber tell the initial request for a bitmap apart from later
		/// ones.
		/// </summary>
		private void OnVideoFromBitmapsNextFrameNeededCb(int Object,int Sender,bool FirstSample)
		{
			if (this.OnVideoFromBitmapsNextFrameNeeded!=null)
			{
				TOnVideoFromBitmapsNextFrameNeededEventArgs e=new TOnVideoFromBitmapsNextFrameNeededEventArgs();
				e.sender=Sender;
				e.firstSample=FirstSample;
				this.OnVideoFromBitmapsNextFrameNeeded(this,e);
			}
		}

		/// <summary>
		/// Nothing is cached: each get and set goes straight to the native instance. It therefore
		/// requires that the constructor has created m_VideoGrabber and that it has not yet been
		/// disposed.
		/// </summary>
		public Boolean DoubleBuffered
		{
			get
			{
				return _GetVideoDoubleBuffered(this.m_VideoGrabber);
			}
			set
			{
				_SetVideoDoubleBuffered(this.m_VideoGrabber,value);
			}
		}

		/// <summary>
		/// This reports the pointer width of the current process, not of the operating system. A
		/// 32-bit process on 64-bit Windows sees a size of 4 and gets false.
		/// </summary>
		private static bool IsRunningOnWin64()
		{
			return System.IntPtr.Size == 8;
		}

		public VideoGrabber()
		{
			// The whole setup is skipped when the allocated flag is already set. That flag is the
			// only guard on creation, so clearing it elsewhere would let a second native instance
			// be created.
			if (!this.m_VideoGrabberAllocated)
			{
				try
				{
					// The sync manager is initialized before the instance is created, and it is
					// told whether a debugger is attached to the current process.
					_InitSyncMgr(0,System.Diagnostics.Debugger.IsAttached,false);
					this.m_VideoGrabber=_CreateVideoGrabber(0);
					// The handle is taken only after creation succeeds. It is freed in Dispose,
					// and the allocated flag ensures that happens exactly once.
					this.m_VideoGrabberGCH=GCHandle.Alloc(this.m_VideoGrabber,GCHandleType.Pinned);
					// The license string is applied right after creation, before the instance is
					// marked as allocated.
					_SetLicenseString(this.m_VideoGrabber,"NOFORM");
					// The flag is set last, so Dispose only tears down an instance whose setup
					// steps all completed.
					this.m_VideoGrabberAllocated=true;
				}
				catch (System.Exception e)
				{
					// Any exception from the four setup calls ends up here. The message is built
					// according to the process's pointer width.
					String ErrorMsg="VideoPlayer.Internal.dll failed to load.\n\n";
					// A 64-bit process gets advice on where to place the library and a
					// recommendation to build for x86.
					if (IsRunningOnWin64())
					{
						ErrorMsg+=@"A) on the development platform, copy TVideoGrabber_8.5.2.2.dll in the \Windows\SysWOW64 folder" +
						"\n\nB) - to run the app on 64 bits platforms compile it by selecting 'x86' as target platform.";
					}
					else
					{
						// A 32-bit process gets folder advice for both 32-bit and 64-bit Windows,
						// because a 32-bit process can be running on either.
						ErrorMsg+="On the development platform, copy  TVideoGrabber_8.5.2.2.dll" +
								  "\n- in the \\Windows\\System32 folder (on 32 bits platforms)" +
								  "\n-in the \\Windows\\SysWOW64 folder (on 64 bits platforms)";
					}
					// Callers always receive FileNotFoundException with DLLLib as the file name,
					// whatever the original exception type was. The caught exception is not
					// attached as the inner exception.
					throw new System.IO.FileNotFoundException(ErrorMsg,DLLLib,null);
				}
			}
		}

		/// <summary>
		/// The finalizer runs only if Dispose was never called. It goes through the same teardown
		/// path, passing false.
		/// </summary>
		~VideoGrabber()
		{
			Dispose(false);
		}

		//Implement IDisposable.
		public void Dispose()
		{
			// Teardown runs first; only after that does SuppressFinalize stop the finalizer from
			// repeating it.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposing argument is not consulted, so explicit disposal and finalization do
		/// identical work. Calling it again is a no-op because the flag is cleared.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (this.m_VideoGrabberAllocated)
			{
				// The native instance is destroyed before the flag is cleared and the handle
				// freed. Each of these steps runs only while the flag is still set.
				_DestroyVideoGrabber(this.m_VideoGrabber);
				this.m_VideoGrabberAllocated=false;
				// The handle is freed last. Freeing it a second time would throw, which the flag
				// check above prevents.
				this.m_VideoGrabberGCH.Free();
			}
		}
	}
}
