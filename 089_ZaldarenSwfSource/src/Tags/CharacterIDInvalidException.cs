/*
 * A serializable exception with the three standard constructors and no data of its own.
 */
using System;
using System;

namespace Zaldaren.SwfSource.Tags
{
	[Serializable]
	public sealed class CharacterIDInvalidException : System.Exception
	{
		public CharacterIDInvalidException()
			: base()
		{
		}
		public CharacterIDInvalidException(string message)
			: base(message)
		{
		}
		public CharacterIDInvalidException(string message, Exception ex)
			: base(message, ex)
		{
		}
	}
}
