/*
 * Runs audio through DMOs driven as COM objects. CreateFilter binds an object from a moniker
 * display name. ConvertDmo uses that object to stream a WAV file through the DMO block by block.
 * The WMA helpers delegate to encoder and decoder classes and collect their output in memory. The
 * remaining helpers list a DMO's media types and convert an output byte count into an input byte
 * count.
 */
#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
#endregion

namespace Dalretro.Audio
{
    abstract class DmoConvert : IDisposable
    {
        /// <summary>
        /// PCM, Audio and WaveEx fill the input media type in ConvertDmo.
        /// </summary>
        internal static readonly Guid PCM = new Guid(0x00000001, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        internal static readonly Guid Audio = new Guid(0x73647561, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
		internal static readonly Guid WaveEx = new Guid(0x05589F81, 0xC356, 0x11CE, 0xBF, 0x01, 0x00, 0xAA, 0x00, 0x55, 0x59, 0x5A);
        internal static readonly Guid WMA = new Guid("{00000161-0000-0010-8000-00aa00389b71}");
        internal static readonly Guid WMA9 = new Guid("{00000162-0000-0010-8000-00aa00389b71}");
        #region Micorsoft WM Speech Codec DMO
        /// <summary>
        /// Both speech helpers pass a fixed DMO display name, together with the file name, to
        /// ConvertDmo.
        /// </summary>
        private static void DecodeWMSpeechDmo(string fileName)
        {
            ConvertDmo("@device:dmo:{874131CB-4ECC-443B-8948-746B89595D20}{00000000-0000-0000-0000-000000000000}", fileName);
        }
        private static void EncodeWMSpeechDmo(string fileName)
        {
            ConvertDmo("@device:dmo:{1F1F4E1A-2252-4063-84BB-EEE75F8856D5}{33D9A761-90C8-11D0-BD43-00A0C911CE86}", fileName);
        }
        /// <summary>
        /// Feeds a PCM WAV file to a DMO one block at a time and writes the DMO's output to
        /// fileName + ".wav". Blocks the DMO rejects are written to fileName + "1.wav" in the input
        /// format. The finally block closes the reader and both writers and releases the COM object
        /// whatever happens.
        /// </summary>
        private static void ConvertDmo(string DmoId, string  fileName)
        {
            object o = CreateFilter(DmoId);
            WaveReader wri = null;
            WaveWriter wr = null;
            WaveWriter wr1 = null;
            try
            {
            WinApi.IMediaObject mo = o as WinApi.IMediaObject;
            int inputStreamCount, inputStreamMax;

            mo.GetStreamCount(out inputStreamCount, out inputStreamMax);

            WinApi.AMMediaType AMTypeInput = new WinApi.AMMediaType();
            mo.GetInputType(0, 0, AMTypeInput);

            wri = new WaveReader(File.OpenRead(fileName));

            IntPtr formatPtr = wri.ReadFormat();

            // The input type starts as the DMO's first proposed type, with its media type, subtype
            // and format fields replaced by PCM audio described by the file's own format block.
            AMTypeInput.majortype = Audio;
            AMTypeInput.subtype = PCM;
            AMTypeInput.formattype = WaveEx;
            AMTypeInput.pbFormat = formatPtr;
            AMTypeInput.cbFormat = 50;

            WaveFormat inputFormat = AudioCompressionManager.GetWaveFormat(AMTypeInput.pbFormat);

            WinApi.DMOInputStreamInfo dsii;
            mo.GetInputStreamInfo(0, out dsii);

            mo.SetInputType(0, AMTypeInput, WinApi.DMOSetType.None);

            int MinSize, MaxSize, Alignment;
            mo.GetInputSizeInfo(0, out MinSize, out MaxSize, out Alignment);

            WinApi.AMMediaType AMTypeOutput = new WinApi.AMMediaType();
            // The output type is simply the first one the DMO offers once the input type has been
            // set.
            mo.GetOutputType(0, 0, AMTypeOutput);
            
            mo.SetOutputType(0, AMTypeOutput, WinApi.DMOSetType.None);

            WaveFormat outputFormat = AudioCompressionManager.GetWaveFormat(AMTypeOutput.pbFormat);

            // Streaming resources are allocated only after both types have been set.
            mo.AllocateStreamingResources();

            int OutputMinSize, OutputMaxSize;
            mo.GetOutputSizeInfo(0, out OutputMinSize, out OutputMaxSize);

            wr = new WaveWriter(File.Create(fileName + ".wav"), AudioCompressionManager.FormatBytes(AMTypeOutput.pbFormat));
            wr1 = new WaveWriter(File.Create(fileName + "1.wav"), AudioCompressionManager.FormatBytes(AMTypeInput.pbFormat));

            int pos = 0;
            // Each read takes one block of the input format, for example 4 bytes for 16-bit
            // stereo.
            int data_size = inputFormat.nBlockAlign;
            int kkk = 0;
			int me = 0;
            byte[] data;

            while (true)
            {
                data = wri.ReadDataInBytes(pos, data_size);
                pos += data_size;

                // At end of input, zero-filled blocks are fed to drain the DMO. kkk counts these
                // blocks and me counts blocks rejected before the end. The loop stops when kkk
                // exceeds me + 1, so me + 2 blocks of silence are sent; with 3 earlier rejections,
                // that is 5.
                if(data.Length == 0)
				{
					if(kkk > me + 1)
					{
						break;
					}
					data = new byte[data_size];
					kkk++;
				}

                WinApi.DMOInputStatusFlags dui;
                mo.GetInputStatus(0, out dui);

                // Both the input and output buffers are sized at 20 times the input block.
                MediaBuffer mb = new MediaBuffer(data.Length * 20);
                mb.LoadData(data, data.Length);

                // A nonzero result counts as a rejection while input remains. That block is logged,
                // never retried, and no output is pulled for it.
                int inputResult = mo.ProcessInput(0, mb, WinApi.DMOInputDataBuffer.None, 0, 0);
                if (inputResult != 0)
                {
                    // Rejected padding blocks are not counted, so the padding length is fixed once
                    // input runs out.
                    if (kkk == 0)
                    {
                        me++;
                    }
                    wr1.WriteData(data);
                    
                    continue;
                }
                WinApi.DMOOutputDataBuffer[] outputDataBuffer = new WinApi.DMOOutputDataBuffer[1];
                outputDataBuffer[0] = new WinApi.DMOOutputDataBuffer();
                outputDataBuffer[0].dwStatus = WinApi.DMOOutputDataBufferFlags.None;
                int outStatus;
                // One ProcessOutput call is made per accepted block, and only non-empty output is
                // written.
                MediaBuffer outputMediaBuffer = new MediaBuffer(data.Length * 20);
                outputDataBuffer[0].pBuffer = outputMediaBuffer;
                mo.ProcessOutput(WinApi.DMOProcessOutput.None, 1, outputDataBuffer, out outStatus);

                if (outputMediaBuffer.Length > 0)
                {
                    byte[] outData = new byte[outputMediaBuffer.Length];
                    outputMediaBuffer.RetrieveData(outData, 0);

                    wr.WriteData(outData);
                }
            }
            // Reached only when the loop breaks; an exception skips it and goes straight to the
            // finally block.
            mo.FreeStreamingResources();
            }
            finally
            {
                if (wri != null)
                {
                    wri.Close();
                }
                if (wr != null)
                {
                    wr.Close();
                }
                if (wr1 != null)
                {
                    wr1.Close();
                }
                if (o != null)
                {
                    Marshal.ReleaseComObject(o);
                }
            }
        }
        #endregion
        #region Micorsoft 
        #region Codec Dmo
        #region Encode
        /// <summary>
        /// Encodes everything from ar with DmoWmaEncoder into an in-memory WAV in the encoder's
        /// output format, then reads that WAV back to return its format pointer and data. The
        /// writer is closed only after the reader has taken both from the shared MemoryStream.
        /// </summary>
        public static void EncodeWmaDmo(IAudioReader ar, out IntPtr format, out byte[] data)
        {
            DmoWmaEncoder enc = new DmoWmaEncoder(ar);

            MemoryStream ms = new MemoryStream();

            IntPtr formatPtr = enc.OutputMediaType.Format;

            WaveWriter wtr = new WaveWriter(ms, AudioCompressionManager.FormatBytes(formatPtr));

            enc.Convert(wtr);

            
            enc.Close();

            WaveReader wri = new WaveReader(ms);

            format = wri.ReadFormat();
            data = wri.ReadData();

            wtr.Close();
            wri.Close();
        }

        #endregion
        #region Decode

        /// <summary>
        /// Decoding counterpart of EncodeWmaDmo, using DmoWmaDecoder with the same
        /// write-then-read-back order.
        /// </summary>
        public static void DecodeWmaDmo(IAudioReader ar, out IntPtr format, out byte[] data)
        {
            DmoWmaDecoder dec = new DmoWmaDecoder(ar);

            MemoryStream ms = new MemoryStream();

            IntPtr formatPtr = dec.OutputMediaType.Format;

            WaveWriter wtr = new WaveWriter(ms, AudioCompressionManager.FormatBytes(formatPtr));

            dec.Convert(wtr);


            dec.Close();

            WaveReader wri = new WaveReader(ms);

            format = wri.ReadFormat();
            data = wri.ReadData();

            wtr.Close();
            wri.Close();
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Requests input types at index 0, 1, 2 and so on for stream 0 until GetInputType returns
        /// any nonzero result, such as DmoResults.E_NoMoreItems. If the call fails at index 0, the
        /// list is empty.
        /// </summary>
        internal static List<DsMediaType> GetSupportedInputFormats(WinApi.IMediaObject mo)
        {
            List<DsMediaType> list = new List<DsMediaType>();
            int hresult = 0;
            
            int index = 0;
            while (hresult == 0)
            {
                WinApi.AMMediaType mediaType = new WinApi.AMMediaType();
                hresult = mo.GetInputType(0, index, mediaType);
                if (hresult == 0)
                {
                    list.Add(new DsMediaType(mediaType));
                }
                index++;
            }
            return list;
        }

        /// <summary>
        /// Same enumeration, over the output types of stream 0.
        /// </summary>
        internal static List<DsMediaType> GetSupportedOutputFormats(WinApi.IMediaObject mo)
        {
            List<DsMediaType> list = new List<DsMediaType>();
            int hresult = 0;
            
            int index = 0;
            while (hresult == 0)
            {
                WinApi.AMMediaType mediaType = new WinApi.AMMediaType();
                hresult = mo.GetOutputType(0, index, mediaType);
                if (hresult == 0)
                {
                    list.Add(new DsMediaType(mediaType));
                }
                index++;
            }
            return list;
        }
        /// <summary>
        /// Divides the output size by the ratio of average byte rates, then rounds down to a whole
        /// input block. For example, with 32000 input bytes/s (block 4) and 16000 output bytes/s,
        /// the ratio is 0.5. An output size of 1001 then gives 2002, which is trimmed to 2000.
        /// </summary>
        internal static int OutputToInputSize(WaveFormat inputFormat, WaveFormat outputFormat, long outputSize)
        {
            double ratio = ((double)outputFormat.nAvgBytesPerSec) / inputFormat.nAvgBytesPerSec;
            int inputSize = (int)(outputSize / ratio);
            if (inputSize % inputFormat.nBlockAlign != 0)
            {
                inputSize -= inputSize % inputFormat.nBlockAlign;
            }
            return inputSize;
        }
        /// <summary>
        /// Parses the display name into a moniker and binds it to an IBaseFilter. Failures from
        /// creating the bind context or parsing the name become exceptions via
        /// Marshal.ThrowExceptionForHR. The bind context and moniker are released here, but the
        /// returned object belongs to the caller, as in ConvertDmo's finally block.
        /// </summary>
        internal static WinApi.IBaseFilter CreateFilter(string displayName)
        {
            WinApi.IBaseFilter ret = null;

            System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx = null;
            System.Runtime.InteropServices.ComTypes.IMoniker moniker = null;

            try
            {
                Marshal.ThrowExceptionForHR(WinApi.CreateBindCtx(0, out bindCtx));

                int eaten;
                Marshal.ThrowExceptionForHR(WinApi.MkParseDisplayName(bindCtx, displayName, out eaten, out moniker));

                Guid guid = typeof(WinApi.IBaseFilter).GUID;
                object result;
                moniker.BindToObject(bindCtx, null, ref guid, out result);

                ret = (WinApi.IBaseFilter)result;
            }
            finally
            {
                if (bindCtx != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bindCtx);
                }
                if (moniker != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(moniker);
                }
            }
            return ret;
        }
        public void Dispose()
        {
          
        }
    }
}
