/*
 * Reads and writes MP3 sound bodies: a signed 16-bit seek value followed by consecutive MP3
 * frames. Read keeps pulling frames through Mp3Reader until the stream reaches the computed end.
 * Write flushes the bit writer, then copies each frame's bytes straight to the underlying stream.
 */
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Sounds
{
    public sealed class Mp3SoundData : ISoundData
    {
        private short _seekSamples;
        private Mp3Frame[] _mp3Frames;

        public short SeekSamples
        {
            get { return _seekSamples; }
            set { _seekSamples = value; }
        }

        public Mp3Frame[] Mp3Frames
        {
            get { return _mp3Frames; }
            set { _mp3Frames = value; }
        }

	    public void Write(BitStreamWriter writer)
	    {
            writer.Write((ushort) _seekSamples);
            writer.Flush();

            foreach(Mp3Frame frame in _mp3Frames)
            {
                writer.Stream.Write(frame.Data, 0, frame.Data.Length);
            }
	    }

	    public void Read(BitStreamReader reader, int length)
	    {
            _seekSamples = (short) reader.ReadWord();

            // length still counts the two-byte seek field just read, hence the minus 2; with a
            // length of 418, frames are read until 416 bytes past the current position.
            long end = reader.Stream.Position + length - 2;
            ArrayList mp3FrameList = new ArrayList();

            while(reader.Stream.Position < end)
            {
                Mp3Frame frame = new Mp3Frame();
                Mp3Reader mp3Reader = new Mp3Reader();
                byte[] mp3Data;

                mp3Reader.ReadMp3Data(reader.Stream, out mp3Data);
                frame.Data = mp3Data;
                mp3FrameList.Add(frame);
            }

            _mp3Frames = (Mp3Frame[]) mp3FrameList.ToArray(typeof(Mp3Frame));
	    }
    }
}
