/*
 * A general exception for installer service failures, with the three standard constructors and a
 * private one the runtime uses to rebuild the exception from serialized data.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class InstallServiceException : Exception
    {
        public InstallServiceException()
            : base()
        {
        }

        public InstallServiceException(string message)
            : base(message)
        {
        }

        public InstallServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        private InstallServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
