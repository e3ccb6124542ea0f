using System.Text;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// A DefineFunction action: the name, the parameter names and the body size, followed by the
	/// body. Length counts the record content and the body.
	/// </summary>
	public sealed class DefineFunctionActionRecord : ActionRecord, IActionContainer
	{
		private readonly ActionBlock _body = new ActionBlock();

		public DefineFunctionActionRecord(string name, string[] parameterNames) : base(ActionCode.DefineFunction)
		{
			Name = name ?? string.Empty;
			ParameterNames = parameterNames ?? new string[0];
		}

		public string Name { get; }

		public string[] ParameterNames { get; }

		public ActionRecordCollection Actions
		{
			get { return _body.Actions; }
		}

		private ushort RecordLength
		{
			get
			{
				int length = Encoding.UTF8.GetByteCount(Name) + 1 + 2 + 2;
				foreach (string p in ParameterNames)
				{
					length += Encoding.UTF8.GetByteCount(p) + 1;
				}
				return (ushort)length;
			}
		}

		public override ushort Length
		{
			get { return (ushort)(RecordLength + _body.Size); }
		}

		public override void Write(BitStreamWriter writer)
		{
			writer.Write((byte)Code);
			writer.Write(RecordLength);
			writer.Write(Name, true);
			writer.Write((ushort)ParameterNames.Length);
			foreach (string p in ParameterNames)
			{
				writer.Write(p, true);
			}
			writer.Write(_body.Size);
			_body.Write(writer);
		}
	}
}
