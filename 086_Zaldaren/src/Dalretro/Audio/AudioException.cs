/*
 * Exception carrying a caller-supplied message, returned from Message; the parameterless
 * constructor leaves it empty.
 */
using System;

namespace Dalretro.Audio
{
	[Serializable]
    public class AudioException: System.Exception
	{
		private string   _message = "";
		public AudioException(string message)
		{
			_message = message;
		}

		public AudioException()
			:this("")
		{
		}

		public override string Message
		{
			get
			{
				return _message;
			}
		}
	}
}
