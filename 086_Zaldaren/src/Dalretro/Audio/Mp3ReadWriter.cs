/*
 * Combines MP3 reading and writing over one stream. Reads come from the `Mp3Reader` base, and
 * every write is forwarded to an `Mp3Writer` built on the same stream.
 */
using System;
using System.IO;

namespace Dalretro.Audio
{
    public class Mp3ReadWriter : Mp3Reader, IAudioReadWriter
    {
        
        /// <summary>
        /// A format handle given here is returned by `GetFormat` without scanning the stream.
        /// </summary>
        public Mp3ReadWriter(Stream input,IntPtr format)
            : base(input)
        {
            mw = new Mp3Writer(input);
            _format = format;
        }

        private IntPtr _format = IntPtr.Zero;
        /// <summary>
        /// Falls back to scanning the stream when no format was supplied at construction.
        /// </summary>
        public IntPtr GetFormat()
        {
            if (_format == IntPtr.Zero)
                return ReadFormat();

            return _format;
        }
        #region Constructors

        public Mp3ReadWriter(Stream input)
            : base(input)
        {
            mw = new Mp3Writer(input);
        }
        #endregion

        private Mp3Writer mw;

        #region [ Methods Region ]
        #region Close
        /// <summary>
        /// The reader side is closed first, then the writer on the same stream.
        /// </summary>
        public override void Close()
        {
            base.Close();
            mw.Close();
        }
        #endregion

        public void WriteData(byte[] buffer)
        {
            mw.WriteData(buffer);
        }

        public long WriteData(byte[] buffer, long position)
        {
            return mw.WriteData(buffer, position);
        }

        public long WriteData(byte[] buffer, long position, WriteMode mode)
        {
            return mw.WriteData(buffer, position, mode);
        }

        public void WriteID3v1Tag(ID3v1 tag)
        {
            mw.WriteID3v1Tag(tag);
        }
        #endregion
    }
}
