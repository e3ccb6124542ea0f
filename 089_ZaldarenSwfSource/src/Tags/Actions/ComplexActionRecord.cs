using System;
using System.Text;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// An action with content. Built in code, its parameters are written one after the other, each
	/// in the form of its type (PushType and byte one byte, short and ushort two, int and uint four,
	/// strings null-terminated, doubles in the AVM1 word order). Read from a stream, it keeps the
	/// content bytes as they were.
	/// </summary>
	public sealed class ComplexActionRecord : ActionRecord
	{
		private object[] _parameters;
		private byte[] _data;

		public ComplexActionRecord(ActionCode code, string param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, byte param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, sbyte param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, ushort param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, short param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, uint param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, int param) : this(code, new object[] { param })
		{
		}

		public ComplexActionRecord(ActionCode code, params object[] parameters) : base(code)
		{
			_parameters = parameters ?? new object[0];
		}

		/// <summary>
		/// An action read from a stream, with its content bytes.
		/// </summary>
		public ComplexActionRecord(ActionCode code, byte[] data) : base(code)
		{
			_data = data;
		}

		public object[] Parameters
		{
			get { return _parameters; }
		}

		public byte[] Data
		{
			get { return _data; }
		}

		protected override void WriteContent(BitStreamWriter writer)
		{
			if (_data != null)
			{
				writer.Stream.Write(_data, 0, _data.Length);
				return;
			}
			foreach (object p in _parameters)
			{
				WriteValue(writer, p);
			}
		}

		private static void WriteValue(BitStreamWriter writer, object value)
		{
			switch (value)
			{
				case PushType type:
					writer.Write((byte)type);
					break;
				case byte b:
					writer.Write(b);
					break;
				case sbyte sb:
					writer.Write((byte)sb);
					break;
				case bool flag:
					writer.Write((byte)(flag ? 1 : 0));
					break;
				case ushort us:
					writer.Write(us);
					break;
				case short s:
					writer.Write((ushort)s);
					break;
				case uint ui:
					writer.Write(ui);
					break;
				case int i:
					writer.Write((uint)i);
					break;
				case float f:
					writer.Stream.Write(BitConverter.GetBytes(f), 0, 4);
					break;
				case double d:
					// AVM1 doubles store the high 32 bits first, each half little-endian.
					byte[] bytes = BitConverter.GetBytes(d);
					writer.Stream.Write(bytes, 4, 4);
					writer.Stream.Write(bytes, 0, 4);
					break;
				case string str:
					byte[] text = Encoding.UTF8.GetBytes(str);
					writer.Stream.Write(text, 0, text.Length);
					writer.Write((byte)0);
					break;
				default:
					throw new ArgumentException("Unsupported action parameter: " + (value == null ? "null" : value.GetType().Name));
			}
		}
	}
}
