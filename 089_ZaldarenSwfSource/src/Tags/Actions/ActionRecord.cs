using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// An AVM1 action: a code byte, for codes from 0x80 up a 16-bit length, then the content.
	/// </summary>
	public abstract class ActionRecord : TagBase
	{
		protected ActionRecord(ActionCode code) : base((ushort)code)
		{
		}

		public new ActionCode Code
		{
			get { return (ActionCode)base.Code; }
		}

		/// <summary>
		/// The content length, measured by writing the content.
		/// </summary>
		public new virtual ushort Length
		{
			get
			{
				using (NativeMemoryStream stream = new NativeMemoryStream())
				{
					BitStreamWriter writer = new BitStreamWriter(stream);
					WriteContent(writer);
					writer.Flush();
					return (ushort)stream.Length;
				}
			}
		}

		public static ushort GetHeaderLength(ActionCode code)
		{
			return (ushort)((byte)code >= 0x80 ? 3 : 1);
		}

		public override void Write(BitStreamWriter writer)
		{
			writer.Write((byte)Code);
			if ((byte)Code >= 0x80)
			{
				writer.Write(Length);
			}
			WriteContent(writer);
		}

		public override void Read(BitStreamReader reader)
		{
			ReadContent(reader);
		}
	}
}
