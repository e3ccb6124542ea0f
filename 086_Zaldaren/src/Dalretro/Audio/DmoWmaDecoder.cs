/*
 * Decodes WMA data from an IAudioReader with a DMO and writes the decoded bytes to a WaveWriter.
 * Init prepares the DMO completely: the input type is WMA with the reader's format, the output
 * type is the first one the DMO offers, and streaming resources are allocated there. Convert then
 * feeds the input one block at a time and drains all output after each accepted block. It frees
 * the streaming resources once the reader is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalretro.Audio
{
    internal class DmoWmaDecoder : DmoConvert
    {
        #region Member Variables
        private IAudioReader _ar;
        /// <summary>
        /// Chunk size for Convert, set by Init to the input format's nBlockAlign.
        /// </summary>
        private int _bytes;
        private WinApi.IMediaObject _mo;
        /// <summary>
        /// Wraps the output type chosen in Init and is returned unchanged by OutputMediaType.
        /// </summary>
        private DsMediaType _outputMediaType;

        #endregion

        #region Constructor
        public DmoWmaDecoder(IAudioReader ar)
        {
            _ar = ar;
            string dmoId = "@device:dmo:{2EEB4ADF-4578-4D10-BCA7-BB955F56320A}{57F2DB8B-E6BB-4513-9D43-DCD2A6593125}";
            WinApi.AMMediaType pmtOut;
            _mo = Init(dmoId, _ar, out _bytes, out pmtOut);
            _outputMediaType = new DsMediaType(pmtOut);
        }
        #endregion

        #region Methods

        private static WinApi.IMediaObject Init(string DmoId, IAudioReader wr, out int length, out WinApi.AMMediaType pmtOut)
        {
            WinApi.IMediaObject dmo = DmoConvert.CreateFilter(DmoId) as WinApi.IMediaObject;

            int inCount, outCount;
            dmo.GetStreamCount(out inCount, out outCount);

            WinApi.AMMediaType typeIn = new WinApi.AMMediaType();
            dmo.GetInputType(0, 0, typeIn);
            IntPtr pWfx = wr.ReadFormat();
            typeIn.majortype = DmoConvert.Audio;
            typeIn.subtype = DmoConvert.WMA;
            typeIn.formattype = DmoConvert.WaveEx;
            typeIn.pbFormat = pWfx;
            typeIn.cbFormat = 50;
            
            WaveFormat inputWf = AudioCompressionManager.GetWaveFormat(typeIn.pbFormat);

            WinApi.DMOInputStreamInfo iIn;
            dmo.GetInputStreamInfo(0, out iIn);
            dmo.SetInputType(0, typeIn, WinApi.DMOSetType.None);

            int iSize, iLook, iOutSize;
            dmo.GetInputSizeInfo(0, out iSize, out iLook, out iOutSize);

            WinApi.AMMediaType typeOut = new WinApi.AMMediaType();
            dmo.GetOutputType(0, 0, typeOut);
            // Output type index 0 is applied as returned, without being inspected.
            dmo.SetOutputType(0, typeOut, WinApi.DMOSetType.None);
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(typeOut.pbFormat);
            dmo.AllocateStreamingResources();
            int iOuts, iOutLook;
            dmo.GetOutputSizeInfo(0, out iOuts, out iOutLook);

            // Convert reads exactly one block per pass; for example, an nBlockAlign of 2230 makes
            // each read 2230 bytes.
            int blockAlign = inputWf.nBlockAlign;

            length = blockAlign;
            pmtOut = typeOut;

            return dmo;
        }



        #endregion

        #region IDmoConvert Members

        public DsMediaType OutputMediaType
        {
            get { return _outputMediaType; }
        }

        /// <summary>
        /// Lists the output types the DMO offers, through the shared helper in DmoConvert.
        /// </summary>
        public List<DsMediaType> GetSupportedOutputFormats()
        {
            return DmoConvert.GetSupportedOutputFormats(_mo);
        }

        public void Convert(WaveWriter ww)
        {
            DmoWmaDecoder.Convert(_ar, ww, _mo, _bytes);
        }

        private static void Convert(IAudioReader wr, WaveWriter ww, WinApi.IMediaObject mo, int bytes)
        {
            int pos = 0;
            while (true)
            {
                byte[] raw = wr.ReadDataInBytes(pos, bytes);
                pos += bytes;

                if (raw.Length == 0) break;

                WinApi.DMOInputStatusFlags flags;
                mo.GetInputStatus(0, out flags);

                MediaBuffer buf = new MediaBuffer(raw.Length * 20);
                buf.LoadData(raw, raw.Length);
                // A nonzero ProcessInput result skips the output step for that block, but reading
                // still moves on.
                if (mo.ProcessInput(0, buf, WinApi.DMOInputDataBuffer.None, 0, 0) == 0)
                {
                    int i;
                    WinApi.DMOOutputDataBuffer output = new WinApi.DMOOutputDataBuffer();
                    MediaBuffer outBuffer;
                    // ProcessOutput is called again with a fresh buffer until it returns nothing,
                    // so output from one block that spans several calls is all written.
                    do
                    {
                        output.dwStatus = WinApi.DMOOutputDataBufferFlags.None;
                        // The output buffer is 20 times the input block: 44600 bytes for a
                        // 2230-byte block.
                        outBuffer = new MediaBuffer(raw.Length * 20);
                        output.pBuffer = outBuffer;
                        mo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, new WinApi.DMOOutputDataBuffer[] { output }, out i);
                        if (outBuffer.Length > 0)
                        {
                            byte[] outRaw = new byte[outBuffer.Length];
                            outBuffer.RetrieveData(outRaw, 0);
                            ww.WriteData(outRaw);
                        }
                    }
                    while (outBuffer.Length > 0);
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
