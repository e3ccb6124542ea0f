/*
 * Reads decoded audio from a media file through a DirectShow multimedia stream and returns raw
 * bytes in the stream's own wave format. The constructor runs OpenFile, which creates the
 * multimedia stream, adds a primary audio stream, opens the file and then binds an audio data
 * object with the stream's format. HasAudio is true only when the last two steps succeed. The read
 * methods turn a byte or second offset into stream time, Seek there, and pull samples through one
 * reusable sample object into a MemoryStream. Close or Dispose releases the audio objects first
 * and the multimedia stream last, after which the wrappers that check IsValid return an error code
 * instead of calling into the stream.
 */
using System;
using System.IO;

namespace Dalretro.Audio
{
    public class DsReader : IAudioReader, IDisposable
    {        
        /// <summary>
        /// Non-null only while a multimedia stream is active; IsValid tests this, and each wrapper
        /// of it checks IsValid before calling through.
        /// </summary>
        private WinApi.IAMMultiMediaStream _pMMS;
        private WinApi.IGraphBuilder _pGB;            
        /// <summary>
        /// Filled by SetMediaStream from the audio stream; the byte and time conversions here
        /// multiply or divide by its nAvgBytesPerSec, and it holds default zeros until audio is
        /// attached.
        /// </summary>
        private WinApi.WaveFormatEx wf;

        /// <summary>
        /// Converts using the PCM format built by ReadFormat, so the result follows the file's
        /// channels, bit depth and sample rate.
        /// </summary>
        public int Milliseconds2Bytes(int milliseconds)
        {
            return AudioCompressionManager.Milliseconds2Bytes(ReadFormat(),milliseconds);
        }

        private bool IsValid
        {
            get { return _pMMS != null; }
        }
        /// <summary>
        /// Throws if a stream already exists, so a live stream object is not overwritten. Otherwise
        /// it creates the stream object, initializes it and, only on a zero result, fetches its
        /// filter graph; returns the first non-zero HRESULT seen.
        /// </summary>
        private int Initialize(WinApi.STREAM_TYPE streamType, int dwFlags, WinApi.IGraphBuilder pFilterGraph)
        {
            if (IsValid)
            {
                throw new DsReaderException("Instance is already active.");
            }

            WinApi.AMMultiMediaStream asyncReader = new WinApi.AMMultiMediaStream();
            _pMMS = (WinApi.IAMMultiMediaStream)asyncReader;

            int hr = _pMMS.Initialize(streamType, dwFlags, pFilterGraph);

            if (hr == 0)
                hr = _pMMS.GetFilterGraph(out _pGB);

            return hr;
        }
        /// <summary>
        /// Releases the filter graph before the multimedia stream and nulls both so IsValid turns
        /// false; returns 1 when nothing was active, so repeated calls do nothing.
        /// </summary>
        private int Terminate()
        {
            int hr = 1;
            if (IsValid)
            {
                if (_pGB != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_pGB);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_pMMS);
                _pGB = null;
                _pMMS = null;
                hr = 0;
            }
            return hr;
        }
        private int GetDuration(out Int64 pDuration)
        {
            pDuration = 0;
            // Returned unchanged when no stream is active; the other wrappers start from the same
            // code.
            int hr = unchecked((int)0x80070006);
            if (IsValid)
            {
                hr = _pMMS.GetDuration(out pDuration);
            }
            return hr;
        }
        private int GetTime(out Int64 pCurrentTime)
        {
            pCurrentTime = 0;
            int hr = unchecked((int)0x80070006);
            if (IsValid)
            {
                hr = _pMMS.GetTime(out pCurrentTime);
            }
            return hr;
        }
        private int Seek(Int64 seekTime)
        {
            int hr = unchecked((int)0x80070006);
            if (IsValid)
            {
                hr = _pMMS.Seek(seekTime);
            }
            return hr;
        }
        /// <summary>
        /// After a successful open, the filter graph is fetched here if Initialize did not already
        /// obtain one.
        /// </summary>
        private int OpenFile(string fileName, int dwFlags)
        {
            int hr = unchecked((int)0x80070006);
            if (IsValid)
            {
                hr = _pMMS.OpenFile(fileName, dwFlags);
                if (hr == 0 && _pGB == null)
                    hr = _pMMS.GetFilterGraph(out _pGB);
            }
            return hr;
        }
        private int AddMediaStream(object pStreamObject, Guid PurposeID, int dwFlags, out WinApi.IMediaStream ppNewStream)
        {
            ppNewStream = null;
            int hr = unchecked((int)0x80070006);
            if (IsValid)
            {
                hr = _pMMS.AddMediaStream(pStreamObject, ref PurposeID, dwFlags, out ppNewStream);
            }
            return hr;
        }
        /// <summary>
        /// Initializes a new instance of the DirectShow reader and opens the file
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        public DsReader(string fileName)
        {
            hasAudio = OpenFile(fileName);
        }

