/*
 * Declares winmm multimedia-file I/O constants, the `MMIOINFO` and `MMCKINFO` structures, and two
 * P/Invoke entry points. They let a custom I/O procedure be registered under a four-character
 * code, with that code built from a string by `mmioStringToFOURCC`. No logic lives here; callers
 * combine these flags and structures when talking to winmm.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    class MmioHelper
    {
        #region helper declarations

        public const Int32 SEEK_SET = 0; // seek to an absolute position
        public const Int32 SEEK_CUR = 1; // seek relative to current position
        public const Int32 SEEK_END = 2; // seek relative to end of file

        public const Int32 MMIOM_READ = 0;
        public const Int32 MMIOM_WRITE = 1; 
        public const Int32 MMIOM_SEEK = 2;
        public const Int32 MMIOM_OPEN = 3;
        public const Int32 MMIOM_CLOSE = 4;
        public const Int32 MMIOM_WRITEFLUSH = 5; 

        /// <summary>
        /// `MMIO_RWMODE` and `MMIO_SHAREMODE` are masks for extracting the access and sharing bits
        /// from a combined flag value.
        /// </summary>
        public const int MMIO_RWMODE = 0x00000003; 
        public const int MMIO_SHAREMODE = 0x00000070;
        public const int MMIO_CREATE = 0x00001000;
        public const int MMIO_PARSE = 0x00000100; 
        public const int MMIO_DELETE = 0x00000200; 
        public const int MMIO_EXIST = 0x00004000; 
        public const int MMIO_ALLOCBUF = 0x00010000; 
        public const int MMIO_GETTEMP = 0x00020000; 
        public const int MMIO_DIRTY = 0x10000000; 
        public const int MMIO_READ = 0x00000000; 
        public const int MMIO_WRITE = 0x00000001;
        public const int MMIO_READWRITE = 0x00000002;

        public const int MMIO_COMPAT = 0x00000000; 
        public const int MMIO_EXCLUSIVE = 0x00000010;
        public const int MMIO_DENYWRITE = 0x00000020;
        public const int MMIO_DENYREAD = 0x00000030;  
        public const int MMIO_DENYNONE = 0x00000040;
        /// <summary>
        /// Several flags share the value 0x0010 because each one applies to a different mmio
        /// function, so they are never combined with each other.
        /// </summary>
        public const int MMIO_FHOPEN = 0x0010; 
        public const int MMIO_EMPTYBUF = 0x0010;
        public const int MMIO_TOUPPER = 0x0010; 
        public const int MMIO_INSTALLPROC = 0x00010000;
        public const int MMIO_GLOBALPROC = 0x10000000;
        public const int MMIO_REMOVEPROC = 0x00020000; 
        public const int MMIO_UNICODEPROC = 0x01000000;
        public const int MMIO_FINDPROC = 0x00040000; 
        public const int MMIO_FINDCHUNK = 0x0010;
        public const int MMIO_FINDRIFF = 0x0020; 
        public const int MMIO_FINDLIST = 0x0040; 
        public const int MMIO_CREATERIFF = 0x0020;
        public const int MMIO_CREATELIST = 0x0040;

        /// <summary>
        /// Field order must match the native structure, because it is marshalled field by field.
        /// `adwInfo` is a fixed three-element array marshalled inline.
        /// </summary>
        public struct MMIOINFO
        {
            // general fields 
            public Int32 dwFlags;
            public UInt32 fccIOProc;
            public MMIOProc pIOProc;
            public UInt32 wErrorRet;
            public IntPtr hTask;

            // fields maintained by MMIO functions during buffered I/O 
            public Int32 cchBuffer;
            public IntPtr pchBuffer;
            public IntPtr pchNext;
            public IntPtr pchEndRead;
            public IntPtr pchEndWrite;
            public Int32 lBufOffset;

            // fields maintained by I/O procedure 
            public Int32 lDiskOffset;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public UInt32[] adwInfo;

            // other fields maintained by MMIO 
            public UInt32 dwReserved1;
            public UInt32 dwReserved2;
            public IntPtr hmmio;
        }

        /// <summary>
        /// Describes one RIFF chunk: its id, size, form type, the data offset within the file, and
        /// flags.
        /// </summary>
        public struct MMCKINFO
        {
            public UInt32 ckid;
            public Int32 cksize;
            public UInt32 fccType;
            public UInt32 dwDataOffset;
            public UInt32 dwFlags;
        }

        /// <summary>
        /// Signature that an installed I/O procedure must have. `uMsg` is one of the `MMIOM_`
        /// message codes declared above.
        /// </summary>
        public delegate IntPtr MMIOProc(
             ref MMIOINFO lpmmioinfo,
             int uMsg,
             IntPtr lParam1,
             IntPtr lParam2);

        public const string WinmmDll = "Winmm.dll";
        
        /// <summary>
        /// Registers, finds or removes an I/O procedure for the given four-character code,
        /// depending on `dwFlags`. The delegate passed in must stay referenced while winmm may call
        /// it.
        /// </summary>
        [DllImport("Winmm.dll")]
        public static extern MMIOProc mmioInstallIOProc(
            UInt32 fccIOProc,
            MMIOProc pIOProc,
            Int32 dwFlags);
            
        /// <summary>
        /// Packs up to four characters into a `FOURCC`. `wFlags` can include `MMIO_TOUPPER`.
        /// </summary>
        [DllImport("Winmm.dll")]
        public static extern uint mmioStringToFOURCC(string sz, uint wFlags);
        
        #endregion

    }
}
