/*
 * Base class for audio file readers: a BinaryReader over the stream with ASCII encoding, leaving
 * format, data, duration and length reading to subclasses. Milliseconds2Bytes calls ReadFormat on
 * every call and passes that format pointer and the duration to AudioCompressionManager for the
 * byte count.
 */
using System;
using System.IO;
using System.Text;

namespace Dalretro.Audio
{
    public abstract class AudioReader : BinaryReader, IAudioReader
    {
        public abstract IntPtr ReadFormat();

        public abstract byte[] ReadData();

        public AudioReader(Stream input)
            : base(input, Encoding.ASCII)
        {
        }

        public virtual int Milliseconds2Bytes(int milliseconds)
        {
            return AudioCompressionManager.Milliseconds2Bytes(ReadFormat(), milliseconds);
        }

        public abstract int GetDurationInMS();

        public abstract int GetLengthInBytes();

        public abstract byte[] ReadData(int skipSeconds);

        public abstract byte[] ReadDataInBytes(int skipBytes);

        public abstract byte[] ReadData(int skipSeconds, int readSeconds);

        public abstract byte[] ReadDataInBytes(int skipBytes, int readBytes);

    }
}
