/*
 * Wraps one DMO (DirectX Media Object) audio effect. The constructor parses a moniker display
 * name, binds it to a COM object and keeps it in filter. The instance members that talk to the
 * effect each cast that same object to the DMO interface they need, such as IMediaObject,
 * IMediaObjectInPlace, IMediaParamInfo or ISpecifyPropertyPages. Public factories build
 * subclasses, and each subclass passes one of the fixed display-name constants. Before data can
 * flow, each routine sets the input type and then the output type, taking the DMO's first offered
 * type except where DecodeDMO builds its own input format. The static file routines then pump
 * 4000-byte chunks through ProcessInput and ProcessOutput into a new WAV file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;


namespace Dalretro.Audio
{
	public class AudioEffect
	{
        private readonly static Guid MEDIATYPE_Audio   = new Guid("73647561-0000-0010-8000-00AA00389B71");
        private readonly static Guid MEDIASUBTYPE_PCM  = new Guid("00000001-0000-0010-8000-00AA00389B71");
        private readonly static Guid MEDIASUBTYPE_WAVE = new Guid("e436eb8b-524f-11ce-9f53-0020af0ba770");
        /// <summary>
        /// Assigned as the input format type in DecodeDMO, so the DMO reads pbFormat as a
        /// WAVEFORMATEX block.
        /// </summary>
        private readonly static Guid FORMAT_WaveFormatEx = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");

        private static Guid WMMEDIASUBTYPE_WMAudioV9 { get => new Guid("00000162-0000-0010-8000-00AA00389B71"); }


		/// <summary>
		/// Bound once in the constructor and never replaced. Each use casts it to the interface it
		/// needs, so a missing interface shows up at the call that needs it rather than at
		/// construction.
		/// </summary>
		private WinApi.IBaseFilter filter;
		private string displayName;
        /// <summary>
        /// Unmanaged format-block pointers recorded by SetInputFormat and SetOutputFormat, or set
        /// through the matching properties. Assigning them does not change the DMO's media types.
        /// </summary>
        private nint inputFormat;
        private nint outputFormat;
        /// <summary>
        /// Filled on the first read of Params that finds IMediaParamInfo, then returned unchanged
        /// on later reads.
        /// </summary>
        private DmoParam[] _params;


        /// <summary>
        /// Internal, so callers get instances through the subclasses and factory methods. The
        /// filter is bound here, so a display name that cannot be parsed throws from the
        /// constructor.
        /// </summary>
        internal AudioEffect(string displayName)
        {
            this.displayName = displayName;
            this.filter = CreateFilter(displayName);
        }

        /// <summary>
        /// Returns the monikers of a DMO category as DsName pairs of friendly name and display
        /// name.
        /// </summary>
        private static DsName[] GetAudioEffectList(Guid Category)
        {	
            return GetDevicesOfCat(Category);         
        }

        /// <summary>
        /// Reads the FriendlyName entry from the moniker's property bag. Any exception, or a value
        /// that is not a string, gives null, and the bag is released in every case.
        /// </summary>
        private static string GetFriendlyName(IMoniker m_Mon)
        {
            string strRet = null;
            object bagObj = null;
            object val = null;
            try
            {
                Guid bagId = typeof(WinApi.IPropertyBag).GUID;
                m_Mon.BindToStorage(null, null, ref bagId, out bagObj);
                WinApi.IPropertyBag bag = (WinApi.IPropertyBag)bagObj;
                bag.Read("FriendlyName", out val, null);
                
                strRet = val as string;
            }
            catch
            {
                strRet = null;
            }
            finally
            {
                if (bagObj != null)
                {
                    Marshal.ReleaseComObject(bagObj);
                    bagObj = null;
                }
            }
            return strRet;
        }
   
        // Enumerate all of the devices of a given category
        private static DsName[] GetDevicesOfCat(Guid FilterCategory)
        {
            List<DsName> sources = new List<DsName>();

            try
            {
                // Create the enumerator
                object comObj = new WinApi.CreateDevEnum();
                var enumMk = (WinApi.ICreateDevEnum)comObj;

                IEnumMoniker capEnum;
                // A return of 1 (S_FALSE) means the category has no entries and no enumerator is
                // handed back, so an empty array is returned before capEnum is touched.
                if (enumMk.CreateClassEnumerator(FilterCategory, out capEnum, WinApi.CDef.DevmonDMO) == 1)
                {
                    return new DsName[0];
                }

                try
                {
                    // Loop through each moniker in the enumeration
                    var mk = new IMoniker[1];
                    // Next returns 0 only when it fetched the one requested moniker, so any other
                    // code, including S_FALSE at the end, stops the loop.
                    while (capEnum.Next(1, mk, IntPtr.Zero) == 0)
                    {
                        try
                        {
                            // Get the device name
                            mk[0].GetDisplayName(null, null, out string sMoniker);
                            DsName n = new DsName(GetFriendlyName(mk[0]), sMoniker);
                            sources.Add(n);
                            Marshal.ReleaseComObject(mk[0]);
                        }
                        catch
                        {
                            // The moniker is released here on failure; on success it is released
                            // once its names have been read into the DsName.
                            Marshal.ReleaseComObject(mk[0]);
                            throw;
                        }
                    }
                }
                finally
                {
                    // Released even when reading a moniker throws and the exception propagates.
                    Marshal.ReleaseComObject(capEnum);				
                }
                var devs = new DsName[sources.Count] ;
                sources.CopyTo(devs);

                return devs;
            }
            catch 
            {
                throw;
            }		
        }

        /// <summary>
        /// Each factory returns a new instance that binds its own filter. Nothing is cached, so two
        /// calls bind twice.
        /// </summary>
        public static ChorusAudioEffect CreateChorusAudioEffect()
        {
            ChorusAudioEffect fx = new ChorusAudioEffect();
            return fx;
        }

        public static CompressorAudioEffect CreateCompressorAudioEffect()
        {
            CompressorAudioEffect fx = new CompressorAudioEffect();
            return fx;
        }

        public static DistortionAudioEffect CreateDistortionAudioEffect()
        {
            DistortionAudioEffect fx = new DistortionAudioEffect();
            return fx;
        }

        public static EchoAudioEffect CreateEchoAudioEffect()
        {
            EchoAudioEffect fx = new EchoAudioEffect();
            return fx;
        }

        public static FlangerAudioEffect CreateFlangerAudioEffect()
        {
            FlangerAudioEffect fx = new FlangerAudioEffect();
            return fx;
        }

        public static GargleAudioEffect CreateGargleAudioEffect()
        {
            GargleAudioEffect fx = new GargleAudioEffect();
            return fx;
        }

        public static I3DL2ReverbAudioEffect CreateI3DL2ReverbAudioEffect()
        {
            I3DL2ReverbAudioEffect fx = new I3DL2ReverbAudioEffect();
            return fx;
        }

        public static ParamEqAudioEffect CreateParamEqAudioEffect()
        {
            ParamEqAudioEffect fx = new ParamEqAudioEffect();
            return fx;
        }

        public static WavesReverbAudioEffect CreateWavesReverbAudioEffect()
        {
            WavesReverbAudioEffect fx = new WavesReverbAudioEffect();
            return fx;
        }

        /// <summary>
        /// Accepts any moniker display name, such as the DisplayName of a DsName returned by
        /// GetDevicesOfCat, which the DsName overload forwards.
        /// </summary>
        private static AudioEffect CreateAudioEffect(string displayName)
        {
            AudioEffect fx = new AudioEffect(displayName);
            return fx;
        }

        private static AudioEffect CreateAudioEffect(DsName name)
        {
            return CreateAudioEffect(name.DisplayName);
        }

       
        /// <summary>
        /// Moniker display names for the effects the factories create. Each ends with the same GUID
        /// as DmoCategory.AudioEffect and is passed by one subclass constructor to bind its filter.
        /// </summary>
        internal const string  Chorus          = "@device:dmo:{EFE6629C-81F7-4281-BD91-C9D604A95AF6}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  Compressor      = "@device:dmo:{EF011F79-4000-406D-87AF-BFFB3FC39D57}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  Distortion      = "@device:dmo:{EF114C90-CD1D-484E-96E5-09CFAF912A21}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  Echo            = "@device:dmo:{EF3E932C-D40B-4F51-8CCF-3F98F1B29D5D}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  Flanger         = "@device:dmo:{EFCA3D92-DFD8-4672-A603-7420894BAD98}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  Gargle          = "@device:dmo:{DAFD8210-5711-4B91-9FE3-F75B7AE279BF}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  I3DL2Reverb     = "@device:dmo:{EF985E71-D5C7-42D4-BA4D-2D073E2E96F4}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  ParamEq         = "@device:dmo:{120CED89-3BF4-4173-A132-3CB406CF3231}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
        internal const string  WavesReverb     = "@device:dmo:{87FC0268-9A55-4360-95AA-004A1D9DE26C}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";

        nint InputFormat
        {
            get
            { return inputFormat; }
            set
            { inputFormat = value; }
        }

        /// <summary>
        /// Takes the DMO's first offered input type (index 0), sets it on stream 0 unchanged and
        /// records its format pointer. Call it before SetOutputFormat.
        /// </summary>
        void SetInputFormat()
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            const int cStreamIndex = 0;
            const int cTypeIndex = 0; //0 to "n" is ok
            WinApi.AMMediaType mt = new WinApi.AMMediaType();

            dmo.GetInputType(cStreamIndex, cTypeIndex, mt);
            AudioCompressionManager.GetWaveFormat(mt.pbFormat);

            WinApi.DMOInputStreamInfo dmosi = new WinApi.DMOInputStreamInfo();
            dmo.GetInputStreamInfo(cStreamIndex, out dmosi);

            // A DMO accepts data only after both its input and output types are set.
            // DMOSetType.None applies the type rather than only testing it.
            dmo.SetInputType(cStreamIndex, mt, WinApi.DMOSetType.None);

            inputFormat = mt.pbFormat;
        }

        /// <summary>
        /// The output types a DMO offers can depend on its input type, which is why every routine
        /// here sets the input first. Call this after SetInputFormat.
        /// </summary>
        void SetOutputFormat()
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            const int cStreamIndex = 0;
            const int cTypeIndex = 0; //0 to "n" is ok
            WinApi.AMMediaType mt = new WinApi.AMMediaType();

            dmo.GetOutputType(cStreamIndex, cTypeIndex, mt);
            dmo.SetOutputType(cStreamIndex, mt, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mt.pbFormat);

            outputFormat = mt.pbFormat;
        }

        nint OutputFormat
        {
            get
            { return outputFormat; }
            set
            { outputFormat = value; }
        }

        /// <summary>
        /// Walks input type indexes from 0 upward, passing each format block to GetWaveFormat,
        /// until GetInputType returns anything other than 0. For example, a DMO offering three
        /// types yields 0 for indexes 0, 1 and 2 and stops at 3.
        /// </summary>
        void GetSupportedInputFormats()
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            const int cStreamIndex  = 0;
            const int cTypeIndexMin = 0;

            WinApi.AMMediaType mt = new WinApi.AMMediaType();

            int hr = 0;
            int TypeIndex = cTypeIndexMin;

            while (hr == 0)
            {
                hr = dmo.GetInputType(cStreamIndex, TypeIndex, mt);
                if (hr == 0)
                {
                    AudioCompressionManager.GetWaveFormat(mt.pbFormat);
                }
                
                TypeIndex++;
            }
        }

        /// <summary>
        /// Same walk as GetSupportedInputFormats, over the output types of stream 0.
        /// </summary>
        void GetSupportedOutputFormats()
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            const int cStreamIndex  = 0;
            const int cTypeIndexMin = 0;

            WinApi.AMMediaType mt = new WinApi.AMMediaType();

            int hr = 0;
            int TypeIndex = cTypeIndexMin;

            while (hr == 0)
            {
                hr = dmo.GetOutputType(cStreamIndex, TypeIndex, mt);
                if (hr == 0)
                {
                    AudioCompressionManager.GetWaveFormat(mt.pbFormat);
                }
                TypeIndex++;
            }
        }

        /// <summary>
        /// Copies the whole array into a new MediaBuffer and queues it on input stream 0 with no
        /// flags or timestamps. Returns true only when the call returns 0.
        /// </summary>
        bool ProcessInput(nint format, byte[] data)
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            MediaBuffer mediabuffer = new MediaBuffer(data.Length);
            mediabuffer.LoadData(data, data.Length);

            return (dmo.ProcessInput(0, mediabuffer, 0, 0, 0) == 0);
        }

        /// <summary>
        /// The output buffer's capacity is the length of the array passed in. Afterwards data is
        /// replaced by a new array sized to the buffer's Length, even when the call fails. If the
        /// buffer reports 3528 bytes after a 4000-byte request, data becomes a 3528-byte array.
        /// </summary>
        bool ProcessOutput(ref nint format, ref byte[] data)
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(filter);

            int prdwStatus;

            var outputBuffer = new WinApi.DMOOutputDataBuffer();
            outputBuffer.dwStatus = WinApi.DMOOutputDataBufferFlags.None;

            MediaBuffer mediabuffer = new MediaBuffer(data.Length);
            outputBuffer.pBuffer = mediabuffer;

            var outputBuffers = new WinApi.DMOOutputDataBuffer[] { outputBuffer };

            int hr = dmo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, outputBuffers, out prdwStatus);

            byte[] DataBuffer = new byte[mediabuffer.Length];
            mediabuffer.RetrieveData(DataBuffer, 0);

            data = DataBuffer;

            return (hr == 0);
        }

        /// <summary>
        /// True when the filter implements IMediaObjectInPlace. ProcessInPlace depends on that
        /// interface, so check this first.
        /// </summary>
        public bool HasProcessInPlace
        {
            get
            {
                return filter is WinApi.IMediaObjectInPlace;
            }
        }

        /// <summary>
        /// Every call resets stream 0 to the DMO's first input and output types and then processes
        /// the array in place, overwriting its bytes. Returns true when Process returns 0.
        /// </summary>
        public bool ProcessInPlace(nint format, byte[] data)
        {
            return AudioEffect.ProcessDMO(this.filter, data) == 0;
        }

        /// <summary>
        /// Behaves exactly as ProcessInPlace. The array is changed in place and the reference
        /// itself is not reassigned.
        /// </summary>
        bool ProcessInPlaceUnsupportedFormat(nint format, ref byte[] data)
        {
            return AudioEffect.ProcessDMO(this.filter, data) == 0; ;
        }

        /// <summary>
        /// Built once: reads the parameter count, then for each index fetches its info and text and
        /// wraps it in a typed DmoParam chosen by its type. If the filter lacks IMediaParamInfo, an
        /// empty array is returned and _params stays null, so the check repeats on the next read.
        /// </summary>
        public DmoParam[] Params
        {
            get
            {
                if (_params == null)
                {
                    if (!(filter is WinApi.IMediaParamInfo pInfo))
                    {
                        return new DmoParam[0];
                    }

                    // May be null when the filter lacks IMediaParams; the typed wrappers receive
                    // it as given.
                    var pSet = filter as WinApi.IMediaParams;
                    DmoError.ThrowExceptionForHR(pInfo.GetParamCount(out int count));
                    _params = new DmoParam[count];

                    for (int i = 0; i < count; i++)
                    {
                        DmoError.ThrowExceptionForHR(pInfo.GetParamInfo(i, out WinApi.ParamInfo paramInfo));
                        // The text block is CoTaskMem memory and is freed right after parsing,
                        // even if parsing throws.
                        DmoError.ThrowExceptionForHR(pInfo.GetParamText(i, out IntPtr ip));
                        string paramName, paramUnits;
                        string[] paramEnum;

                        try
                        {
                            ParseParamText(ip, out paramName, out paramUnits, out paramEnum);
                        }
                        finally
                        {
                            Marshal.FreeCoTaskMem(ip);
                        }

                        // MAX gets a plain DmoParam with an empty string. A type value outside
                        // these five cases leaves its slot null.
                        switch (paramInfo.mpType)
                        {
                            case WinApi.MPType.BOOL:
                                _params[i] = new DmoBoolParam(paramInfo.szLabel, pSet, i, paramInfo);
                                break;
                            case WinApi.MPType.ENUM:
                                _params[i] = new DmoEnumParam(paramInfo.szLabel, paramEnum, pSet, i, paramInfo);
                                break;
                            case WinApi.MPType.FLOAT:
                                _params[i] = new DmoFloatParam(paramInfo.szLabel, pSet, i, paramInfo);
                                break;
                            case WinApi.MPType.INT:
                                _params[i] = new DmoIntParam(paramInfo.szLabel, pSet, i, paramInfo);
                                break;
                            case WinApi.MPType.MAX:
                                _params[i] = new DmoParam(paramInfo.szLabel, "");
                                break;
                        }
                    }
                }
                return _params;
            }
        }

        /// <summary>
        /// The block holds consecutive null-terminated UTF-16 strings: name, units, then
        /// enumeration labels, ended by an empty string. Each step advances (Length + 1) * 2 bytes
        /// to skip a string and its 2-byte terminator. For the strings Mode, empty units, Off, On
        /// and an empty terminator, the name moves 10 bytes and the units 2. The labels Off and On
        /// are then counted, giving 2.
        /// </summary>
        private static void ParseParamText(IntPtr ip, out string ParamName, out string ParamUnits, out string[] ParamEnum)
        {
            int i = 0;
            string s;

            s = Marshal.PtrToStringAuto(ip);
            ParamName = Marshal.PtrToStringUni(ip);

            ip += (ParamName.Length + 1) * 2;
            ParamUnits = Marshal.PtrToStringUni(ip);

            ip += (ParamUnits.Length + 1) * 2;

            IntPtr TempIntPtr = ip;

            // A first pass only counts labels until a zero character marks the empty terminating
            // string. The second pass, from the same start, reads them into the sized array.
            while (Marshal.ReadInt16(TempIntPtr) != 0)
            {
                s = Marshal.PtrToStringUni(TempIntPtr);
                TempIntPtr += (s.Length + 1) * 2;
                i++;
            }

            ParamEnum = new string[i];

            for (int j = 0; j < i; j++)
            {
                ParamEnum[j] = Marshal.PtrToStringUni(ip);
                ip += (ParamEnum[j].Length + 1) * 2;
            }
        }

        /// <summary>
        /// Shows audio effect property page.
        /// </summary>
        /// <param name="parent">Parent window.</param>
        /// <returns>true if the function succeeds, false if the function fails.</returns>
        bool ShowPropertyPage(nint parent)
        {
            // GetPropertyPage also returns 0 when the filter offers no property pages, so true
            // does not mean a page was shown.
            return AudioEffect.GetPropertyPage(parent, this.filter) == 0;
        }


        /// <summary>
        /// Parses the display name into a moniker through a new bind context and binds it to
        /// IBaseFilter. The bind context and moniker are released in finally, while the returned
        /// filter goes to the caller. Failures from CreateBindCtx or MkParseDisplayName throw via
        /// ThrowExceptionForHR.
        /// </summary>
        private static WinApi.IBaseFilter CreateFilter(string displayName)
		{
			WinApi.IBaseFilter filter = null;
			IBindCtx bindCtx = null;
			IMoniker moniker = null;
			try
			{
				Marshal.ThrowExceptionForHR(WinApi.CreateBindCtx(0, out bindCtx));
				int eaten;
				Marshal.ThrowExceptionForHR(WinApi.MkParseDisplayName(bindCtx, displayName, out eaten, out moniker));

                Guid baseFilterGuid = typeof(WinApi.IBaseFilter).GUID;
				Object objRef;
				moniker.BindToObject(bindCtx, null, ref baseFilterGuid, out objRef);
				filter = (WinApi.IBaseFilter)objRef;
			}
			finally
			{
				if (bindCtx != null)
				{
					Marshal.ReleaseComObject(bindCtx);
				}
				if (moniker != null)
				{
					Marshal.ReleaseComObject(moniker);
				}
			}
			return filter;
		}

        private const int DMO_E_NO_MORE_ITEMS = -2147220986;

        /// <summary>
        /// Returns 0 without showing anything when the filter lacks ISpecifyPropertyPages.
        /// Otherwise it returns the GetPages result and, on success, opens a property frame for the
        /// filter with those pages.
        /// </summary>
        private static int GetPropertyPage(IntPtr parent, WinApi.IBaseFilter filter)
        {
            var dmoPages = filter as WinApi.ISpecifyPropertyPages;

            if (dmoPages == null)
            {
                return 0;
            }

            int hr = dmoPages.GetPages(out var DmoPages);

            if (hr == 0)
            {
                try
                {
                    Object[] pAudioEffect = new Object[1];
                    pAudioEffect[0] = filter;

                    WinApi.OleCreatePropertyFrame(parent, 0, 0, null, pAudioEffect.Length, pAudioEffect, DmoPages.cElems, DmoPages.pElems, 0, 0, IntPtr.Zero);
                }
                finally
                {
                    // The page array from GetPages is CoTaskMem memory owned by the caller, freed
                    // once the frame call returns.
                    Marshal.FreeCoTaskMem(DmoPages.pElems);
                }
            }

            return hr;
        }
        /// <summary>
        /// Sets stream 0 to the DMO's first input and output types and frees both format blocks
        /// after both types are set. It then pins the array, runs IMediaObjectInPlace.Process over
        /// all of it and returns its HRESULT.
        /// </summary>
        private static int ProcessDMO(WinApi.IBaseFilter pEcho, byte[] data)
        {
            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(pEcho);
            dmo.GetStreamCount(out int cinStreams, out int coutStreams);

            var mtil = new WinApi.AMMediaType();

            dmo.GetInputType(0, 0, mtil);

            dmo.GetInputStreamInfo(0, out WinApi.DMOInputStreamInfo dmosi);

            dmo.SetInputType(0, mtil, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtil.pbFormat);

            var mtol = new WinApi.AMMediaType();

            dmo.GetOutputType(0, 0, mtol);
            dmo.SetOutputType(0, mtol, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtol.pbFormat);

            Marshal.FreeCoTaskMem(mtil.pbFormat);
            Marshal.FreeCoTaskMem(mtol.pbFormat);

            // Null when the filter lacks IMediaObjectInPlace, in which case the next line throws
            // NullReferenceException; HasProcessInPlace tests for this.
            var dmoinplace = dmo as WinApi.IMediaObjectInPlace;

            dmoinplace.GetLatency(out long latency);

            // Pinned so the garbage collector cannot move the array while native code writes to
            // it; the handle is freed in finally.
            GCHandle hData = GCHandle.Alloc(data, GCHandleType.Pinned);

            try
            {
                IntPtr pData = hData.AddrOfPinnedObject();
                var mask = WinApi.DMOInplaceProcess.Normal;
                int hr = dmoinplace.Process(data.Length, pData, 0, mask);
                return hr;
            }
            finally
            {
                hData.Free();
            }
        }

        /// <summary>
        /// Creates the filter from the display name and sets the first input and output types. It
        /// then reads the WAV data of fileName in 4000-byte steps, pushes each chunk through
        /// ProcessInput and one ProcessOutput call, and appends the result to fileName plus .wav.
        /// offsetBytes advances by 4000 each pass (0, 4000, 8000, ...) regardless of how many bytes
        /// came back. The loop ends when a read returns an empty array.
        /// </summary>
        private static void EncodeDMO(string DmoId, string fileName)
        {
            WinApi.IBaseFilter pEcho = CreateFilter(DmoId);

            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(pEcho);
            dmo.GetStreamCount(out int cinStreams, out int coutStreams);

            var mtil = new WinApi.AMMediaType();

            dmo.GetInputType(0, 0, mtil);

            dmo.GetInputStreamInfo(0, out WinApi.DMOInputStreamInfo dmosi);

            dmo.SetInputType(0, mtil, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtil.pbFormat);

            var mtol = new WinApi.AMMediaType();

            dmo.GetOutputType(0, 0, mtol);
            dmo.SetOutputType(0, mtol, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtol.pbFormat);

            dmo.GetOutputSizeInfo(0, out int outInitialBuffSize, out int outMaxBuffSize);

            WaveReader wr = new WaveReader(System.IO.File.OpenRead(fileName));
            // The file's own format is read and freed at once. The DMO's first input type is used
            // instead, and the writer's header comes from the DMO's output format.
            Marshal.FreeHGlobal(wr.ReadFormat());

            WaveWriter ww = new WaveWriter(System.IO.File.Create(fileName + ".wav"), AudioCompressionManager.FormatBytes(mtol.pbFormat));

            int offsetBytes = 0;
            int readBytes   = 4000;

            try
            {
            while (true)
            {
                byte[] InputBuffer = wr.ReadDataInBytes(offsetBytes, readBytes);
                offsetBytes += readBytes;
                if (InputBuffer.Length == 0)
                    break;

                MediaBuffer mediabuffer = new MediaBuffer(InputBuffer.Length);
                mediabuffer.LoadData(InputBuffer, InputBuffer.Length);

                dmo.ProcessInput(0, mediabuffer, 0, 0, 0);

                var outputBuffer = new WinApi.DMOOutputDataBuffer();
                outputBuffer.dwStatus = WinApi.DMOOutputDataBufferFlags.None;

                // Each chunk gets one output buffer with the same capacity as the chunk it came
                // from.
                MediaBuffer mediabuffer2 = new MediaBuffer(InputBuffer.Length);
                outputBuffer.pBuffer = mediabuffer2;

                var outputBuffers = new WinApi.DMOOutputDataBuffer[] { outputBuffer };
                dmo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, outputBuffers, out int prdwStatus);

                byte[] DataBuffer = new byte[mediabuffer2.Length];
                mediabuffer2.RetrieveData(DataBuffer, 0);

                ww.WriteData(DataBuffer);
            }
            }
            finally
            {
                wr.Close();
                ww.Close();
            }

        }

        /// <summary>
        /// Same pipeline as EncodeDMO except for the input type. The format block is built by hand
        /// as a WaveFormatEx with fixed fields, written into unmanaged memory and set on stream 0
        /// in place of the DMO's first offered type.
        /// </summary>
        private static void DecodeDMO(string DmoId, string fileName)
        {
            WinApi.IBaseFilter pEcho = CreateFilter(DmoId);

            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(pEcho);
            dmo.GetStreamCount(out int cinStreams, out int coutStreams);

            var mtil = new WinApi.AMMediaType();

            dmo.GetInputType(0, 0, mtil);

            dmo.GetInputStreamInfo(0, out WinApi.DMOInputStreamInfo dmosi);

            // Marks pbFormat as a WAVEFORMATEX block, so the DMO reads the structure written
            // below.
            mtil.formattype = FORMAT_WaveFormatEx;

            WinApi.WaveFormatEx wvin = new WinApi.WaveFormatEx();

            wvin.nAvgBytesPerSec = 500;
            wvin.nBlockAlign = 150;
            wvin.nChannels = 1;
            wvin.nSamplesPerSec = 8000;
            wvin.wBitsPerSample = 16;
            wvin.wFormatTag = 0x000A;
            wvin.cbSize = 46;

            // 64 bytes is the 18-byte WAVEFORMATEX header plus the 46 extra bytes declared in
            // cbSize.
            mtil.cbFormat = 64;
            mtil.bFixedSizeSamples = 1;
            mtil.lSampleSize = 150;

            // 150 bytes covers the 64-byte format block; the memory is freed once the input type
            // is set and read back.
            nint ip = Marshal.AllocHGlobal(150);
            // Zero-fills the block first, so the 46 extra bytes after the structure are zero
            // rather than whatever the allocation held.
            Marshal.Copy(new byte[150], 0, ip, 150);
            Marshal.StructureToPtr(wvin, ip, false);

            mtil.pbFormat = ip;

            try
            {
                dmo.SetInputType(0, mtil, WinApi.DMOSetType.None);

                AudioCompressionManager.GetWaveFormat(mtil.pbFormat);
            }
            finally
            {
                Marshal.FreeHGlobal(ip);
            }

            var mtol = new WinApi.AMMediaType();

            dmo.GetOutputType(0, 0, mtol);
            dmo.SetOutputType(0, mtol, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtol.pbFormat);

            dmo.GetOutputSizeInfo(0, out int outInitialBuffSize, out int outMaxBuffSize);

            WaveReader wr = new WaveReader(System.IO.File.OpenRead(fileName));
            Marshal.FreeHGlobal(wr.ReadFormat());

            WaveWriter ww = new WaveWriter(System.IO.File.Create(fileName + ".wav"), AudioCompressionManager.FormatBytes(mtol.pbFormat));

            int offsetBytes = 0;
            int readBytes   = 4000;

            while (true)
            {
                byte[] InputBuffer = wr.ReadDataInBytes(offsetBytes, readBytes);
                offsetBytes += readBytes;
                if (InputBuffer.Length == 0)
                    break;

                MediaBuffer mediabuffer = new MediaBuffer(InputBuffer.Length);
                mediabuffer.LoadData(InputBuffer, InputBuffer.Length);

                dmo.ProcessInput(0, mediabuffer, 0, 0, 0);

                var outputBuffer = new WinApi.DMOOutputDataBuffer();
                outputBuffer.dwStatus = WinApi.DMOOutputDataBufferFlags.None;

                MediaBuffer mediabuffer2 = new MediaBuffer(InputBuffer.Length);
                outputBuffer.pBuffer = mediabuffer2;

                var outputBuffers = new WinApi.DMOOutputDataBuffer[] { outputBuffer };
                dmo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, outputBuffers, out int prdwStatus);

                byte[] DataBuffer = new byte[mediabuffer2.Length];
                mediabuffer2.RetrieveData(DataBuffer, 0);

                ww.WriteData(DataBuffer);
            }

            wr.Close();
            ww.Close();

        }

        /// <summary>
        /// Same pipeline as EncodeDMO, but it takes the DMO as a DsName, for example one returned
        /// by GetDevicesOfCat, and binds its DisplayName.
        /// </summary>
        private static void ConvertDMO2(DsName DmoId, string fileName)
        {
            WinApi.IBaseFilter pEcho = CreateFilter(DmoId.DisplayName);

            WinApi.IMediaObject dmo = (WinApi.IMediaObject)(pEcho);
            dmo.GetStreamCount(out int cinStreams, out int coutStreams);

            var mtil = new WinApi.AMMediaType();

            dmo.GetInputType(0, 0, mtil);

            dmo.GetInputStreamInfo(0, out WinApi.DMOInputStreamInfo dmosi);

            dmo.SetInputType(0, mtil, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtil.pbFormat);

            var mtol = new WinApi.AMMediaType();

            dmo.GetOutputType(0, 0, mtol);
            dmo.SetOutputType(0, mtol, WinApi.DMOSetType.None);

            AudioCompressionManager.GetWaveFormat(mtol.pbFormat);

            dmo.GetOutputSizeInfo(0, out int outInitialBuffSize, out int outMaxBuffSize);

            WaveReader wr = new WaveReader(System.IO.File.OpenRead(fileName));
            Marshal.FreeHGlobal(wr.ReadFormat());

            WaveWriter ww = new WaveWriter(System.IO.File.Create(fileName + ".wav"), AudioCompressionManager.FormatBytes(mtol.pbFormat));

            int offsetBytes = 0;
            int readBytes = 4000;

            while (true)
            {
                byte[] InputBuffer = wr.ReadDataInBytes(offsetBytes, readBytes);
                offsetBytes += readBytes;
                if (InputBuffer.Length == 0)
                    break;

                MediaBuffer mediabuffer = new MediaBuffer(InputBuffer.Length);
                mediabuffer.LoadData(InputBuffer, InputBuffer.Length);

                dmo.ProcessInput(0, mediabuffer, 0, 0, 0);

                var outputBuffer = new WinApi.DMOOutputDataBuffer();
                outputBuffer.dwStatus = WinApi.DMOOutputDataBufferFlags.None;

                MediaBuffer mediabuffer2 = new MediaBuffer(InputBuffer.Length);
                outputBuffer.pBuffer = mediabuffer2;

                var outputBuffers = new WinApi.DMOOutputDataBuffer[] { outputBuffer };
                dmo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, outputBuffers, out int prdwStatus);

                byte[] DataBuffer = new byte[mediabuffer2.Length];
                mediabuffer2.RetrieveData(DataBuffer, 0);

                ww.WriteData(DataBuffer);
            }

            wr.Close();
            ww.Close();

        }
    }
}
