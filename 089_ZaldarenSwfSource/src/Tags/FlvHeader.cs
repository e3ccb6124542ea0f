/*
 * Writes the FLV file header: the signature bytes, a version byte that defaults to 1, one flags
 * byte marking audio and video, and a 32-bit data offset.
 */
using System;
using System;

namespace Zaldaren.SwfSource.Tags
{
    public sealed class FlvHeader : IBitStreamWriteable
    {
        private bool _containsAudio;
        private bool _containsVideo;
        private int _version = 1;

        public FlvHeader()
        {
        }

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public bool ContainsAudio
        {
            get { return _containsAudio; }
            set { _containsAudio = value; }
        }

        public bool ContainsVideo
        {
            get { return _containsVideo; }
            set { _containsVideo = value; }
        }

        public void Write(BitStreamWriter writer)
        {
            writer.Write((byte)(byte)'F');
            writer.Write((byte)(byte)'L');
            writer.Write((byte)(byte)'V');
            writer.Write((byte)this._version);	//Version
            // Five reserved bits, the audio flag, one reserved bit and the video flag together
            // fill exactly one byte.
            writer.WriteBits((byte)0, 5);			//TypeFlagsReserved
            writer.Write(ContainsAudio);			//TypeFlagsAudio
            writer.WriteBits((byte)0, 1);			//TypeFlagsReserved
            writer.Write(ContainsVideo);			//TypeFlagsVideo
            // The offset 9 equals this header's own size: 3 signature bytes, 1 version, 1 flags
            // and 4 offset bytes.
            writer.WriteBits((uint)9, 32);			//DataOffset
        }
    }

}
