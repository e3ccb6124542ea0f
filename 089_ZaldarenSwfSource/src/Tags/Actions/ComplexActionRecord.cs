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
			_parameters = Decode(code, data);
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

		/// <summary>
		/// The parameters of read content, for the codes whose content is a list of values; other
		/// codes give none. The content bytes stay what is written back.
		/// </summary>
		private static object[] Decode(ActionCode code, byte[] data)
		{
			var values = new System.Collections.Generic.List<object>();
			int i = 0;
			try
			{
				switch (code)
				{
					case ActionCode.Push:
						while (i < data.Length)
						{
							PushType type = (PushType)data[i++];
							values.Add(type);
							switch (type)
							{
								case PushType.StringLiteral:
									values.Add(ReadString(data, ref i));
									break;
								case PushType.Float:
									values.Add(BitConverter.ToSingle(data, i));
									i += 4;
									break;
								case PushType.Register:
								case PushType.Constant8:
									values.Add(data[i++]);
									break;
								case PushType.Boolean:
									values.Add(data[i++] != 0);
									break;
								case PushType.Double:
									byte[] bytes = new byte[8];
									Array.Copy(data, i + 4, bytes, 0, 4);
									Array.Copy(data, i, bytes, 4, 4);
									values.Add(BitConverter.ToDouble(bytes, 0));
									i += 8;
									break;
								case PushType.Integer:
									values.Add(BitConverter.ToInt32(data, i));
									i += 4;
									break;
								case PushType.Constant16:
									values.Add(BitConverter.ToUInt16(data, i));
									i += 2;
									break;
							}
						}
						break;
					case ActionCode.ConstantPool:
						ushort count = BitConverter.ToUInt16(data, 0);
						values.Add(count);
						i = 2;
						for (int n = 0; n < count; n++)
							values.Add(ReadString(data, ref i));
						break;
					case ActionCode.GetUrl:
					case ActionCode.SetTarget:
					case ActionCode.GotoLabel:
						while (i < data.Length)
							values.Add(ReadString(data, ref i));
						break;
					case ActionCode.GotoFrame:
						values.Add(BitConverter.ToUInt16(data, 0));
						break;
					case ActionCode.If:
					case ActionCode.Jump:
						values.Add(BitConverter.ToInt16(data, 0));
						break;
					case ActionCode.StoreRegister:
						values.Add(data[0]);
						break;
				}
			}
			catch (ArgumentException)
			{
				// Content too short for its code: what was decoded so far stands.
			}
			catch (IndexOutOfRangeException)
			{
			}
			return values.ToArray();
		}

		private static string ReadString(byte[] data, ref int i)
		{
			int end = Array.IndexOf(data, (byte)0, i);
			if (end < 0)
				end = data.Length;
			string s = Encoding.UTF8.GetString(data, i, end - i);
			i = end + 1;
			return s;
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
