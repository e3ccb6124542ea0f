/*
 * Declares managed views of native COM interfaces for multimedia streams, filter pins, property
 * bags and pages, reference clocks and sample capture, nested in the partial WinApi class so the
 * audio code can cast COM objects to them. Each interface is ComImport and IUnknown-based, so the
 * runtime reaches a method by its vtable slot, which is set by declaration order and not by name.
 * Most methods carry Obsolete with error set to true, so managed calls to them fail to compile;
 * only IPropertyBag.Read, ISampleGrabber.SetMediaType, ISpecifyPropertyPages.GetPages and
 * IStreamSample.Update are callable. Methods with PreserveSig hand back the native HRESULT as an
 * int for the caller to test, while those without it have the runtime throw on a failing HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace Dalretro.Audio
{
    internal sealed partial class WinApi

    {
        /// <summary>
        /// The three methods fill the slots after QueryInterface, AddRef and Release in the order
        /// written, so that order must stay fixed even though none of them is callable from managed
        /// code.
        /// </summary>
        [ComImport, Guid("327FC560-AF60-11D0-8212-00C04FC32C45"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMemoryData
        {

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetBuffer([In] int cbSize, [In] IntPtr pbData, [In] int dwFlags);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetInfo(out int pdwLength, out IntPtr ppbData, out int pcbActualData);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetActual([In] int cbDataValid);
        }

        /// <summary>
        /// Every method keeps a slot here, obsolete or not; removing or reordering any member would
        /// shift each later call onto a different native method.
        /// </summary>
        [ComImport, Guid("B502D1BC-9A57-11D0-8FDE-00C04FD9189D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IMultiMediaStream
        {
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetInformation(out int pdwFlags, out STREAM_TYPE pStreamType);

            /// <summary>
            /// LPStruct on a Guid passes a pointer to the 16-byte value, the by-reference form a
            /// native purpose ID takes, and the stream comes back as a runtime-callable wrapper.
            /// </summary>
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetMediaStream([MarshalAs(UnmanagedType.LPStruct), In] System.Guid idPurpose, [MarshalAs(UnmanagedType.Interface)] out IMediaStream ppMediaStream);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int EnumMediaStreams([In] int Index, [MarshalAs(UnmanagedType.Interface)] out IMediaStream ppMediaStream);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetState(out STREAM_STATE pCurrentState);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetState([In] STREAM_STATE NewState);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetTime(out long pCurrentTime);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetDuration(out long pDuration);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int Seek([In] long SeekTime);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetEndOfStreamEventHandle(out IntPtr phEOS);

        }

        /// <summary>
        /// Only GetClassID is declared, filling a Guid that names the object's class.
        /// </summary>
        [ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IPersist
        {
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetClassID(out System.Guid pClassID);

        }

        /// <summary>
        /// Slots start at Connect and follow the written order; the ref AMMediaType parameters pass
        /// the media-type structure by address rather than by value.
        /// </summary>
        [ComImport, Guid("56A86891-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IPin
        {

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int Connect([In] [MarshalAs(UnmanagedType.Interface)] IPin pReceivePin, [In] ref AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int ReceiveConnection([In] [MarshalAs(UnmanagedType.Interface)] IPin pConnector, [In] ref AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int Disconnect();

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int ConnectedTo([MarshalAs(UnmanagedType.Interface)] out IPin pPin);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int ConnectionMediaType(out AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int QueryPinInfo(out PinInfo pInfo);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int QueryDirection(out PinDirection pPinDir);

            /// <summary>
            /// An out LPWStr makes the marshaller copy the native wide string into a managed string
            /// and release the native buffer with the COM task allocator.
            /// </summary>
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int QueryId([MarshalAs(UnmanagedType.LPWStr)] out string Id);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int QueryAccept([In] ref AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int EnumMediaTypes([MarshalAs(UnmanagedType.Interface)] out IEnumMediaTypes ppEnum);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int QueryInternalConnections([MarshalAs(UnmanagedType.Interface)] out IPin apPin, [In, Out] ref int nPin);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int EndOfStream();

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int BeginFlush();

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int EndFlush();

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int NewSegment([In] long tStart, [In] long tStop, [In] double dRate);
        }


        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the per-call unmanaged-code permission stack walk
        /// under code access security; on the interface it covers both methods.
        /// </summary>
        [ComImport, SuppressUnmanagedCodeSecurity(), Guid("55272A00-42CB-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IPropertyBag
        {
            /// <summary>
            /// UnmanagedType.Struct on an out object marshals a VARIANT, so pVar arrives as
            /// whatever boxed managed value the native variant converts to; a property that cannot
            /// be read shows up as a failing int, not an exception.
            /// </summary>
            [PreserveSig]
            int Read([In, MarshalAs(UnmanagedType.LPWStr)]string pszPropName, [MarshalAs(UnmanagedType.Struct)] out object pVar, [In] IErrorLog pErrorLog);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int Write([In, MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [In, MarshalAs(UnmanagedType.Struct)] ref object pVar);
        }

        /// <summary>
        /// Unlike most interfaces here, its methods lack PreserveSig and return void, so a failing
        /// HRESULT becomes a thrown exception instead of a returned code.
        /// </summary>
        [ComImport, Guid("B196B28D-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IPropertyPage
        {
            [Obsolete("Not reviewed for x64", true)]
            void SetPageSite(IPropertyPageSite site);

            [Obsolete("Not reviewed for x64", true)]
            void Activate(IntPtr wndParent, ref Rectangle rect, bool modal);

            [Obsolete("Not reviewed for x64", true)]
            void Deactivate();

            [Obsolete("Not reviewed for x64", true)]
            void GetPageInfo(ref PROPPAGEINFO info);

            /// <summary>
            /// SizeParamIndex = 0 ties the array to count, so count should equal objs.Length for
            /// the native side to read the right number of IUnknown pointers.
            /// </summary>
            [Obsolete("Not reviewed for x64", true)]
            void SetObjects(uint count, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown, SizeParamIndex = 0)] object[] objs);

            [Obsolete("Not reviewed for x64", true)]
            void Show(uint cmdShow);

            [Obsolete("Not reviewed for x64", true)]
            void Move(ref Rectangle rect);

            /// <summary>
            /// PreserveSig with a uint return keeps the raw status, so different success codes stay
            /// distinguishable instead of all meaning "no exception".
            /// </summary>
            [PreserveSig, Obsolete("Not reviewed for x64", true)]
            uint IsPageDirty();

            [Obsolete("Not reviewed for x64", true)]
            void Apply();

            [Obsolete("Not reviewed for x64", true)]
            void Help([MarshalAs(UnmanagedType.LPWStr)] ref string helpDir);

            /// <summary>
            /// Same raw-status handling as IsPageDirty; msg is passed by reference so the native
            /// side sees the caller's Message structure itself.
            /// </summary>
            [PreserveSig, Obsolete("Not reviewed for x64", true)]
            uint TranslateAccelerator(ref Message msg);
        }

        /// <summary>
        /// The callback side a property page talks to; it follows the same throw-on-failure
        /// convention except for TranslateAccelerator, which returns its raw status.
        /// </summary>
        [ComImport, Guid("B196B28C-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IPropertyPageSite
        {
            [Obsolete("Not reviewed for x64", true)]
            void OnStatusChange(uint dwFlags);

            [Obsolete("Not reviewed for x64", true)]
            void GetLocaleID(out uint LocaleID);

            [Obsolete("Not reviewed for x64", true)]
            void GetPageContainer([MarshalAs(UnmanagedType.IUnknown)] out object objs);

            [PreserveSig, Obsolete("Not reviewed for x64", true)]
            uint TranslateAccelerator(ref Message msg);
        }

        /// <summary>
        /// Times are 64-bit values; the advise calls take a native event or semaphore handle as
        /// IntPtr and return a cookie that Unadvise later takes back.
        /// </summary>
        [ComImport, Guid("56A86897-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IReferenceClock
        {

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetTime(out long pTime);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int AdviseTime([In] long baseTime, [In] long streamTime, [In] IntPtr hEvent, out int pdwAdviseCookie);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int AdvisePeriodic([In] long startTime, [In] long periodTime, [In] IntPtr hSemaphore, out int pdwAdviseCookie);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int Unadvise([In] int dwAdviseCookie);
        }

        /// <summary>
        /// The attribute list is spread over lines but means the same as the single-line form used
        /// elsewhere, including the security-check suppression on every member.
        /// </summary>
        [
            ComImport,
            SuppressUnmanagedCodeSecurity(),
            Guid("6B652FFF-11FE-4fce-92AD-0266B5D7C78F"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        ]
        public interface ISampleGrabber
        {
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetOneShot([In, MarshalAs(UnmanagedType.Bool)] bool OneShot);

            /// <summary>
            /// The one callable member here passes the AMMediaType by address as the native
            /// media-type pointer and returns the raw HRESULT, so a rejected type must be detected
            /// by checking the int.
            /// </summary>
            [PreserveSig]
            int SetMediaType([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetConnectedMediaType([Out, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetBufferSamples([In, MarshalAs(UnmanagedType.Bool)] bool BufferThem);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetCurrentBuffer(ref int pBufferSize, IntPtr pBuffer);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetCurrentSample(out IMediaSample ppSample);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
        }

        /// <summary>
        /// Declared for managed code to implement so native code can call back into it; both
        /// methods keep their order because native callers reach them by slot.
        /// </summary>
        [
        ComImport, 
        SuppressUnmanagedCodeSecurity(),
        Guid("0579154A-2B53-4994-B0D0-E773148EFF85"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        ]
        public interface ISampleGrabberCB
        {
            /// <summary>
            /// SampleCB receives the sample as an interface, whereas BufferCB below receives the
            /// data as a raw pointer plus byte length.
            /// </summary>
            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SampleCB(double SampleTime, IMediaSample pSample);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
        }

        /// <summary>
        /// Carries the same per-interface security-check suppression as IPropertyBag.
        /// </summary>
        [ComImport, SuppressUnmanagedCodeSecurity(), Guid("B196B28B-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ISpecifyPropertyPages
        {
            /// <summary>
            /// The page list comes back in a DsCAUUID through an out parameter beside the raw
            /// HRESULT, so callers check the int before reading pPages.
            /// </summary>
            [PreserveSig]
            int GetPages(out DsCAUUID pPages);
        }

        /// <summary>
        /// Like the other stream interfaces, every method keeps its slot so the one callable
        /// member, Update, stays at the right vtable position.
        /// </summary>
        [ComImport, Guid("B502D1BE-9A57-11D0-8FDE-00C04FD9189D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStreamSample
        {

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetMediaStream([MarshalAs(UnmanagedType.Interface)] out IMediaStream ppMediaStream);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int GetSampleTimes(out long pStartTime, out long pEndTime, out long pCurrentTime);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int SetSampleTimes([In] ref long pStartTime, [In] ref long pEndTime);

            /// <summary>
            /// The event handle, APC routine and APC data are all IntPtr, so IntPtr.Zero passes a
            /// null for any the caller does not use; the int is the raw HRESULT.
            /// </summary>
            [PreserveSig]
            int Update([In] int dwFlags, [In] IntPtr hEvent, [In] IntPtr pfnAPC, [In] IntPtr dwAPCData);

            [PreserveSig]
            [Obsolete("Not reviewed for x64", true)]
            int CompletionStatus([In] int dwFlags, [In] int dwMilliseconds);
        }
    }
}
