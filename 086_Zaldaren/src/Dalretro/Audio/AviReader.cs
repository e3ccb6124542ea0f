/*
 * Reads audio from an AVI held in a stream, using the Video for Windows AVIFile API. The
 * constructor registers a stream-backed MMIO I/O procedure under "MEY " and opens a name with that
 * extension, so every read the API makes is served from BaseStream. Data requests go through
 * sample units: byte offsets are divided by the size of one sample, read with AVIStreamRead into
 * unmanaged memory, and copied out. Close must be called to free the format buffer, end AVIFile
 * use and unregister the procedure. MemoryWave applies the same procedure to a second extension.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    public class AviReader : AudioReader
    {
        #region Public Properties

        /// <summary>
        /// True when the file has an audio stream. When false, the reading methods return empty or
        /// zero results.
        /// </summary>
        public bool HasAudio
        {
            get
            {
                return _hasAudio;
            }
        }


        #endregion

        #region Constructor

        public AviReader(Stream input) 
            : base(input)
        {
            // The delegate is kept in a field so it stays reachable while native code can call it.
            // It is registered with MMIO_INSTALLPROC (0x10000) under the upper-cased FOURCC "MEY
            // ".
            iop = new MmioHelper.MMIOProc(IOProc);
            MmioHelper.mmioInstallIOProc(MmioHelper.mmioStringToFOURCC("MEY ", 16), iop, 0x10000);

            WinApi.AVIFileInit();

            // The "+" after the extension makes MMIO route the open through the procedure
            // registered for "MEY", so the data comes from BaseStream instead of a file with this
            // name.
            string filename = "test.MEY+";

            int res = WinApi.AVIFileOpen(ref haviFile, filename, 0, 0);

            // On failure, AVIFileInit and the procedure install are undone before throwing,
            // because no instance exists for a caller to close.
            if (res != 0)
            {
                WinApi.AVIFileExit();
                MmioHelper.mmioInstallIOProc(MmioHelper.mmioStringToFOURCC("MEY ", 16), null, 0x20000);
                throw new AviReaderException("Can not open AVI stream");
            }

            // Takes the first audio stream. A nonzero result leaves HasAudio false instead of
            // failing.
            res = WinApi.AVIFileGetStream(haviFile,
                out aviStream, WinApi.streamtypeAUDIO, 0);

            _hasAudio = res == 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Serves MMIO messages from BaseStream, keeping the current position in lDiskOffset.
        /// </summary>
        private IntPtr IOProc(ref MmioHelper.MMIOINFO lpMMIOInfo,
            int uMessage, IntPtr lParam1, IntPtr lParam2)
        {
            int sizeofMMIO = Marshal.SizeOf(lpMMIOInfo);

            switch (uMessage)
            {
                case WinApi.MMIOM_OPEN:
                    lpMMIOInfo.lDiskOffset = 0;
                    return new IntPtr(0);

                case WinApi.MMIOM_CLOSE:
                    return new IntPtr(0);

                case WinApi.MMIOM_READ:

                    // lParam2 is the byte count and lParam1 the native buffer. The read starts at
                    // the tracked offset, which then advances by the bytes actually read; that can
                    // be fewer than requested at the stream end.
                    byte[] buf = new byte[(int)lParam2];

                    BaseStream.Position = lpMMIOInfo.lDiskOffset;
                    int bytesRead = BaseStream.Read(buf, 0, (int)lParam2);
                    Marshal.Copy(buf, 0, lParam1, bytesRead);
                    lpMMIOInfo.lDiskOffset += bytesRead;

                    return (IntPtr)bytesRead;

                case WinApi.MMIOM_SEEK:

                    // lParam1 is the offset and lParam2 the origin, and the new absolute offset is
                    // returned. For example, SEEK_CUR with 100 from offset 400 gives 500.
                    switch ((long)lParam2)
                    {
                        case WinApi.SEEK_SET:
                            lpMMIOInfo.lDiskOffset = (int)lParam1;
                            break;

                        case WinApi.SEEK_CUR:
                            lpMMIOInfo.lDiskOffset += (int)lParam1;
                            break;

                        case WinApi.SEEK_END:
                            // End-relative seeking here is computed from Length plus the offset.
                            lpMMIOInfo.lDiskOffset = (int)BaseStream.Length + (int)lParam1;
                            break;
                    }
                    return (IntPtr)lpMMIOInfo.lDiskOffset;

                default:
                    // Any message not handled above returns -1.
                    return (IntPtr)(-1);
            }
        }

        #endregion

        #region Override Methods

        public override IntPtr ReadFormat()
        {
            if(! _hasAudio)
            {
                return IntPtr.Zero;
            }

            if (waveFormat != IntPtr.Zero)
            {
                return waveFormat;
            }

            // The buffer is sized by Helper.MaxSizeFormat, allocated once and freed in Close, and
            // the returned handle points into it.
            int format_size = Helper.MaxSizeFormat;

            waveFormat = Marshal.AllocHGlobal(format_size);

            WinApi.AVIStreamReadFormat(aviStream, 0, waveFormat, ref format_size);

            return waveFormat;
        }

        public override byte[] ReadData()
        {
            int len = GetLengthInBytes();

            return  ReadDataInBytes(0, len);
        }

        public override byte[] ReadData(int skipSeconds)
        {
            int len = GetLengthInBytes();

            // The seconds are converted to a sample index, then to bytes by the sample size;
            // ReadDataInBytes divides this again by the sample size.
            int skipBytes = WinApi.AVIStreamTimeToSample(aviStream, skipSeconds * 1000);
            if (_hasAudio)
            {
                skipBytes *= GetSampleSize();
            }

            return ReadDataInBytes(skipBytes, len);
        }

        public override byte[] ReadData(int skipSeconds, int readSeconds)
        {
            int skipBytes = WinApi.AVIStreamTimeToSample(aviStream, skipSeconds * 1000);
            int readBytes = WinApi.AVIStreamTimeToSample(aviStream, readSeconds * 1000);
            if (_hasAudio)
            {
                int sampleSize = GetSampleSize();
                skipBytes *= sampleSize;
                readBytes *= sampleSize;
            }

            return ReadDataInBytes(skipBytes, readBytes);
        }

        public override byte[] ReadDataInBytes(int skipBytes)
        {
            int len = GetLengthInBytes();

            return ReadDataInBytes(skipBytes, len);
        }

        /// <summary>
        /// Converts bytes to sample units, rounding down. For example, with 4-byte samples, a skip
        /// of 1000 and a read of 4000 read 1000 samples starting at sample 250.
        /// </summary>
        public override byte[] ReadDataInBytes(int skipBytes, int readBytes)
        {
            if(! _hasAudio)
            {
                return new byte[0];
            }

            int sampleSize = GetSampleSize();

            int start = skipBytes / sampleSize;
            int len = readBytes / sampleSize;

            int mem_len = readBytes;

            // Unmanaged buffer of readBytes, freed in the finally block even when the read throws.
            IntPtr mem = Marshal.AllocHGlobal(mem_len);

            try
            {
                // The array is sized to the byte count AVIStreamRead reports, which can be less
                // than requested.
                byte[] buffer = new byte[ReadDataInSamples(start, len, mem, mem_len)];

                Marshal.Copy(mem, buffer, 0, buffer.Length);

                return buffer;
            }
            finally
            { // freeup memory
                Marshal.FreeHGlobal(mem);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads lenSamples samples from start into mem and returns the bytes written. Any nonzero
        /// result code throws.
        /// </summary>
        private int ReadDataInSamples(int start, int lenSamples, IntPtr mem, int len)
        {
            int ReadSamples = 0;
            int ReadBytes = 0;

            int resultcode = WinApi.AVIStreamRead(aviStream, start, lenSamples,
                mem, len, ref ReadBytes, ref ReadSamples);

            if (resultcode != 0)
            {
                throw new AviReaderException("Can not read AVI audio stream");
            }

            return ReadBytes;
        }

        /// <summary>
        /// AVIStreamRead with a null buffer reports in ReadBytes the bytes one sample needs,
        /// without reading data. Each call queries the stream again.
        /// </summary>
        private int GetSampleSize()
        {
            return ReadDataInSamples(0, 1, IntPtr.Zero, 0);
        }

        #endregion

        public override int GetDurationInMS()
        {
            if(! _hasAudio)
            {
                return 0;
            }

            // The length in samples becomes milliseconds through AVIStreamSampleToTime.
            int len = GetSamplesCount();
            return WinApi.AVIStreamSampleToTime(aviStream, len);
        }

        public override int GetLengthInBytes()
        {
            if(! _hasAudio)
            {
                return 0;
            }

            // One sample's size times the sample count; for example, 4-byte samples times 44100
            // samples gives 176400 bytes.
            int SampleSize = GetSampleSize();
            return SampleSize * GetSamplesCount();
        }

        private int GetSamplesCount()
        {
            if(! _hasAudio)
            {
                return 0;
            }

            return WinApi.AVIStreamLength(aviStream);
        }

        /// <summary>
        /// Reverses the constructor's steps: frees the format buffer, releases the file, ends
        /// AVIFile use, then unregisters with MMIO_REMOVEPROC (0x20000).
        /// </summary>
        public override void Close()
        {
            if (waveFormat != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(waveFormat);
                waveFormat = IntPtr.Zero;
            }
            WinApi.AVIFileRelease(haviFile);
            WinApi.AVIFileExit();

            MmioHelper.mmioInstallIOProc(MmioHelper.mmioStringToFOURCC("MEY ", 16), null, 0x20000);
            base.Close();
        }

        #region Private Fields

        private MmioHelper.MMIOProc iop;
        private IntPtr haviFile;
        private IntPtr aviStream;
        private IntPtr waveFormat = IntPtr.Zero;
        private bool _hasAudio = false;

        #endregion
    }

    /// <summary>
    /// Registers the same stream-backed procedure under "MEN ", so MMIO opens of a name with that
    /// extension and "+" read from this reader's stream. Close unregisters it.
    /// </summary>
    class MemoryWave : BinaryReader
    {
        private MmioHelper.MMIOProc iop;

        public MemoryWave(Stream input)
            : base(input)
        {
            iop = new MmioHelper.MMIOProc(IOProc);
            MmioHelper.mmioInstallIOProc(MmioHelper.mmioStringToFOURCC("MEN ", 16), iop, 0x10000);
        }

        private IntPtr IOProc(ref MmioHelper.MMIOINFO lpMMIOInfo,
            int uMessage, IntPtr lParam1, IntPtr lParam2)
        {
            int sizeofMMIO = Marshal.SizeOf(lpMMIOInfo);

            switch (uMessage)
            {
                case WinApi.MMIOM_OPEN:
                    lpMMIOInfo.lDiskOffset = 0;
                    return new IntPtr(0);

                case WinApi.MMIOM_CLOSE:
                    return new IntPtr(0);

                case WinApi.MMIOM_READ:

                    byte[] buf = new byte[(int)lParam2];

                    BaseStream.Position = lpMMIOInfo.lDiskOffset;
                    int bytesRead = BaseStream.Read(buf, 0, (int)lParam2);
                    Marshal.Copy(buf, 0, lParam1, bytesRead);
                    lpMMIOInfo.lDiskOffset += bytesRead;

                    return (IntPtr)bytesRead;

                case WinApi.MMIOM_SEEK:

                    switch ((long)lParam2)
                    {
                        case WinApi.SEEK_SET:
                            lpMMIOInfo.lDiskOffset = (int)lParam1;
                            break;

                        case WinApi.SEEK_CUR:
                            lpMMIOInfo.lDiskOffset += (int)lParam1;
                            break;

                        case WinApi.SEEK_END:
                            lpMMIOInfo.lDiskOffset = (int)BaseStream.Length + (int)lParam1;
                            break;
                    }
                    return (IntPtr)lpMMIOInfo.lDiskOffset;

                default:
                    return (IntPtr)(-1);
            }
        }

        public override void Close()
        {
            MmioHelper.mmioInstallIOProc(MmioHelper.mmioStringToFOURCC("MEN ", 16), null, 0x20000);
            base.Close();
        }
    }

    [Serializable()]
    public class AviReaderException : AudioException
    {
        public AviReaderException(string message)
        {
            _message = message;
        }

        public AviReaderException()
            : this("")
        {
        }

        public override string Message
        {
            get
            {
                return _message;
            }
        }

        private string _message = "";
    }
}
