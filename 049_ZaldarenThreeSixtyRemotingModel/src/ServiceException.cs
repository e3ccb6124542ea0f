using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model {
	/// <summary>
	/// Represents an error that occurs when communicating with the service.
	/// </summary>
	[Serializable]
	public sealed class ServiceException : Exception {
		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceException"/> class.
		/// </summary>
		public ServiceException() {
			// no-op
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceException"/> class.
		/// </summary>
		/// <param name="message">Message</param>
		public ServiceException(string message) : base(message) {
			// no-op
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceException"/> class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Exception</param>
		public ServiceException(string message, Exception innerException) : base(message, innerException) {
			// no-op
		}
		
		/// <summary>
		/// Constructor used for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private ServiceException(SerializationInfo info, StreamingContext context) : base(info, context) {
			// no-op
		}
	}
}
