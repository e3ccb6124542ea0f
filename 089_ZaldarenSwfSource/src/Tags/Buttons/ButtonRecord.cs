/*
 * One button state entry, giving the states it appears in, the character placed, its depth, its
 * matrix and a colour transform that is read and written only under DefineButton2. The first byte
 * packs 4 reserved bits, kept so they can be written back, and then the HitTest, Down, Over and Up
 * flags in that order.
 */
namespace Zaldaren.SwfSource.Tags.Buttons
{
	public sealed class ButtonRecord : IBitStreamWriteable, IBitStreamReadable, ICharacter
	{
		private ButtonStates _states;
		private ushort _characterID;
		private ushort _depth;
		private Matrix _matrix = new Matrix();
		private ColorTransform _colorTransform = new ColorTransform();
		private byte _reserved0;

		public ButtonRecord()
		{

		}

		public ButtonStates States
		{
			get
			{
				return _states;
			}

			set
			{
				_states = value;
			}
		}

		public ushort CharacterID
		{
			get
			{
				return _characterID;
			}

			set
			{
				_characterID = value;
			}
		}

		public ushort Depth
		{
			get
			{
				return _depth;
			}

			set
			{
				_depth = value;
			}
		}

		public Matrix Matrix
		{
			get
			{
				return _matrix;
			}

			set
			{
				_matrix = value;
			}
		}

		public ColorTransform ColorTransform
		{
			get
			{
				return _colorTransform;
			}

			set
			{
				_colorTransform = value;
			}
		}

		public void Write(BitStreamWriter writer)
		{
			writer.WriteBits(_reserved0, 4);
			writer.Write(((_states & ButtonStates.HitTest) != 0));
			writer.Write(((_states & ButtonStates.Down) != 0));
			writer.Write(((_states & ButtonStates.Over) != 0));
			writer.Write(((_states & ButtonStates.Up) != 0));
			writer.Write(_characterID);
			writer.Write(_depth);
			writer.Write(_matrix);
			// The matrix may end partway through a byte, so flushing aligns the stream before the
			// colour transform.
			writer.Flush();

			if (writer.Context["tag"] is DefineButton2)
			{
				writer.Write(_colorTransform);
			}
		}

		public void Read(BitStreamReader reader)
		{
			_reserved0 = (byte)reader.ReadBits(4);
			if (reader.ReadBit()) _states |= ButtonStates.HitTest;
			if (reader.ReadBit()) _states |= ButtonStates.Down;
			if (reader.ReadBit()) _states |= ButtonStates.Over;
			if (reader.ReadBit()) _states |= ButtonStates.Up;
			_characterID = reader.ReadCharacterID();
			_depth = reader.ReadWord();
			_matrix = new Matrix();
			reader.Read(_matrix);
			if (reader.Context["tag"] is DefineButton2)
			{
				// Under DefineButton2 the transform is read as ColorTransformWithAlpha. Under
				// other tags the instance from the field initialiser stays.
				_colorTransform = new ColorTransformWithAlpha();
				reader.Read(_colorTransform);
			}
		}
	}
}
