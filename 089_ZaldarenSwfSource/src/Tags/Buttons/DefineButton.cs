/*
 * Button tag holding a character ID, a zero-terminated list of button records and a list of
 * actions. On write the actions are also closed by a zero byte. On read they are collected into
 * the same collection through the ActionReader's event.
 */
using Zaldaren.SwfSource.Tags.Actions;

namespace Zaldaren.SwfSource.Tags.Buttons
{
	public sealed class DefineButton : TagBase, ICharacter, IActionContainer
	{
		private ushort _characterID;
		private ButtonRecordCollection _records = new ButtonRecordCollection();
		private ActionRecordCollection _actions = new ActionRecordCollection();

		public DefineButton() : base((ushort)TagCodes.DefineButton)
		{
			this.AutoCalcLength = true;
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

		public ButtonRecordCollection Records
		{
			get
			{
				return _records;
			}
		}

		public ActionRecordCollection Actions
		{
			get
			{
				return _actions;
			}
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(_characterID);
			foreach (ButtonRecord r in _records)
			{
				stream.Write(r);
			}
			stream.Write((byte)0);
			foreach (ActionRecord r in _actions)
			{
				stream.Write(r);
			}
			stream.Write((byte)0);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			_characterID = stream.ReadCharacterID();
			// A zero first byte marks the end of the records, so each record needs a nonzero state
			// flag or reserved bit to be read back.
			while (stream.Peek() != 0)
			{
				ButtonRecord r = new ButtonRecord();
				stream.Read(r);
				_records.Add(r);
			}
			stream.ReadByte();
			ActionReader reader = new ActionReader();
			reader.ActionRead += new ActionReadEventHandler(actionReader_ActionRead);
			reader.Read(stream);
		}

		private void actionReader_ActionRead(object sender, ActionReadEventArgs e)
		{
			_actions.Add(e.Action);
		}
	}
}
