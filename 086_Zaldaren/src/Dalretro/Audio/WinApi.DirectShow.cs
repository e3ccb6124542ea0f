using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace Dalretro.Audio
{
    /// <summary>
    /// The DirectShow filter graph and multimedia streaming declarations that DsConvert and
    /// DsReader call (strmif.h, control.h, mmstream.h, austream.h). COM interfaces are declared
    /// flat in vtable order (a ComImport interface does not take its base's slots); the native
    /// objects exist on Windows only.
    /// </summary>
    internal sealed partial class WinApi
    {
        /// <summary>A GUID passed by pointer that may be null (REFGUID parameters that take NULL).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public sealed class DsGuid
        {
            private Guid guid;

            public DsGuid(Guid guid)
            {
                this.guid = guid;
            }

            public static implicit operator DsGuid(Guid guid) => new DsGuid(guid);

            public static implicit operator Guid(DsGuid dsGuid) => dsGuid.guid;
        }

        public static class MediaType
        {
            public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
        }

        public static class MediaSubType
        {
            public static readonly Guid PCM = new Guid("00000001-0000-0010-8000-00AA00389B71");
        }

        /// <summary>Frees the format block and the object that a media type holds (DeleteMediaType's half).</summary>
        public static void FreeAMMediaType(AMMediaType mediaType)
        {
            if (mediaType == null)
                return;
            if (mediaType.cbFormat != 0 && mediaType.pbFormat != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mediaType.pbFormat);
            }
            mediaType.cbFormat = 0;
            mediaType.pbFormat = IntPtr.Zero;
            if (mediaType.pUnk != IntPtr.Zero)
            {
                Marshal.Release(mediaType.pUnk);
                mediaType.pUnk = IntPtr.Zero;
            }
        }

        /// <summary>The graph's event codes (evcode.h) that the callers look at.</summary>
        public enum EventCode
        {
            None = 0,
            Complete = 0x01,
            UserAbort = 0x02,
            ErrorAbort = 0x03,
        }

        [ComImport, Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")]
        public class FilterGraph
        {
        }

        [ComImport, Guid("BF87B6E1-8C27-11D0-B3F0-00AA003761C5")]
        public class CaptureGraphBuilder2
        {
        }

        [ComImport, Guid("7C23220E-55BB-11D3-8B16-00C04FB6BD3D")]
        public class WMAsfWriter
        {
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("56A868A9-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IGraphBuilder
        {
            [PreserveSig]
            int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);

            [PreserveSig]
            int RemoveFilter([In] IBaseFilter pFilter);

            [PreserveSig]
            int EnumFilters(out IEnumFilters ppEnum);

            [PreserveSig]
            int FindFilterByName([In, MarshalAs(UnmanagedType.LPWStr)] string pName, out IBaseFilter ppFilter);

            [PreserveSig]
            int ConnectDirect([In] IPin ppinOut, [In] IPin ppinIn, [In] AMMediaType pmt);

            [PreserveSig]
            int Reconnect([In] IPin ppin);

            [PreserveSig]
            int Disconnect([In] IPin ppin);

            [PreserveSig]
            int SetDefaultSyncSource();

            [PreserveSig]
            int Connect([In] IPin ppinOut, [In] IPin ppinIn);

            [PreserveSig]
            int Render([In] IPin ppinOut);

            [PreserveSig]
            int RenderFile([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFile, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrPlayList);

            [PreserveSig]
            int AddSourceFilter([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFileName, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFilterName, out IBaseFilter ppFilter);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("56A86893-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IEnumFilters
        {
            /// <summary>pcFetched points at the count fetched; 0 (S_OK) while filters were fetched.</summary>
            [PreserveSig]
            int Next([In] int cFilters, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IBaseFilter[] ppFilter, [In] IntPtr pcFetched);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
        public interface IMediaControl
        {
            [PreserveSig]
            int Run();

            [PreserveSig]
            int Pause();

            [PreserveSig]
            int Stop();
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("56A868B6-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
        public interface IMediaEvent
        {
            [PreserveSig]
            int GetEventHandle(out IntPtr hEvent);

            [PreserveSig]
            int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, [In] int msTimeout);

            /// <summary>A timeout of -1 waits until the graph completes or aborts.</summary>
            [PreserveSig]
            int WaitForCompletion([In] int msTimeout, out EventCode pEvCode);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("93E5A4E0-2D50-11D2-ABFA-00A0C9C6E38D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ICaptureGraphBuilder2
        {
            [PreserveSig]
            int SetFiltergraph([In] IGraphBuilder pfg);

            [PreserveSig]
            int GetFiltergraph(out IGraphBuilder ppfg);

            [PreserveSig]
            int SetOutputFileName([In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pType, [In, MarshalAs(UnmanagedType.LPWStr)] string lpstrFile, out IBaseFilter ppbf, out IFileSinkFilter ppSink);

            [PreserveSig]
            int FindInterface([In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pCategory, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pType, [In] IBaseFilter pbf, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppint);

            /// <summary>A null category or type lets the builder choose and add the filters between.</summary>
            [PreserveSig]
            int RenderStream([In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pCategory, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pType, [In, MarshalAs(UnmanagedType.IUnknown)] object pSource, [In] IBaseFilter pfCompressor, [In] IBaseFilter pfRenderer);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("A2104830-7C70-11CF-8BCE-00AA00A3F1A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IFileSinkFilter
        {
            [PreserveSig]
            int SetFileName([In, MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [In] AMMediaType pmt);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("45086030-F7E4-486A-B504-826BB5792A3B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IConfigAsfWriter
        {
            [PreserveSig]
            int ConfigureFilterUsingProfileId([In] int dwProfileId);

            [PreserveSig]
            int GetCurrentProfileId(out int pdwProfileId);

            [PreserveSig]
            int ConfigureFilterUsingProfileGuid([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidProfile);
        }

        // --- Multimedia streaming ---

        public static class MSPurposeId
        {
            public static readonly Guid PrimaryAudio = new Guid("A35FF56B-9FDA-11D0-8FDF-00C04FD9189D");
        }

        public static class MSStatus
        {
            /// <summary>True for a success HRESULT (S_OK and the MS_S_ codes).</summary>
            public static bool Succeed(int hr) => hr >= 0;
        }

        [ComImport, Guid("49C47CE5-9BA4-11D0-8212-00C04FC32C45")]
        public class AMMultiMediaStream
        {
        }

        [ComImport, Guid("F2468580-AF8A-11D0-8212-00C04FC32C45")]
        public class AMAudioData
        {
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("BEBE595C-9A6F-11D0-8FDE-00C04FD9189D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IAMMultiMediaStream
        {
            [PreserveSig]
            int GetInformation(out int pdwFlags, out STREAM_TYPE pStreamType);

            [PreserveSig]
            int GetMediaStream([In, MarshalAs(UnmanagedType.LPStruct)] Guid idPurpose, out IMediaStream ppMediaStream);

            [PreserveSig]
            int EnumMediaStreams([In] int index, out IMediaStream ppMediaStream);

            [PreserveSig]
            int GetState(out STREAM_STATE pCurrentState);

            [PreserveSig]
            int SetState([In] STREAM_STATE newState);

            [PreserveSig]
            int GetTime(out long pCurrentTime);

            /// <summary>In 100-nanosecond units.</summary>
            [PreserveSig]
            int GetDuration(out long pDuration);

            [PreserveSig]
            int Seek([In] long seekTime);

            [PreserveSig]
            int GetEndOfStreamEventHandle(out IntPtr phEOS);

            [PreserveSig]
            int Initialize([In] STREAM_TYPE streamType, [In] int dwFlags, [In] IGraphBuilder pFilterGraph);

            [PreserveSig]
            int GetFilterGraph(out IGraphBuilder ppGraphBuilder);

            [PreserveSig]
            int GetFilter([MarshalAs(UnmanagedType.IUnknown)] out object ppFilter);

            [PreserveSig]
            int AddMediaStream([In, MarshalAs(UnmanagedType.IUnknown)] object pStreamObject, [In] ref Guid purposeId, [In] int dwFlags, out IMediaStream ppNewStream);

            [PreserveSig]
            int OpenFile([In, MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [In] int dwFlags);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("F7537560-A3BE-11D0-8212-00C04FC32C45"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IAudioMediaStream
        {
            [PreserveSig]
            int GetMultiMediaStream([MarshalAs(UnmanagedType.IUnknown)] out object ppMultiMediaStream);

            [PreserveSig]
            int GetInformation(out Guid pPurposeId, out STREAM_TYPE pType);

            [PreserveSig]
            int SetSameFormat([In] IMediaStream pStreamThatHasDesiredFormat, [In] int dwFlags);

            [PreserveSig]
            int AllocateSample([In] int dwFlags, [MarshalAs(UnmanagedType.IUnknown)] out object ppSample);

            [PreserveSig]
            int CreateSharedSample([In, MarshalAs(UnmanagedType.IUnknown)] object pExistingSample, [In] int dwFlags, [MarshalAs(UnmanagedType.IUnknown)] out object ppNewSample);

            [PreserveSig]
            int SendEndOfStream(int dwFlags);

            [PreserveSig]
            int GetFormat(out WaveFormatEx pWaveFormatCurrent);

            [PreserveSig]
            int SetFormat([In] ref WaveFormatEx lpWaveFormat);

            [PreserveSig]
            int CreateSample([In] IAudioData pAudioData, [In] int dwFlags, out IAudioStreamSample ppSample);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("54C719C0-AF60-11D0-8212-00C04FC32C45"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IAudioData
        {
            [PreserveSig]
            int SetBuffer([In] int cbSize, [In] IntPtr pbData, [In] int dwFlags);

            [PreserveSig]
            int GetInfo(out int pdwLength, out IntPtr ppbData, out int pcbActualData);

            [PreserveSig]
            int SetActual([In] int cbDataValid);

            [PreserveSig]
            int GetFormat(out WaveFormatEx pWaveFormatCurrent);

            [PreserveSig]
            int SetFormat([In] ref WaveFormatEx lpWaveFormat);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("345FEE00-ABA5-11D0-8212-00C04FC32C45"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IAudioStreamSample
        {
            [PreserveSig]
            int GetMediaStream(out IMediaStream ppMediaStream);

            [PreserveSig]
            int GetSampleTimes(out long pStartTime, out long pEndTime, out long pCurrentTime);

            [PreserveSig]
            int SetSampleTimes([In] ref long pStartTime, [In] ref long pEndTime);

            /// <summary>Returns 0x40001 (MS_S_PENDING) while an asynchronous update runs.</summary>
            [PreserveSig]
            int Update([In] int dwFlags, [In] IntPtr hEvent, [In] IntPtr pfnAPC, [In] nint dwAPCData);

            [PreserveSig]
            int CompletionStatus([In] int dwFlags, [In] int dwMilliseconds);
        }
    }
}