        public IntPtr ReadFormat()
        {
            if (!HasAudio) return IntPtr.Zero;
            return AudioCompressionManager.GetPcmFormat(wf.nChannels, wf.wBitsPerSample, wf.nSamplesPerSec);
        }

        /// <summary>
        /// Returns buffer size required to read all data in bytes
        /// </summary>
        public int GetLengthInBytes()
        {
            // Duration in ms times bytes per second, rounded up: 2500 ms at 176400 bytes/s gives
            // 441000 bytes.
            return (int)Math.Ceiling(GetDuration() * (wf.nAvgBytesPerSec) / 1000.0);
        }

        
        public byte[] ReadDataInBytes(int skipBytes)
        {
            return ReadDataInBytes(skipBytes, -1);
        }

        public byte[] ReadDataInBytes(int skipBytes, int readBytes)
        {
            // Stream time counts 10,000,000 units per second (see GetDuration), so bytes become
            // time through the average byte rate: 88200 bytes at 176400 bytes/s gives 5,000,000,
            // half a second. The long cast keeps the product out of int range.
            var skipTime = (long)skipBytes*10000000/wf.nAvgBytesPerSec;
            Seek(skipTime);
            return ReadInternal(readBytes);
        }
        
        public byte[] ReadData(int skipSeconds, int readSeconds)
        {            
            // The L suffix makes the multiplication 64-bit; 3 seconds becomes 30,000,000 time
            // units.
            var skipTime = skipSeconds*10000000L;
            Seek(skipTime);
            // Seconds times the average byte rate: 2 seconds at 176400 bytes/s asks for 352800
            // bytes in a single read.
            var readBytes = readSeconds*wf.nAvgBytesPerSec;                        
            return ReadInternal(readBytes);
        }

        public byte[] ReadData(int skipSeconds)
        {
            var skipTime = skipSeconds * 10000000L;
            Seek(skipTime);

            return ReadInternal(-1);
        }

        public byte[] ReadData()
        {
            return ReadData(0);
        }

        /// <summary>
        /// Reads from the current position. A size of -1 means read to the end: the buffer is sized
        /// for the whole duration and samples are read in a loop until a call returns non-zero or
        /// no data. Any other size does one read of at most that many bytes.
        /// </summary>
        private byte[] ReadInternal(int dwSize)
        {
            bool allData = (dwSize == -1);
            MemoryStream ms = new MemoryStream();

            if (dwSize == -1)
            {
                dwSize = (int)Math.Ceiling(GetDuration() * (wf.nAvgBytesPerSec) / 1000.0);
            }
            // A zero request, such as a duration of 0 ms, still gets a 16 KB buffer, because
            // GetSampleData throws on sizes of zero or less.
            dwSize = dwSize == 0 ? 16*1024 : dwSize;

            IntPtr pData = System.Runtime.InteropServices.Marshal.AllocHGlobal(dwSize);
            try
            {
                do
                {
                    // On return dwSize holds the bytes actually delivered, which is how many are
                    // copied out.
                    int hr = GetSampleData(pData, ref dwSize, 0x00000002, -1);
                    if (hr != 0 || dwSize <= 0) break;

                    byte[] data = new byte[dwSize];   
                    System.Runtime.InteropServices.Marshal.Copy(pData, data, 0, data.Length);
                    ms.Write(data, 0, data.Length);
                } while (allData);
                

                return ms.ToArray();
            }
            finally
            {
                // The unmanaged buffer is freed even when a read throws.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pData);
            }
        }



