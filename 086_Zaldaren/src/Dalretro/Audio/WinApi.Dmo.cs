using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace Dalretro.Audio
{
    /// <summary>
    /// The DirectX Media Object and DirectShow declarations that the effects, converters and
    /// readers call (mediaobj.h, medparam.h, strmif.h, ocidl.h). COM interfaces keep their vtable
    /// order up to the last member called; the native objects exist on Windows only.
    /// </summary>
    internal sealed partial class WinApi
    {
        /// <summary>AM_MEDIA_TYPE: a class, so the DMO fills the caller's instance in place.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AMMediaType
        {
            public Guid majortype;
            public Guid subtype;
            public int bFixedSizeSamples;
            public int bTemporalCompression;
            public int lSampleSize;
            public Guid formattype;
            public IntPtr pUnk;
            public int cbFormat;
            public IntPtr pbFormat;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DsCAUUID
        {
            public int cElems;
            public IntPtr pElems;
        }

        public enum PinDirection
        {
            Input,
            Output,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PinInfo
        {
            [MarshalAs(UnmanagedType.Interface)]
            public IBaseFilter filter;
            public PinDirection dir;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PROPPAGEINFO
        {
            public int cb;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszTitle;
            public System.Drawing.Size size;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszDocString;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszHelpFile;
            public int dwHelpContext;
        }

        public enum STREAM_TYPE
        {
            STREAMTYPE_READ = 0,
            STREAMTYPE_WRITE = 1,
            STREAMTYPE_TRANSFORM = 2,
        }

        public enum STREAM_STATE
        {
            STREAMSTATE_STOP = 0,
            STREAMSTATE_RUN = 1,
        }

        /// <summary>Handed on by the declared interfaces; none of its members is called.</summary>
        [ComImport, Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IBaseFilter
        {
        }

        [ComImport, Guid("89C31040-846B-11CE-97D3-00AA0055595A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IEnumMediaTypes
        {
        }

        [ComImport, Guid("3127CA40-446E-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IErrorLog
        {
        }

        [ComImport, Guid("56A8689A-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaSample
        {
        }

        [ComImport, Guid("B502D1BD-9A57-11D0-8FDE-00C04FD9189D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaStream
        {
        }

        // --- DirectX Media Objects ---

        [Flags]
        public enum DMOSetType
        {
            None = 0,
            TestOnly = 0x1,
            Clear = 0x2,
        }

        [Flags]
        public enum DMOInputStreamInfo
        {
            None = 0,
            WholeSamples = 0x1,
            SingleSamplePerBuffer = 0x2,
            FixedSampleSize = 0x4,
            HoldsBuffers = 0x8,
        }

        [Flags]
        public enum DMOInputStatusFlags
        {
            None = 0,
            AcceptData = 0x1,
        }

        [Flags]
        public enum DMOInputDataBuffer
        {
            None = 0,
            SyncPoint = 0x1,
            Time = 0x2,
            TimeLength = 0x4,
        }

        [Flags]
        public enum DMOOutputDataBufferFlags
        {
            None = 0,
            SyncPoint = 0x1,
            Time = 0x2,
            TimeLength = 0x4,
            Incomplete = 0x01000000,
        }

        [Flags]
        public enum DMOProcessOutput
        {
            None = 0,
            DiscardWhenNoBuffer = 0x1,
        }

        [Flags]
        public enum DMOInplaceProcess
        {
            Normal = 0,
            Zero = 0x1,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DMOOutputDataBuffer
        {
            [MarshalAs(UnmanagedType.Interface)]
            public IMediaBuffer pBuffer;
            public DMOOutputDataBufferFlags dwStatus;
            public long rtTimestamp;
            public long rtTimelength;
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("59EFF8B9-938C-4A26-82F2-95CB84CDC837"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaBuffer
        {
            [PreserveSig]
            int SetLength(int cbLength);

            [PreserveSig]
            int GetMaxLength(out int pcbMaxLength);

            [PreserveSig]
            int GetBufferAndLength(out IntPtr ppBuffer, out int pcbLength);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("D8AD0F58-5494-4102-97C5-EC798E59BCF4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaObject
        {
            [PreserveSig]
            int GetStreamCount(out int pcInputStreams, out int pcOutputStreams);

            [PreserveSig]
            int GetInputStreamInfo(int dwInputStreamIndex, out DMOInputStreamInfo pdwFlags);

            [PreserveSig]
            int GetOutputStreamInfo(int dwOutputStreamIndex, out int pdwFlags);

            [PreserveSig]
            int GetInputType(int dwInputStreamIndex, int dwTypeIndex, [Out] AMMediaType pmt);

            [PreserveSig]
            int GetOutputType(int dwOutputStreamIndex, int dwTypeIndex, [Out] AMMediaType pmt);

            [PreserveSig]
            int SetInputType(int dwInputStreamIndex, [In] AMMediaType pmt, DMOSetType dwFlags);

            [PreserveSig]
            int SetOutputType(int dwOutputStreamIndex, [In] AMMediaType pmt, DMOSetType dwFlags);

            [PreserveSig]
            int GetInputCurrentType(int dwInputStreamIndex, [Out] AMMediaType pmt);

            [PreserveSig]
            int GetOutputCurrentType(int dwOutputStreamIndex, [Out] AMMediaType pmt);

            [PreserveSig]
            int GetInputSizeInfo(int dwInputStreamIndex, out int pcbSize, out int pcbMaxLookahead, out int pcbAlignment);

            [PreserveSig]
            int GetOutputSizeInfo(int dwOutputStreamIndex, out int pcbSize, out int pcbAlignment);

            [PreserveSig]
            int GetInputMaxLatency(int dwInputStreamIndex, out long prtMaxLatency);

            [PreserveSig]
            int SetInputMaxLatency(int dwInputStreamIndex, long rtMaxLatency);

            [PreserveSig]
            int Flush();

            [PreserveSig]
            int Discontinuity(int dwInputStreamIndex);

            [PreserveSig]
            int AllocateStreamingResources();

            [PreserveSig]
            int FreeStreamingResources();

            [PreserveSig]
            int GetInputStatus(int dwInputStreamIndex, out DMOInputStatusFlags dwFlags);

            [PreserveSig]
            int ProcessInput(int dwInputStreamIndex, [MarshalAs(UnmanagedType.Interface)] IMediaBuffer pBuffer, DMOInputDataBuffer dwFlags, long rtTimestamp, long rtTimelength);

            [PreserveSig]
            int ProcessOutput(DMOProcessOutput dwFlags, int cOutputBufferCount, [In, Out] DMOOutputDataBuffer[] pOutputBuffers, out int pdwStatus);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("651B9AD0-0FC7-4AA9-9538-D89931010741"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaObjectInPlace
        {
            [PreserveSig]
            int Process(int ulSize, IntPtr pData, long refTimeStart, DMOInplaceProcess dwFlags);

            [PreserveSig]
            int Clone([MarshalAs(UnmanagedType.Interface)] out IMediaObjectInPlace ppMediaObject);

            [PreserveSig]
            int GetLatency(out long pLatencyTime);
        }

        // --- Media parameters ---

        /// <summary>MP_TYPE. The code names MPT_INT also as Int and SimpleInt.</summary>
        public enum MPType
        {
            INT = 0,
            FLOAT = 1,
            BOOL = 2,
            ENUM = 3,
            MAX = 4,
            Int = INT,
            SimpleInt = INT,
        }

        [Flags]
        public enum MPCaps
        {
            None = 0,
            Jump = 0x1,
            Linear = 0x2,
            Square = 0x4,
            InvSquare = 0x8,
            Sine = 0x10,
        }

        /// <summary>MP_DATA: one 32-bit value read as an integer, a float or a BOOL.</summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct MPData
        {
            [FieldOffset(0)]
            public int vInt;

            [FieldOffset(0)]
            public float vFloat;

            [FieldOffset(0), MarshalAs(UnmanagedType.Bool)]
            public bool vBool;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ParamInfo
        {
            public MPType mpType;
            public MPCaps mopCaps;
            public MPData mpdMinValue;
            public MPData mpdMaxValue;
            public MPData mpdNeutralValue;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szUnitText;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szLabel;
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("6D6CBB60-A223-44AA-842F-A2F06750BE6D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaParamInfo
        {
            [PreserveSig]
            int GetParamCount(out int pdwParams);

            [PreserveSig]
            int GetParamInfo(int dwParamIndex, out ParamInfo pInfo);

            /// <summary>The text block is allocated with CoTaskMemAlloc; the caller frees it.</summary>
            [PreserveSig]
            int GetParamText(int dwParamIndex, out IntPtr ppwchText);
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("6D6CBB61-A223-44AA-842F-A2F06750BE6E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMediaParams
        {
            [PreserveSig]
            int GetParam(int dwParamIndex, out MPData pValue);

            [PreserveSig]
            int SetParam(int dwParamIndex, MPData value);
        }

        // --- Device enumeration and property pages ---

        [Flags]
        public enum CDef
        {
            None = 0,
            ClassDefault = 0x1,
            BypassClassManager = 0x2,
            ClassLegacy = 0x4,
            MeritAboveDoNotUse = 0x8,
            DevmonCMGRDevice = 0x10,
            DevmonDMO = 0x20,
            DevmonPNPDevice = 0x40,
            DevmonFilter = 0x80,
            DevmonSelectiveMask = 0xF0,
        }

        [ComImport, Guid("62BE5D10-60EB-11D0-BD3B-00A0C911CE86")]
        public class CreateDevEnum
        {
        }

        [ComImport, SuppressUnmanagedCodeSecurity, Guid("29840822-5B84-11D0-BD3B-00A0C911CE86"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ICreateDevEnum
        {
            /// <summary>Returns 1 (S_FALSE) and no enumerator when the category is empty.</summary>
            [PreserveSig]
            int CreateClassEnumerator([In, MarshalAs(UnmanagedType.LPStruct)] Guid pType, out IEnumMoniker ppEnumMoniker, [In] CDef dwFlags);
        }

        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        public static extern int MkParseDisplayName(IBindCtx pcb, [MarshalAs(UnmanagedType.LPWStr)] string szUserName, out int pchEaten, out IMoniker ppmk);

        [DllImport("oleaut32.dll", CharSet = CharSet.Unicode)]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption,
            int cObjects, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown)] object[] ppUnk,
            int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);
    }
}
