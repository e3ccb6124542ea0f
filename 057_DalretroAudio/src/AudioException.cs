/*
 * Wraps numeric waveOut and waveIn error codes in exceptions derived from AudioException. Each
 * exception keeps the code it was built with and turns it into text only when Message is read, by
 * asking the matching WinApi error-text call to fill a 256-character buffer.
 */
using System;
using System.Text;

namespace Dalretro.Audio
{
	[Serializable]
	public class WaveOutException: AudioException
	{
		public WaveOutException(int errorCode)
		{
            _errorCode = errorCode;
		}

        private int _errorCode;
        public int ErrorCode
		{
			get
			{
                return _errorCode;
			}
		}

        public override string Message
        {
            get
            {
                // Message is rebuilt on every read, and 256 characters is all the buffer the
                // error-text call is allowed to fill.
                int cchText = 256;
                StringBuilder sb = new StringBuilder(cchText);
                WinApi.waveOutGetErrorText(_errorCode, sb, cchText);
                return sb.ToString();
            }
        }
	}
	[Serializable]
	public class WaveInException: AudioException
	{
		public WaveInException(int errorCode)
		{
            _errorCode = errorCode;
		}

        private int _errorCode;
        public int ErrorCode
		{
			get
			{
                return _errorCode;
			}
		}
        public override string Message
        {
            get
            {
                int cchText = 256;
                StringBuilder sb = new StringBuilder(cchText);
                WinApi.waveInGetErrorText(_errorCode, sb, cchText);
                return sb.ToString();
            }
        }
	}

}