        /// <summary>
        /// Audio objects are released before the multimedia stream. Once both are released, a
        /// further Close finds nothing active and does nothing.
        /// </summary>
        public void Close()
        {
            if (hasAudio)
            {
                ReleaseMediaStream();
            }
            Terminate();
        }
        /// <summary>
        /// The audio stream, the data object that points at the caller's buffer, and the single
        /// sample reused for every read; GetSampleData creates the sample lazily.
        /// </summary>
        private WinApi.IAudioMediaStream _pAudioStream;
        private WinApi.IAudioData _pAudioData;
        private WinApi.IAudioStreamSample _pAudioSample;
        private bool IsValidAudio
        {
            get { return _pAudioStream != null; }
        }
        /// <summary>
        /// Binds the stream added by OpenFile as audio. A stream that is not an IAudioMediaStream
        /// leaves the error code. A failed GetFormat clears _pAudioStream again so IsValidAudio
        /// stays false. On success, an audio data object is created and set to the same format as
        /// wf.
        /// </summary>
        private int SetMediaStream(WinApi.IMediaStream pMediaStream)
        {
            if (pMediaStream == null)
                throw new ArgumentNullException("pMediaStream");
            if (IsValidAudio)
            {
                throw new DsReaderException("Instance is already active.");
            }
            int hr = unchecked((int)0x80070006);
            _pAudioStream = pMediaStream as WinApi.IAudioMediaStream;
            if (_pAudioStream != null)
            {
                hr = _pAudioStream.GetFormat(out wf);
                if (hr == 0)
                {
                    WinApi.AMAudioData audioData = new WinApi.AMAudioData();
                    _pAudioData = (WinApi.IAudioData)audioData;
                    hr = _pAudioData.SetFormat(ref wf);
                }
                else
                    _pAudioStream = null;
            }
            return hr;
        }
        /// <summary>
        /// Returns 1 when no audio is bound. When a sample exists, its completion status is queried
        /// first, and the COM objects are released and cleared only if that result counts as
        /// success; otherwise they stay in place.
        /// </summary>
        private int ReleaseMediaStream()
        {
            int hr = 1;
            if (IsValidAudio)
            {
                hr = _pAudioSample == null ? 0 : CompletionStatus(0x00000004, -1);
                if (WinApi.MSStatus.Succeed(hr))
                {
                    if (_pAudioSample != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(_pAudioSample);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_pAudioData);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_pAudioStream);
                    _pAudioSample = null;
                    _pAudioData = null;
                    _pAudioStream = null;
                }
            }
            return hr;
        }
        /// <summary>
        /// Points the shared audio data object at the caller's buffer, asks the sample to update,
        /// and on success reports the filled length back through dwSize.
        /// </summary>
        private int GetSampleData(IntPtr pbData, ref int dwSize, int dwFlags, int dwTimeout)
        {
            if (pbData == IntPtr.Zero || dwSize <= 0)
                throw new ArgumentNullException("pbData");
            int hr = unchecked((int)0x80070006);
            if (IsValidAudio)
            {
                hr = 0;
                if (_pAudioSample == null)
                {
                    hr = _pAudioStream.CreateSample(_pAudioData, 0, out _pAudioSample);
                }
                if (hr == 0)
                {
                    hr = _pAudioData.SetBuffer(dwSize, pbData, 0);
                    hr = _pAudioSample.Update(1, IntPtr.Zero, IntPtr.Zero, 0);

                    // With this status, a CompletionStatus call using the caller's flags and
                    // timeout decides the result.
                    if (hr == 0x40001)
                    {
                        hr = _pAudioSample.CompletionStatus(dwFlags, dwTimeout);
                    }
                    // Mapped to 1 so that ReadInternal, which stops on any non-zero result, ends
                    // its loop here.
                    if (hr == 0x40003)
                    {
                        hr = 1;
                    }
                    if (WinApi.MSStatus.Succeed(hr))
                    {
                        int flags, dataLen;
                        IntPtr data;
                        hr = _pAudioData.GetInfo(out flags, out data, out dataLen);
                        dwSize = dataLen;
                    }
                }
            }
            return hr;
        }
        /// <summary>
        /// Uses the same status mapping as GetSampleData; returns the error code when no sample has
        /// been created yet.
        /// </summary>
        private int CompletionStatus(int dwFlags, int dwTimeout)
        {
            int hr = unchecked((int)0x80070006);
            if (IsValidAudio && _pAudioSample != null)
            {
                hr = _pAudioSample.CompletionStatus(dwFlags, dwTimeout);
                if (hr == 0x40003)
                {
                    hr = 1;
                }
            }
            return hr;
        }


        /// <summary>
        /// Truncates the fractional milliseconds.
        /// </summary>
        public int GetDurationInMS()
        {
           return (int)GetDuration();
        }

        private double GetDuration()
        {
            Int64 res;
            GetDuration(out res);
            // The stream reports 10,000 units per millisecond, so 25,000,000 becomes 2500.0 ms;
            // with no active stream res stays 0 and the duration reads as 0.
            return res / 10000.0;
        }
        
        private bool hasAudio = false;
        public bool HasAudio
        {
            get
            {
                return hasAudio;
            }
        }


        /// <summary>
        /// Runs the open sequence, and any exception is rethrown as a DsReaderException carrying
        /// only the original message. Returns false, leaving HasAudio false, when opening the file
        /// or binding the audio stream gives a non-zero result.
        /// </summary>
        private bool OpenFile(string fileName)
        {
            try
            {
                //open file            
                WinApi.IMediaStream msAudioStream = null;
                Initialize(WinApi.STREAM_TYPE.STREAMTYPE_READ, 0x00000001, null);
                AddMediaStream(null, WinApi.MSPurposeId.PrimaryAudio, 0x00000000, out msAudioStream);
                if (OpenFile(fileName, 0x00000008) == 0 && SetMediaStream(msAudioStream) == 0)
                {
                    return true;
                }                
            }
            catch (Exception ex)
            {
                throw new DsReaderException(ex.Message);
            }
            return false;
        }

        public void Dispose()
        {
            Close();
        }
    }

    [Serializable]
    public class DsReaderException : AudioException
    {
        private string _message = "";
        /// <summary>
        /// Message returns this stored text rather than the base exception's message; the
        /// parameterless form stores an empty string.
        /// </summary>
        public DsReaderException(string message)
        {
            _message = message;
        }
        public DsReaderException()
            : this("")
        {
        }
        public override string Message
        {
            get { return _message; }
        }
    } 
}
