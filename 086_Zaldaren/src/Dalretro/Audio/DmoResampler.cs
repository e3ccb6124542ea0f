/*
 * Runs PCM audio from an IAudioReader through a DMO and writes the result to a WaveWriter. The
 * constructor creates the DMO and sets only its input type, from the reader's format. Convert
 * takes the output type from the writer's format, allocates streaming resources, feeds the input
 * chunk by chunk and frees the resources at the end. Close does nothing.
 */
using System;
using System.Text;
using Dalretro.Audio;

namespace Dalretro.Audio
{
    internal class DmoResampler : DmoConvert
    {
        #region Member Variables
        private IAudioReader _ar;
        private WinApi.IMediaObject _mo;
        #endregion

        #region Constructor
        public DmoResampler(IAudioReader ar)
        {
            _ar = ar;
            string dmoId = "@device:dmo:{F447B69E-1884-4A7E-8055-346F74D6EDB3}{F3602B3F-0592-48DF-A4CD-674721E7EBEB}";
            IntPtr pFormat = _ar.ReadFormat();
            _mo = Init(dmoId, pFormat);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only the input side is configured here; the output type depends on the WaveWriter and is
        /// set in the static Convert.
        /// </summary>
        private static WinApi.IMediaObject Init(string DmoId, IntPtr format)
        {
            WinApi.IMediaObject dmo = DmoConvert.CreateFilter(DmoId) as WinApi.IMediaObject;

            int inCount, outCount;
            dmo.GetStreamCount(out inCount, out outCount);

            WinApi.AMMediaType typeIn = new WinApi.AMMediaType();
            dmo.GetInputType(0, 0, typeIn);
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

            return dmo;
        }

        private static void Convert(WinApi.IMediaObject mo, IAudioReader wr, WaveWriter ww)
        {
            WaveFormat wfIn = AudioCompressionManager.GetWaveFormat(wr.ReadFormat());
            IntPtr format = ww.GetFormat();

            WinApi.AMMediaType typeOut = new WinApi.AMMediaType();
            mo.GetOutputType(0, 0, typeOut);
            typeOut.formattype = DmoConvert.WaveEx;
            typeOut.pbFormat = format;
            typeOut.cbFormat = 50;
            // The output type has to be set before AllocateStreamingResources is called below.
            mo.SetOutputType(0, typeOut, WinApi.DMOSetType.None);
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(typeOut.pbFormat);
            mo.AllocateStreamingResources();
            int iOuts, iOutLook;
            mo.GetOutputSizeInfo(0, out iOuts, out iOutLook);
            // The chunk size is the input byte count that OutputToInputSize derives for
            // nAvgBytesPerSec bytes of output.
            int bytes = DmoConvert.OutputToInputSize(wfIn, wf, wf.nAvgBytesPerSec);

            int pos = 0;
            while (true)
            {
                // Each pass moves forward by the chunk size, and the loop stops only when the
                // reader returns an empty array.
                byte[] raw = wr.ReadDataInBytes(pos, bytes);
                pos += bytes;

                if (raw.Length == 0) break;

                WinApi.DMOInputStatusFlags flags;
                mo.GetInputStatus(0, out flags);

                // Both buffers get 20 times the chunk length; for example, a 4410-byte chunk gets
                // 88200-byte input and output buffers.
                MediaBuffer buf = new MediaBuffer(raw.Length * 20);
                buf.LoadData(raw, raw.Length);
                if (mo.ProcessInput(0, buf, WinApi.DMOInputDataBuffer.None, 0, 0) == 0)
                {
                    int i;
                    WinApi.DMOOutputDataBuffer output = new WinApi.DMOOutputDataBuffer();
                    output.dwStatus = WinApi.DMOOutputDataBufferFlags.None;
                    MediaBuffer outBuffer = new MediaBuffer(raw.Length * 20);
                    output.pBuffer = outBuffer;
                    // One ProcessOutput call is made per accepted input, and only non-empty output
                    // is written. When ProcessInput returns nonzero, the chunk is skipped and no
                    // output is requested for it.
                    mo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, new WinApi.DMOOutputDataBuffer[] { output }, out i);
                    if (outBuffer.Length > 0)
                    {
                        byte[] outRaw = new byte[outBuffer.Length];
                        outBuffer.RetrieveData(outRaw, 0);
                        ww.WriteData(outRaw);
                    }
                }
            }
            mo.FreeStreamingResources();
        }
        #endregion


        #region IDmoConvert Members

        public void Convert(WaveWriter ww)
        {
            DmoResampler.Convert(_mo, _ar, ww);
        }

        public void Close()
        {
        }

        #endregion
    }
}
