/*
 * Encodes how a sound is played: stop and no-multiple flags, optional in and out points, a loop
 * count and envelope points. A single flag byte says which optional fields follow. Write derives
 * each presence flag from whether the value is non-zero or the envelope list is non-empty, so a
 * zero in point, out point or loop count is left out and reads back as zero.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class SoundInfo : IBitStreamWriteable, IBitStreamReadable
	{
		private bool _stop;
		private bool _allowMultiple;
		private uint _loopCount;
		private uint _inPoint;
		private uint _outPoint;
		private SoundEnvelopeCollection _envelopes = new SoundEnvelopeCollection();
        private byte _reserved0;

		public SoundInfo()
		{
		}

        public bool Stop
        {
            get {return _stop;}
            set {_stop = value;}
        }

        public bool AllowMultiple
        {
            get {return _allowMultiple;}
            set {_allowMultiple = value;}
        }

        public uint LoopCount
        {
            get {return _loopCount;}
            set {_loopCount = value;}
        }

        public uint InPoint
        {
            get {return _inPoint;}
            set {_inPoint = value;}
        }

        public uint OutPoint
        {
            get {return _outPoint;}
            set {_outPoint = value;}
        }

        public SoundEnvelopeCollection Envelopes
        {
            get {return _envelopes;}
        }

        public void Write(BitStreamWriter writer)
		{
			writer.WriteBits(_reserved0,2);
			writer.Write(_stop);
			// The stored bit means multiple plays are not allowed, so it is inverted on both write
			// and read.
			writer.Write(!_allowMultiple);
			writer.Write(_envelopes.Count > 0);
			writer.Write(_loopCount != 0);
			writer.Write(_outPoint != 0);
			writer.Write(_inPoint != 0);
			// The optional fields follow in the reverse order of their flags: in point, out point,
			// loop count, then envelopes.
			if(_inPoint != 0)
			{
				writer.Write(_inPoint);
			}
			if(_outPoint != 0)
			{
				writer.Write(_outPoint);
			}
			if(_loopCount > 0)
			{
				// The loop count is written in 16 bits and the envelope count in 8, matching the
				// widths Read uses.
				writer.Write((ushort) _loopCount);
			}
			if(_envelopes.Count > 0)
			{
				writer.Write((byte) _envelopes.Count);
			}
			foreach(SoundEnvelope env in _envelopes)
			{
				writer.Write(env);
			}
		}

		public void Read(BitStreamReader reader)
		{
			_reserved0 = (byte) reader.ReadBits(2);
			_stop = reader.ReadBit();
			_allowMultiple = !reader.ReadBit();
			bool hasEnvelope = reader.ReadBit();
			bool hasLoops = reader.ReadBit();
			bool hasOutPoint = reader.ReadBit();
			if(reader.ReadBit())
			{
				_inPoint = reader.ReadDWord();
			}
			if(hasOutPoint)
			{
				_outPoint = reader.ReadDWord();
			}
			if(hasLoops)
			{
				_loopCount = reader.ReadWord();
			}
			if(hasEnvelope)
			{
				byte count = reader.ReadByte();
				for(int i = 0; i < count; ++i)
				{
					SoundEnvelope env = new SoundEnvelope();
					reader.Read(env);
					_envelopes.Add(env);
				}
			}
		}
	}
}
