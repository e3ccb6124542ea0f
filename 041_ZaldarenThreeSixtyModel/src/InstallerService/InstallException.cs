/*
 * An exception that carries a numeric ErrorCode from an install; when deserializing, the private
 * constructor restores only the base Exception state.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class InstallException : Exception
    {
        public uint ErrorCode { get; private set; }

        public InstallException(uint errorCode)
        {
            this.ErrorCode = errorCode;
        }

        private InstallException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
