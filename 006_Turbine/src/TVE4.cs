/*
 * Wraps a native encoder object in a .NET Component. Each member passes the pointer m_Encoder to a
 * Module1 function. String arguments are copied into freshly allocated unmanaged buffers, which
 * are freed right after the call. A nonzero error code becomes an Exception whose message is the
 * NUL-terminated string at the pointer Module1.ep returns for that code. Most settings properties
 * call no per-field function: on every access they fetch a settings block pointer with Module1.eg
 * and read or write ints, floats, bit flags or inline strings at fixed byte offsets in it. The
 * encode entry points first run ValidateKey with the two key fields and return false without
 * encoding when it fails.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Turbine
{
	/// <summary>
	/// Deriving from Component lets the encoder sit in a container or designer, and routes disposal
	/// through the Dispose(bool) override below.
	/// </summary>
	public class TVE4 : Component
	{
        /// <summary>
        /// Every member dereferences or forwards this pointer without a null check, apart from
        /// Dispose. After Dispose or Release it is null, so later calls hand a null pointer to
        /// Module1.
        /// </summary>
        protected unsafe EncoderClass* m_Encoder;
        /// <summary>
        /// Both keys are kept as uint so the setters can test them against zero. ValidateKey casts
        /// them back to int, so a negative value round-trips unchanged, e.g. -1 is stored as
        /// 4294967295 and passed on as -1.
        /// </summary>
        protected uint m_Key1;
        protected uint m_Key2;

        /// <summary>
        /// The disposing flag only reaches base.Dispose. The native object is released whether or
        /// not this call comes from explicit disposal, which is what lets Release call
        /// Dispose(false) and still free it.
        /// </summary>
        protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (null != m_Encoder)
            {
                // The constant 1 is the fixed second argument on this release path.
                Module1.cf(m_Encoder, 1);
                // Clearing the pointer makes a second Dispose or Release skip the native call
                // instead of passing the same pointer to Module1.cf twice.
                m_Encoder = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The key check runs only once both keys are nonzero, and its result is discarded. For
        /// example, setting Key1 = 5 while Key2 is 0 only stores 5; setting Key2 = 7 afterwards
        /// stores 7 and then calls ValidateKey(5, 7). The encode methods repeat the check
        /// themselves.
        /// </summary>
        public int Key1 { set { m_Key1 = (uint)value; if (0 != m_Key2) ValidateKey(); } }
        public int Key2 { set { m_Key2 = (uint)value; if (0 != m_Key1) ValidateKey(); } }

        public unsafe string BinDirectory
        {
            get
            {
                // The returned pointer is read as a NUL-terminated string of 16-bit chars, and a
                // new managed copy is built on each get.
                string s = new string((char*)Module1.ee(m_Encoder)); return s;
            }
            set
            {
                // The unmanaged copy of value is freed as soon as Module1.ed returns, so that
                // buffer is valid only for the duration of the call.
                IntPtr ptr = Marshal.StringToHGlobalAuto(value); Module1.ed(m_Encoder, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool InfoOpen(string filename)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
            // This method returns true or throws and never returns false. The buffer is freed
            // before the error check, so it is released on both paths.
            int err = Module1.ez(m_Encoder, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool InfoSaveInputFrame(int frameTimeMs, string outputFilename, int jpegQuality)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(outputFilename);
            // The millisecond time is widened to ulong and the quality to uint without range
            // checks. A negative time such as -1 wraps to ulong.MaxValue, and a negative quality
            // wraps to a large uint.
            int err = Module1.fd(m_Encoder, (ushort*)ptr.ToPointer(), (ulong)frameTimeMs, (uint)jpegQuality); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool InfoSaveProcessedFrame(int frameTimeMs, string outputFilename, int jpegQuality)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(outputFilename);
            // Same conversions and error handling as InfoSaveInputFrame, but the call goes to
            // Module1.fe.
            int err = Module1.fe(m_Encoder, (ushort*)ptr.ToPointer(), (ulong)frameTimeMs, (uint)jpegQuality); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        public unsafe void InfoClose()
        {
            // There is no bool result here. Any nonzero code from Module1.fa is thrown with its
            // message string.
            int err = Module1.fa(m_Encoder);
            if (0 != err)
                throw new Exception(new string((char*)Module1.ep(err)));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool LoadSettings(string filename)
        {
            // Passing null for the reference file makes the two-argument overload send a null
            // pointer for it.
            bool success = LoadSettings(filename, null);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool LoadSettings(string filename, string referenceFilename)
        {
            // The default mask 0xffff has the low 16 bits set. Only the three-argument overload
            // lets a caller pass a narrower mask.
            bool success = LoadSettings(filename, referenceFilename, 0xffff);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadSettings(string filename, string referenceFilename, int mask)
        {
            IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
            IntPtr referenceFilenamePtr = IntPtr.Zero;
            // Both null and "" leave the reference pointer at IntPtr.Zero. Module1.eh then gets a
            // null pointer rather than an empty string, and the free below is skipped for it.
            if (null != referenceFilename && 0 != referenceFilename.Length)
                referenceFilenamePtr = Marshal.StringToHGlobalAuto(referenceFilename);
            else
                referenceFilenamePtr = IntPtr.Zero;
            int err;
            // The mask is reinterpreted as uint, so a negative int such as -1 arrives as
            // 0xFFFFFFFF.
            err = Module1.eh(m_Encoder, (ushort*)ptr.ToPointer(), (ushort*)referenceFilenamePtr.ToPointer(), (uint)mask);
            // Both buffers are freed before the error code is examined, so a thrown exception does
            // not leak them.
            Marshal.FreeHGlobal(ptr);
            if (referenceFilenamePtr != IntPtr.Zero)
                Marshal.FreeHGlobal(referenceFilenamePtr);
            bool success;
            // As with the other file operations, the result is either true or an exception.
            if (err == 0)
                success = true;
            else
                throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ResolveRelativeSettings(string referenceFilename)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(referenceFilename);
            // Same marshal, call, free and throw pattern as InfoOpen, using Module1.ea with the
            // reference file name.
            int err = Module1.ea(m_Encoder, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SaveSettings(string filename)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
            // Same pattern as InfoOpen. A nonzero code from Module1.ei is thrown with its message,
            // otherwise the method returns true.
            int err = Module1.ei(m_Encoder, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetOutputFile(string filename)
        {
            bool success;
            IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
            // Same pattern as InfoOpen, using Module1.em with the output file name.
            int err = Module1.em(m_Encoder, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        public unsafe void SetOutputMemory()
        {
            // The return value of Module1.en is ignored, so this call never throws from a native
            // error code.
            Module1.en(m_Encoder);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddMetadata(string name, string value)
        {
            IntPtr nameBytes = Marshal.StringToHGlobalAuto(name);
            IntPtr valueBytes = Marshal.StringToHGlobalAuto(value);
            bool success1;
            // Here the result convention is inverted compared with the file methods: nonzero means
            // success and zero means failure. The constant 1 is a fixed fourth argument.
            if (Module1.ej(m_Encoder, (ushort*)nameBytes.ToPointer(), (ushort*)valueBytes.ToPointer(), 1) != 0)
                success1 = true;
            else
                success1 = false;
            bool success = success1;
            // Both strings are freed before any throw, so the buffers are released whether or not
            // the call succeeded.
            Marshal.FreeHGlobal(valueBytes);
            Marshal.FreeHGlobal(nameBytes);
            // On failure no code comes back from the native call, so the message is always the one
            // for the fixed code -99.
            if (success)
                return true;
            else
                throw new Exception(new string((char*)Module1.ep(-99)));
        }

		public unsafe int AddCuePoint(int timeMs, string name, string type)
        {
            IntPtr nameBytes = Marshal.StringToHGlobalAuto(name);
            IntPtr typeBytes = Marshal.StringToHGlobalAuto(type);
            int index;
            // The time is widened to ulong, so a negative time wraps to a large unsigned value
            // rather than being clamped.
            index = Module1.ek(m_Encoder, (ulong)timeMs, (ushort*)nameBytes.ToPointer(), (ushort*)typeBytes.ToPointer());
            Marshal.FreeHGlobal(typeBytes);
            Marshal.FreeHGlobal(nameBytes);
            // A negative result means failure. Zero and above are valid indices, which the caller
            // passes to AddCuePointParam to attach parameters to that cue point.
            if (index < 0)
                throw new Exception(new string((char*)Module1.ep(-99)));
            // Indices come straight from Module1.ek, so they are only meaningful for this encoder
            // instance.
            return index;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddCuePointParam(int cuePointIndex, string paramName, string paramValue)
        {
            IntPtr paramNameBytes = Marshal.StringToHGlobalAuto(paramName);
            IntPtr paramValueBytes = Marshal.StringToHGlobalAuto(paramValue);
            bool success1;
            // The index is reinterpreted as uint, so a negative index such as -1 arrives as
            // 4294967295. As in AddMetadata, a nonzero native result means success.
            if (Module1.el(m_Encoder, (uint)cuePointIndex, (ushort*)paramNameBytes.ToPointer(), (ushort*)paramValueBytes.ToPointer()) != 0)
                success1 = true;
            else
                success1 = false;
            bool success = success1;
            Marshal.FreeHGlobal(paramValueBytes);
            Marshal.FreeHGlobal(paramNameBytes);
            // Failure has no specific code, so the fixed -99 message is used.
            if (!success)
                throw new Exception(new string((char*)Module1.ep(-99)));
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Encode(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence, [MarshalAs(UnmanagedType.U1)] bool encodeVideo)
        {
            // This overload and the shorter ones below all forward to the six-argument Encode.
            // Omitted flags default to true, and omitted times default to -1.
            bool success =  Encode(filename, sourceBeginMs, sourceEndMs, isLastSequence, encodeVideo, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Encode(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence)
        {
            bool success =  Encode(filename, sourceBeginMs, sourceEndMs, isLastSequence, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Encode(string filename, int sourceBeginMs, int sourceEndMs)
        {
            bool success =  Encode(filename, sourceBeginMs, sourceEndMs, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Encode(string filename, int sourceBeginMs)
        {
            // Omitting the end time passes -1, which the full overload turns into ulong.MaxValue.
            bool success =  Encode(filename, sourceBeginMs, -1, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Encode(string filename)
        {
            // Both times are -1. The full overload maps these to a begin of 0 and an end of
            // ulong.MaxValue.
            bool success =  Encode(filename, -1, -1, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Encode(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence, [MarshalAs(UnmanagedType.U1)] bool encodeVideo, [MarshalAs(UnmanagedType.U1)] bool encodeAudio)
        {
            bool success;
            // This is the only path that returns false: the key check failed and nothing is
            // encoded. Once the key is accepted, the method returns true or throws.
            if (!ValidateKey())
                success = false;
            else
            {
                ulong sourceEndMs1;
                // Any negative end time becomes ulong.MaxValue. For example, Encode("a", 1500)
                // sends begin 1500 and end 18446744073709551615, while an end of 9000 is sent
                // unchanged.
                if (sourceEndMs >= 0)
                    sourceEndMs1 = (ulong)sourceEndMs;
                else
                    sourceEndMs1 = ulong.MaxValue;
                int sourceBeginMs1;
                // Any negative begin time is clamped to 0 before it is widened to ulong, so -1 and
                // -500 both start at 0.
                if (sourceBeginMs >= 0)
                    sourceBeginMs1 = sourceBeginMs;
                else
                    sourceBeginMs1 = 0;
                IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
                int err;
                // The bool options are sent as 1 or 0 ints. The call returns a status code, which
                // is checked below.
                err = Module1.et(m_Encoder, (ushort*)ptr.ToPointer(), (ulong)sourceBeginMs1, sourceEndMs1, isLastSequence? 1 : 0, encodeVideo? 1 : 0, encodeAudio? 1 : 0);
                // The file name buffer is freed before the status check, so a throw does not leak
                // it.
                Marshal.FreeHGlobal(ptr);
                if (err == 0)
                    success = true;
                else
                    throw new Exception(new string((char*)Module1.ep(err)));
            }
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EncodeSequenceAudio(string audioFilename, int sourceBeginMs)
        {
            bool success;
            if (!ValidateKey())
                success = false;
            else
            {
                IntPtr ptr = Marshal.StringToHGlobalAuto(audioFilename);
                // Unlike Encode, the begin time is not clamped. It is cast straight to ulong, so
                // -1 wraps to ulong.MaxValue.
                int err = Module1.er(m_Encoder, (ushort*)ptr.ToPointer(), (ulong)sourceBeginMs); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            }
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeSequenceAudio(string audioFilename)
        {
            // The one-argument form starts at 0.
            bool success =  EncodeSequenceAudio(audioFilename, 0);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EncodeSequenceFrame(int durationUs, string imageFilename)
        {
            bool success;
            if (!ValidateKey())
                success = false;
            else
            {
                IntPtr ptr = Marshal.StringToHGlobalAuto(imageFilename);
                // The duration is passed as a plain int with no conversion. The key check above
                // gates this call just as it gates Encode.
                int err = Module1.es(m_Encoder, durationUs, (ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            }
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeAsync(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence, [MarshalAs(UnmanagedType.U1)] bool encodeVideo)
        {
            // These overloads mirror the Encode overloads: omitted flags default to true and
            // omitted times to -1, and all forward to the six-argument EncodeAsync.
            bool success =  EncodeAsync(filename, sourceBeginMs, sourceEndMs, isLastSequence, encodeVideo, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeAsync(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence)
        {
            bool success =  EncodeAsync(filename, sourceBeginMs, sourceEndMs, isLastSequence, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeAsync(string filename, int sourceBeginMs, int sourceEndMs)
        {
            bool success =  EncodeAsync(filename, sourceBeginMs, sourceEndMs, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeAsync(string filename, int sourceBeginMs)
        {
            bool success =  EncodeAsync(filename, sourceBeginMs, -1, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EncodeAsync(string filename)
        {
            // Both times default to -1, so the full overload sends a begin of 0 and an end of
            // ulong.MaxValue.
            bool success =  EncodeAsync(filename, -1, -1, true, true, true);
            return success;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EncodeAsync(string filename, int sourceBeginMs, int sourceEndMs, [MarshalAs(UnmanagedType.U1)] bool isLastSequence, [MarshalAs(UnmanagedType.U1)] bool encodeVideo, [MarshalAs(UnmanagedType.U1)] bool encodeAudio)
        {
            bool success;
            // The key check, the clamping of negative times and the error handling all match
            // Encode. Only the native call differs.
            if (!ValidateKey())
                success = false;
            else
            {
                ulong sourceEndMs1;
                if (sourceEndMs >= 0)
                    sourceEndMs1 = (ulong)sourceEndMs;
                else
                    sourceEndMs1 = ulong.MaxValue;
                int sourceBeginMs1;
                if (sourceBeginMs >= 0)
                    sourceBeginMs1 = sourceBeginMs;
                else
                    sourceBeginMs1 = 0;
                IntPtr ptr = Marshal.StringToHGlobalAuto(filename);
                int err;
                // A zero code here only means the call itself succeeded. The outcome afterwards is
                // read through EncodeAsyncIsEncoding and EncodeAsyncResult.
                err = Module1.eu(m_Encoder, (ushort*)ptr.ToPointer(), (ulong)sourceBeginMs1, sourceEndMs1, isLastSequence? 1 : 0, encodeVideo? 1 : 0, encodeAudio? 1 : 0);
                Marshal.FreeHGlobal(ptr);
                if (err == 0)
                    success = true;
                else
                    throw new Exception(new string((char*)Module1.ep(err)));
            }
            return success;
        }

        /// <summary>
        /// This value is written directly into the encoder object at byte offset 4220, not into the
        /// settings block. It is write-only and is not checked against any range.
        /// </summary>
        public int EncodeAsyncPriority { set { unsafe { *(int*)((byte*)m_Encoder + 4220) = value; } } }
        /// <summary>
        /// Any nonzero return from Module1.ew reads as true.
        /// </summary>
        public bool EncodeAsyncIsEncoding { [return: MarshalAs(UnmanagedType.U1)] get { unsafe { bool success; if (Module1.ew(m_Encoder) != 0) success = true; else success = false; return success; } } }
        /// <summary>
        /// The raw code is returned as is. The string form is available through
        /// EncodeAsyncResultString.
        /// </summary>
        public int EncodeAsyncResult { get { unsafe { int result = Module1.ey(m_Encoder); return result; } } }
        /// <summary>
        /// A zero code gives null rather than an empty string. Any other code gives the same
        /// message string the throwing methods use.
        /// </summary>
        public string EncodeAsyncResultString { get { unsafe { string result; int err = Module1.ey(m_Encoder); if (err != 0) result = new string((char*)Module1.ep(err)); else result = null; return result; } } }

        public unsafe void EncodeAsyncAbort()
        {
            // The return value of Module1.ex is ignored, so this method neither reports nor throws
            // errors.
            Module1.ex(m_Encoder);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EncodeFlush()
        {
            bool success;
            // There is no key check here. A nonzero code is thrown, otherwise the method returns
            // true.
            int err = Module1.ev(m_Encoder); if (err == 0) success = true; else throw new Exception(new string((char*)Module1.ep(err)));
            return success;
        }

        public string OutputFormat
        {
            get
            {
                unsafe
                {
                    // Reading goes through Transport, so the result is always "SWF", "FLV" or
                    // "ISO". It comes from the settings int at offset 2392, not from anything
                    // Module1.ef keeps.
                    string s = Transport;
                    return s;
                }
            }
            set
            {
                unsafe
                {
                    // Only the first character decides, ignoring case. "s" sends 1, "f" sends 0,
                    // "m" or "i" sends 3, and "r" sends 2. Any other letter throws with the -20
                    // message. An empty string throws IndexOutOfRangeException and null throws
                    // NullReferenceException, both before Module1.ef is called.
                    if (value[0] == 's' || value[0] == 'S')
                        Module1.ef(m_Encoder, 1);
                    else if (value[0] == 'f' || value[0] == 'F')
                        Module1.ef(m_Encoder, 0);
                    else if (value[0] == 'm' || value[0] == 'M' || value[0] == 'i' || value[0] == 'I')
                        Module1.ef(m_Encoder, 3);
                    else if (value[0] == 'r' || value[0] == 'R')
                        Module1.ef(m_Encoder, 2);
                    else
                        throw new Exception(new string((char*)Module1.ep(-20)));
                }
            }
        }

        /// <summary>
        /// The getter maps 1 to "SWF", 0 to "FLV", and every other value to "ISO", so a stored 2
        /// also reads back as "ISO". The setter writes offset 2392 directly: "s" gives 1, "f" gives
        /// 0, and anything else, including "r", gives 3.
        /// </summary>
        public string Transport { get { unsafe { string s; AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); if (*(int*)((byte*)settings + 2392) == 1) s = "SWF"; else if (*(int*)((byte*)settings + 2392) == 0) s = "FLV"; else s = "ISO"; return s; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); if (value[0] == 's' || value[0] == 'S') *(int*)((byte*)settings + 2392) = 1; else if (value[0] == 'f' || value[0] == 'F') *(int*)((byte*)settings + 2392) = 0; else *(int*)((byte*)settings + 2392) = 3; } } }
        /// <summary>
        /// The value is stored as float seconds. Setting 2500 stores 2.5f and reading gives 2.5 *
        /// 1000 = 2500. The int cast truncates toward zero, so float rounding can make a read-back
        /// one less than the value written.
        /// </summary>
        public int OutputExportFrameJPEGTimeMs { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = (int)(*(float*)((byte*)settings + 2396) * 1000d); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(float*)((byte*)settings + 2396) = (float)((float)value / 1000d); } } }
        /// <summary>
        /// This is a plain int at offset 2400 with no clamping. The Info frame-saving methods take
        /// their quality as a separate argument instead of reading this field.
        /// </summary>
        public int OutputExportFrameJPEGQuality { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 2400); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 2400) = value; } } }
        /// <summary>
        /// This and the following plain fields each re-fetch the settings pointer from Module1.eg
        /// on every get or set, so nothing is cached in the managed object.
        /// </summary>
        public float VideoFrameRate { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); float result = *(float*)((byte*)settings + 304); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(float*)((byte*)settings + 304) = value; } } }
        public float VideoRelativeFrameRate { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); float result = *(float*)((byte*)settings + 308); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(float*)((byte*)settings + 308) = value; } } }
        /// <summary>
        /// Width and height are adjacent ints at offsets 292 and 296, and no validation is done on
        /// either side.
        /// </summary>
        public int VideoWidth { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 292); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 292) = value; } } }
        public int VideoHeight { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 296); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 296) = value; } } }
        public float VideoRelativeSize { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); float result = *(float*)((byte*)settings + 300); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(float*)((byte*)settings + 300) = value; } } }
        /// <summary>
        /// The string goes through Module1.fk and Module1.fj with the settings pointer, so no
        /// offset for it appears in this class.
        /// </summary>
        public string VideoMethod { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)Module1.fk(settings)); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); Module1.fj((ushort*)ptr.ToPointer(), settings); Marshal.FreeHGlobal(ptr); } } }
        public int VideoBitRate { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 316); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 316) = value; } } }
        public int VideoQuantizer { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 320); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 320) = value; } } }
        /// <summary>
        /// The absolute intra period is an int at 328, and the relative one that follows is a
        /// separate float at 332. Setting one does not touch the other here.
        /// </summary>
        public int VideoIntraFramePeriod { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 328); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 328) = value; } } }
        public float VideoRelativeIntraFramePeriod { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); float result = *(float*)((byte*)settings + 332); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(float*)((byte*)settings + 332) = value; } } }
        public int VideoBufferTimeMs { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 324); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 324) = value; } } }
        /// <summary>
        /// Any nonzero stored int reads as true, and the setter stores exactly 1 or 0.
        /// </summary>
        public bool VideoDeblocking { [return: MarshalAs(UnmanagedType.U1)] get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); bool result; if (0 != *(int*)((byte*)settings + 1824)) result = true; else result = false; return result; } } [param: MarshalAs(UnmanagedType.U1)] set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1824) = value? 1 : 0; } } }
        /// <summary>
        /// The int at 1828 holds several flags. This property owns bit 0, and VideoLastFrameIntra
        /// owns bit 1. The read-modify-write keeps the other bits, because &amp; -2 clears only bit
        /// 0.
        /// </summary>
        public bool VideoSmoothing { [return: MarshalAs(UnmanagedType.U1)] get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); bool result; if (0 != (*(int*)((byte*)settings + 1828) & 1)) result = true; else result = false; return result; } } [param: MarshalAs(UnmanagedType.U1)] set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); if (value) *(int*)((byte*)settings + 1828) = *(int*)((byte*)settings + 1828) | 1; else *(int*)((byte*)settings + 1828) = *(int*)((byte*)settings + 1828) & -2; } } }
        /// <summary>
        /// The crop fields are laid out left 348, right 352, top 356, bottom 360, so top and right
        /// are not in property order.
        /// </summary>
        public int VideoCropAreaLeft { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 348); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 348) = value; } } }
        public int VideoCropAreaTop { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 356); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 356) = value; } } }
        public int VideoCropAreaRight { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 352); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 352) = value; } } }
        public int VideoCropAreaBottom { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 360); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 360) = value; } } }
        public int VideoNoiseReduction { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 364); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 364) = value; } } }
        /// <summary>
        /// Only an int code is stored at offset 344. The text is converted to that code by
        /// Module1.ff when set, and back to text by Module1.fg when read, so a read returns
        /// Module1.fg's string rather than the one that was set.
        /// </summary>
        public string VideoDeInterlace { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)Module1.fg(*(int*)((byte*)settings + 344))); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); *(int*)((byte*)settings + 344) = Module1.ff((ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); } } }
        public int VideoGamma { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1804); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1804) = value; } } }
        public int VideoContrast { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1808); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1808) = value; } } }
        public int VideoBrightness { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1812); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1812) = value; } } }
        public int VideoBlackRestore { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1816); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1816) = value; } } }
        public int VideoWhiteRestore { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1820); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1820) = value; } } }
        /// <summary>
        /// Same pattern as VideoDeInterlace, using the int at offset 264 converted through
        /// Module1.fh and Module1.fi.
        /// </summary>
        public string VideoMotionEstimation { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)Module1.fi(*(int*)((byte*)settings + 264))); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); *(int*)((byte*)settings + 264) = Module1.fh((ushort*)ptr.ToPointer()); Marshal.FreeHGlobal(ptr); } } }
        /// <summary>
        /// This is bit 1 of the shared flag int at 1828. The &amp; -3 clears only that bit, leaving
        /// VideoSmoothing's bit 0 as it was.
        /// </summary>
        public bool VideoLastFrameIntra { [return: MarshalAs(UnmanagedType.U1)] get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); bool result; if (0 != (*(int*)((byte*)settings + 1828) & 2)) result = true; else result = false; return result; } } [param: MarshalAs(UnmanagedType.U1)] set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); if (value) *(int*)((byte*)settings + 1828) = *(int*)((byte*)settings + 1828) | 2; else *(int*)((byte*)settings + 1828) = *(int*)((byte*)settings + 1828) & -3; } } }
        /// <summary>
        /// The string lives inline in the settings block. The setter copies at most 452 UTF-16
        /// units through llStrCopyMaxW, so longer values are cut there. The getter reads the inline
        /// buffer up to its first NUL.
        /// </summary>
        public unsafe string VideoFx { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)((byte*)settings + 368)); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); Module1.llStrCopyMaxW((ushort*)((byte*)settings + 368), (ushort*)ptr.ToPointer(), 452); Marshal.FreeHGlobal(ptr); } } }
        /// <summary>
        /// Inline string buffer at its own offset, with a 260-unit copy limit.
        /// </summary>
        public unsafe string VideoImageOverlay { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)((byte*)settings + 1272)); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); Module1.llStrCopyMaxW((ushort*)((byte*)settings + 1272), (ushort*)ptr.ToPointer(), 260); Marshal.FreeHGlobal(ptr); } } }
        /// <summary>
        /// The overlay alignment, the alpha that follows and the overlay path string are stored
        /// independently, and no setter checks the ranges.
        /// </summary>
        public int VideoImageOverlayAlignX { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1792); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1792) = value; } } }
        public int VideoImageOverlayAlignY { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1796); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1796) = value; } } }
        public int VideoImageOverlayAlpha { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1800); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1800) = value; } } }
        /// <summary>
        /// The audio ints at 1836 to 1848 are plain fields that take any value.
        /// </summary>
        public int AudioSamplingRate { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1836); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1836) = value; } } }
        public int AudioChannels { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1840); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1840) = value; } } }
        public int AudioADPCMBits { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1844); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1844) = value; } } }
        public int AudioMP3BitRate { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 1848); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 1848) = value; } } }
        /// <summary>
        /// This is bit 0 of the int at 1852, set with | 1 and cleared with &amp; -2, so any other
        /// bits in that int are kept.
        /// </summary>
        public bool AudioMP3ABR { [return: MarshalAs(UnmanagedType.U1)] get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); bool result; if (0 != (*(int*)((byte*)settings + 1852) & 1)) result = true; else result = false; return result; } } [param: MarshalAs(UnmanagedType.U1)] set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); if (value) *(int*)((byte*)settings + 1852) = *(int*)((byte*)settings + 1852) | 1; else *(int*)((byte*)settings + 1852) = *(int*)((byte*)settings + 1852) & -2; } } }
        /// <summary>
        /// Inline string buffer with a 260-unit copy limit.
        /// </summary>
        public unsafe string AudioMixTrack { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); string result = new string((char*)((byte*)settings + 1864)); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); IntPtr ptr = Marshal.StringToHGlobalAuto(value); Module1.llStrCopyMaxW((ushort*)((byte*)settings + 1864), (ushort*)ptr.ToPointer(), 260); Marshal.FreeHGlobal(ptr); } } }
        /// <summary>
        /// The percentages at 2384 and 2388 are stored as given, without clamping to 0 to 100.
        /// </summary>
        public int AudioMixTrackPercentage { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 2384); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 2384) = value; } } }
        public int AudioMasterVolumePercentage { get { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); int result = *(int*)((byte*)settings + 2388); return result; } } set { unsafe { AudioVideoEncoderClass.avsettings *settings = Module1.eg(m_Encoder); *(int*)((byte*)settings + 2388) = value; } } }

        /// <summary>
        /// Any nonzero native result counts as a valid key. The uint keys are cast back to int for
        /// the call, and zero keys are passed as they are.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		protected unsafe bool ValidateKey() { bool success; if (Module1.eq(m_Encoder, (int)m_Key1, (int)m_Key2) != 0) success = true; else success = false; return success; }

        /// <summary>
        /// This is an explicit release for callers that do not use IDisposable. It frees the native
        /// encoder at once, because Dispose ignores the disposing flag for that step.
        /// </summary>
        public void Release()
        {
            // The object is taken off the finalization queue before the native release.
            GC.SuppressFinalize(this);
            // Passing false still runs Module1.cf and clears m_Encoder, and base.Dispose receives
            // false.
            Dispose(false);
        }
	}
}
