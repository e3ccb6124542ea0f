/*
 * Holds a tag body as raw bytes, which SwfReader uses for unregistered tag codes, so such tags can
 * be written back unchanged.
 */
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags 
{
	public sealed class UnknownTag : TagBase
	{
		private byte[] _data;

		public UnknownTag() : base(0)
		{
		}

		public byte[] Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public override uint Length
		{
			get { return (uint)_data.Length; }
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			// Uses base.Length because this class's own Length depends on _data, which is only
			// filled here.
			_data = new byte[(int)base.Length];
			stream.Align();
			stream.Stream.ReliableRead(_data, 0, (int)base.Length);
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Align();
			stream.Stream.Write(_data, 0, _data.Length);
		}
	}
}
