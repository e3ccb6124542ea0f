/*
 * Base class for audio file writers: a BinaryWriter over the output stream with ASCII encoding,
 * leaving all data writing to subclasses.
 */
using System.IO;
using System.Text;

namespace Dalretro.Audio
{
    public abstract class AudioWriter : BinaryWriter, IAudioWriter
    {
        public abstract void WriteData(byte[] buffer);

        public abstract long WriteData(byte[] buffer, long position);

        public abstract long WriteData(byte[] buffer, long position, WriteMode mode);

        public AudioWriter(Stream output)
            : base(output, Encoding.ASCII)
        {
        }
    }
}
