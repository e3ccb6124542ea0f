using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Buttons
{
	/// <summary>
	///     Represents a DefineButton2 structure.
	/// </summary>
	public sealed class DefineButton2 : TagBase
	{
		/// <summary>
		///     <see cref="ButtonRecordCollection" /> to store the ButtonRecords for this button.
		/// </summary>
		private readonly ButtonRecordCollection records = new ButtonRecordCollection();

		/// <summary>
		///     Character id to provide to the button.
		/// </summary>
		private ushort characterId;

		/// <summary>
		///     Represents if the button is a menu.
		/// </summary>
		private bool trackAsMenu;

		/// <summary>
		///     Constructor.  Initializes command to DefineButton2.
		/// </summary>
		public DefineButton2() : base((ushort)TagCodes.DefineButton2)
		{
			AutoCalcLength = true;
		}

		/// <summary>
		///     Gets the actions of the button.
		/// </summary>
		public ButtonConditionActionCollection Actions { get; } = new ButtonConditionActionCollection();

		#region Methods

		/// <summary>
		///     Write this button to the stream.
		/// </summary>
		/// <param name="stream">Stream to write to.</param>
		protected override void WriteContent(BitStreamWriter stream)
		{
			// Write id.
			stream.Write(characterId);

			// Write reserved bits.
			stream.WriteBits(0, 7);

			// Write track as menu.
			stream.Write(trackAsMenu);

			// Get a new stream to write the rest of this block into as we need to calculate the length of the records to use
			using (var ms = new NativeMemoryStream())
			{
				var recordsStream = new BitStreamWriter(ms);

				// Write the records
				foreach (ButtonRecord record in this.records)
				{
					recordsStream.Write(record);
				}

				// Flush any remaining bits in the stream.
				recordsStream.Flush();

				// Write offset from this field to the action fields (field, records and terminator), or 0 if there are none
				stream.Write((ushort) (Actions.Count > 0 ? ms.Position + 3 : 0));

				stream.Flush();

				// Write the record data
				var buffer = ms.ToArray();
				stream.Stream.Write(buffer, 0, buffer.Length);
			}

			// Terminate the records block
			stream.Write((byte) 0);

			// Write the actions data
			foreach (ButtonConditionAction action in Actions)
			{
				stream.Write(action);
			}
		}

		/// <summary>
		///     Read a DefineButton2 from the given stream
		/// </summary>
		/// <param name="stream">Stream to read this button from.</param>
		protected override void ReadContent(BitStreamReader stream)
		{
			// Read Character ID
			characterId = stream.ReadCharacterID();
			// Read reserved bits
			stream.ReadBits(7);
			// Read if the button is track as a menu button
			trackAsMenu = stream.ReadBit();

			// Read offset to the conditional actions (if any)
			int offset = stream.ReadWord();

			// Actions Position.
			var actionsPosition = 0L;
			if (offset > 0)
			{
				actionsPosition = offset + stream.Stream.Position - 2;
			}


			// Read button records until we reach a null record.  
			while (stream.Peek() != 0)
			{
				var r = new ButtonRecord();
				stream.Read(r);
				records.Add(r);
			}
			// Read past the null terminator.
			stream.ReadByte();

			// Read actions (if any).
			while (actionsPosition > 0)
			{
				stream.Stream.Position = actionsPosition;
				var size = stream.ReadWord();

				if (size > 0)
				{
					// Subtract length of the action count from our position.
					actionsPosition = size + stream.Stream.Position - 2;
				}
				else
				{
					actionsPosition = 0;
				}

				var r = new ButtonConditionAction();
				stream.Read(r);
				Actions.Add(r);
			}
		}

		#endregion Methods
	}
}
