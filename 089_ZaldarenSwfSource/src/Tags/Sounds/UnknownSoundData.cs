/*
 * Keeps the body of a sound in an unrecognised format as raw bytes. Read accepts only a length
 * between zero and the bytes left in the stream. A tag shorter than its header, such as
 * DefineSound passing Length - 7 = -3, throws instead of allocating.
 */
using System;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class UnknownSoundData : ISoundData
	{
		private byte[] _data;

        public byte[] RawData
        {
            get { return _data; }
            set { _data = value; }
        }

	    public void Write(BitStreamWriter writer)
	    {
            writer.Flush();
            writer.Stream.Write(_data, 0, _data.Length);
        }

	    public void Read(BitStreamReader reader, int length)
	    {
            if(length < 0 || length > reader.Stream.Length - reader.Stream.Position)
            {
                throw new Exception("Invalid sound data length");
            }

            _data = new byte[length];
            reader.Stream.ReliableRead(_data, 0, _data.Length);
	    }
    }
}
