using System;
using System.Security.Permissions;

namespace Dalretro.Audio {
	[Serializable]
	public class SoxException : Exception {
		private int _code;

		/// <summary>
		/// Instatiates a new <see cref="SoxException"/>.
		/// </summary>
		public SoxException(int code, string message) : base(message) {
			_code = code;
		}

		/// <summary>
		/// The code of the error.
		/// </summary>
		public int Code {
			get { return this._code; }
		}
	}
}
