/*
 * Encodes PCM from an IAudioReader to WMA through a DMO and writes the encoded bytes to a
 * WaveWriter. Init sets the PCM input type from the reader's format, takes the first offered
 * output type and allocates streaming resources. The constructor records that output type, and
 * callers can replace it through OutputMediaType with one from GetSupportedOutputFormats. Convert
 * sizes its reads from the current output type, keeps feeding data after the input ends and frees
 * the streaming resources when done.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalretro.Audio
{
    internal class DmoWmaEncoder : DmoConvert
    {
        #region Member Variables
        private IAudioReader _ar;
        private WinApi.IMediaObject _mo;
        private DsMediaType _outputMediaType;
        #endregion

        #region Constructor
        public DmoWmaEncoder(IAudioReader ar)
        {
            _ar = ar;
            string dmoId = "@device:dmo:{70F598E9-F4AB-495A-99E2-A7C4D3D89ABF}{33D9A761-90C8-11D0-BD43-00A0C911CE86}";
            _mo = Init(dmoId, _ar);
            // The cached value describes output type index 0, which Init has also set on the DMO.
            _outputMediaType = GetOutputMediaType(_mo);
        }

        private static DsMediaType GetOutputMediaType(WinApi.IMediaObject mo)
        {
            WinApi.AMMediaType typeOut = new WinApi.AMMediaType();
            mo.GetOutputType(0, 0, typeOut);
            return new DsMediaType(typeOut);
        }

        public DsMediaType OutputMediaType
        {
            get
            {
                return _outputMediaType;
            }
            set
            {
                SetOutputMediaType(value);
            }
        }

        /// <summary>
        /// The current output type is cleared first and the new one is set next; only after both
        /// calls is the cached value replaced.
        /// </summary>
        private void SetOutputMediaType(DsMediaType value)
        {
            _mo.SetOutputType(0, null, WinApi.DMOSetType.Clear);
            _mo.SetOutputType(0, value.MediaType, WinApi.DMOSetType.None);
            _outputMediaType = value;
        }

        #endregion

        #region Methods

        private static WinApi.IMediaObject Init(string DmoId, IAudioReader wr)
        {
            WinApi.IMediaObject dmo = DmoConvert.CreateFilter(DmoId) as WinApi.IMediaObject;

            int inCount, outCount;
            dmo.GetStreamCount(out inCount, out outCount);

            WinApi.AMMediaType typeIn = new WinApi.AMMediaType();
            dmo.GetInputType(0, 0, typeIn);
            IntPtr format = wr.ReadFormat();
            typeIn.majortype = DmoConvert.Audio;
            typeIn.subtype = DmoConvert.PCM;
            typeIn.formattype = DmoConvert.WaveEx;
            typeIn.pbFormat = format;
            typeIn.cbFormat = 50;
            WinApi.DMOInputStreamInfo iIn;
            dmo.GetInputStreamInfo(0, out iIn);
            dmo.SetInputType(0, typeIn, WinApi.DMOSetType.None);
            int iSize, iLook, iOutSize;
            dmo.GetInputSizeInfo(0, out iSize, out iLook, out iOutSize);

            WinApi.AMMediaType typeOut = new WinApi.AMMediaType();
            dmo.GetOutputType(0, 0, typeOut);
            dmo.SetOutputType(0, typeOut, WinApi.DMOSetType.None);
            dmo.AllocateStreamingResources();
            int iOuts, iOutLook;
            dmo.GetOutputSizeInfo(0, out iOuts, out iOutLook);
            return dmo;
        }

        #endregion


        #region IDmoConvert Members

        public List<DsMediaType> GetSupportedOutputFormats()
        {
            return DmoConvert.GetSupportedOutputFormats(_mo);
        }

        public void Convert(WaveWriter ww)
        {
            DmoWmaEncoder.Convert(_ar, ww, _mo);
        }

        private static void Convert(IAudioReader wr, WaveWriter ww, WinApi.IMediaObject mo)
        {
            WinApi.AMMediaType typeIn = new WinApi.AMMediaType();
            mo.GetInputType(0, 0, typeIn);
            WaveFormat wfIn = AudioCompressionManager.GetWaveFormat(wr.ReadFormat());
            
            WinApi.AMMediaType typeOut = new WinApi.AMMediaType();
            // The current type is read back from the DMO, so a type set through OutputMediaType
            // after construction is the one used for sizing.
            mo.GetOutputCurrentType(0, typeOut);
            WaveFormat wfOut = AudioCompressionManager.GetWaveFormat(typeOut.pbFormat);
            
            
            // Each read is the input byte count that OutputToInputSize derives for one output
            // block of wfOut.nBlockAlign bytes.
            int bytes = DmoConvert.OutputToInputSize(wfIn, wfOut, wfOut.nBlockAlign);
            int pos = 0;
            int extrashots = 0;
            int maxextrashots = 0;
            while (true)
            {
                // The only exit is the flush count, so the loop depends on the reader returning an
                // empty array once pos passes the end of the data.
                byte[] raw = wr.ReadDataInBytes(pos, bytes);
                pos += bytes;

                // After the data runs out, zero-filled chunks keep being pushed so the encoder
                // flushes its last frames. With no rejected inputs, two such chunks are sent,
                // since the loop breaks when extrashots reaches 2. Each rejected ProcessInput of
                // audio data allows one more.
                if (raw.Length == 0)
                {
                    // Trace with one rejected input: maxextrashots is 1, so empty reads send zero
                    // chunks while extrashots is 0, 1 and 2, and the fourth empty read breaks,
                    // giving three zero chunks.
                    if (extrashots > maxextrashots+1) break;
                    // The zero chunk has the same length as a regular read, bytes.
                    raw = new byte[bytes];
                    extrashots += 1;
                }

                WinApi.DMOInputStatusFlags flags;
                mo.GetInputStatus(0, out flags);

                MediaBuffer buf = new MediaBuffer(raw.Length * 20);
                buf.LoadData(raw, raw.Length);
                int iRet = mo.ProcessInput(0, buf, WinApi.DMOInputDataBuffer.None, 0, 0);
                // A rejected input of audio data is counted. When the encoder is not accepting,
                // the same offset is read again once the pending output has been drained.
                if (iRet != 0 && extrashots == 0)
                {
                    // Rejections during the flush phase are not counted, because extrashots is
                    // already above zero by then.
                    maxextrashots += 1;
                    if (iRet == DmoResults.E_NotAccepting)
                    {
                        pos -= bytes;
                    }
                }
                {
                    int i;
                    MediaBuffer outBuffer;
                    // Output is drained after every input attempt, accepted or not, using a new
                    // output struct and buffer for each call until a call returns no bytes.
                    do
                    {
                        WinApi.DMOOutputDataBuffer output = new WinApi.DMOOutputDataBuffer();
                        output.dwStatus = WinApi.DMOOutputDataBufferFlags.None;
                        outBuffer = new MediaBuffer(raw.Length * 20);
                        output.pBuffer = outBuffer;
                        iRet = mo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, new WinApi.DMOOutputDataBuffer[] { output }, out i);
                        if (outBuffer.Length > 0)
                        {
                            byte[] outRaw = new byte[outBuffer.Length];
                            outBuffer.RetrieveData(outRaw, 0);
                            ww.WriteData(outRaw);
                        }
                    } while (outBuffer.Length > 0);
                }
            }
            mo.FreeStreamingResources();
        }

        public void Close()
        {
        }

        #endregion
    }
}
