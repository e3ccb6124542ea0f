/*
 * Writes 16-bit PCM audio as a CAF stream, using itself as the BinaryWriter passed to the CafUtil
 * chunk helpers. The constructor emits the file header, a desc chunk holding the audio
 * description, and the header of a data chunk, and it remembers where that chunk's size field
 * sits. Each WriteData call appends samples at the end of the stream and then rewrites that size
 * with the running total.
 */
#region

using System;
using System.ComponentModel;
using System.IO;

#endregion

namespace Dalretro.Audio
{
    [Description("Writes CAF (Core Audio Format) data to the stream.")]
    public class CafWriter : AudioWriter
    {
        private IntPtr _format;
        private int dataSize;
        private int dataSizePosition;

        /// <summary>
        /// Throws unless the format pointer describes PCM with 16 bits per sample.
        /// </summary>
        public CafWriter(Stream output, IntPtr format)
            : base(output)
        {
            _format = format;
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(_format);

            if (wf.wFormatTag != (short) WaveFormatTag.WAVE_FORMAT_PCM)
            {
                throw new Exception();
            }

            if (wf.wBitsPerSample != 16)
            {
                throw new Exception();
            }

            byte[] caffheader = CafUtil.CAFFileHeader.CreateBytes();
            Write(caffheader);

            CafUtil.WriteChunk64(this, CafUtil.cafDesc, 32);
            byte[] arrFormat = WriteAudioFormat(wf);
            Write(arrFormat);

            CafUtil.WriteChunk64(this, CafUtil.cafData, 0);
            // The size field is the last 8 bytes written, so its offset is the current position
            // minus 8.
            dataSizePosition = (int) (BaseStream.Position - 8);
        }

        private static byte[] WriteAudioFormat(WaveFormat wf)
        {
            CafUtil.CAFAudioFormat format = new CafUtil.CAFAudioFormat();
            format.mSampleRate = wf.nSamplesPerSec;
            format.mFormatID = CafUtil.FourccBytes(CafUtil.cafLpcm);
            format.mFormatFlags = 0x2;
            // For 16-bit stereo, nBlockAlign is 4, so each one-frame packet holds 4 bytes.
            format.mBytesPerPacket = (uint) wf.nBlockAlign;
            format.mFramesPerPacket = 1;
            format.mChannelsPerFrame = (uint) wf.nChannels;
            format.mBitsPerChannel = (uint) wf.wBitsPerSample;

            // Swaps the fields before marshaling them into the 32 bytes that the desc chunk header
            // announced.
            return CafUtil.ToArray(format.CreateReversed());
        }

        public override void WriteData(byte[] buffer)
        {
            // An empty buffer returns early and leaves both the stream and the header untouched.
            int numberOfBytes = buffer.Length;
            if (numberOfBytes == 0)
            {
                return;
            }
            // Seeking to the end is needed because UpdateHeader leaves the position at the size
            // field.
            Seek(0, SeekOrigin.End);
            Write(buffer);

            dataSize += numberOfBytes;

            UpdateHeader(dataSize);
        }

        private void UpdateHeader(int dataSize)
        {
            Seek(dataSizePosition, SeekOrigin.Begin);
            Write((long) dataSize);
        }

        public override long WriteData(byte[] buffer, long position)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override long WriteData(byte[] buffer, long position, WriteMode mode)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
