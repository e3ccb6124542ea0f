/*
 * Stream block for formats without a parser, keeping the whole tag content as raw bytes.
 * ReadContent throws if Length exceeds the bytes left in the stream. WriteContent copies Data back
 * unchanged to the underlying stream.
 */
using System;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class UnknownSoundStreamBlock : SoundStreamBlock
	{
        private byte[] _data;

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

	    protected override void ReadContent(BitStreamReader stream)
	    {
            if(Length > stream.Stream.Length - stream.Stream.Position)
            {
                throw new Exception("Invalid sound stream block length");
            }

            _data = new byte[(int) Length];
            stream.Stream.ReliableRead(_data, 0, _data.Length);
        }

	    protected override void WriteContent(BitStreamWriter stream)
	    {
            stream.Stream.Write(_data, 0, _data.Length);
        }
	}
}
