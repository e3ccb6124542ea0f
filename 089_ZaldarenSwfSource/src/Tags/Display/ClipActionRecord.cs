using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Actions;

namespace Zaldaren.SwfSource.Tags.Display
{
	/// <summary>
	/// The actions a placed clip runs on its events: the event flags, the size of what follows,
	/// the key code for KeyPress, then the actions and an end action.
	/// </summary>
	public sealed class ClipActionRecord : IBitStreamWriteable, IActionContainer
	{
		public ClipEvents Events { get; set; }

		public byte KeyCode { get; set; }

		public ActionRecordCollection Actions { get; } = new ActionRecordCollection();

		public void Write(BitStreamWriter writer)
		{
			writer.WriteBits((uint)Events, 32);
			bool keyPress = (Events & ClipEvents.KeyPress) == ClipEvents.KeyPress;
			using (NativeMemoryStream actions = new NativeMemoryStream())
			{
				BitStreamWriter actionWriter = new BitStreamWriter(actions);
				foreach (ActionRecord r in Actions)
				{
					actionWriter.Write(r);
				}
				actionWriter.Write((byte)0);
				actionWriter.Flush();

				writer.Write((uint)(actions.Length + (keyPress ? 1 : 0)));
				if (keyPress)
				{
					writer.Write(KeyCode);
				}
				writer.Flush();
				actions.Position = 0;
				writer.Write(actions);
			}
		}
	}
}
