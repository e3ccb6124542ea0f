/*
 * One point of a sound envelope: a 32-bit position and 16-bit left and right levels, eight bytes
 * in all. Read and Write use the same field order, so a point that is read and then written keeps
 * its layout.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class SoundEnvelope : IBitStreamWriteable, IBitStreamReadable
	{
		private uint _pos44;
		private ushort _leftLevel;
		private ushort _rightLevel;

		public SoundEnvelope()
		{
		}		


        public uint Pos44
        {
            get {return _pos44;} 
            set {_pos44 = value;}
        }
        public ushort LeftLevel
        {
            get {return _leftLevel;} 
            set {_leftLevel = value;}
        }
        public ushort RightLevel
        {
            get {return _rightLevel;} 
            set {_rightLevel = value;}
        }

        public void Write(BitStreamWriter writer)
		{
		writer.Write(_pos44);
		writer.Write(_leftLevel);
		writer.Write(_rightLevel);
		}

		public void Read(BitStreamReader stream)
		{
		_pos44 = stream.ReadDWord();
		_leftLevel = stream.ReadWord();
		_rightLevel = stream.ReadWord();
		}
	}
}
