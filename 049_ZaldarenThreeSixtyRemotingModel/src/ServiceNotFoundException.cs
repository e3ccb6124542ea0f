using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Thrown to indicate that the 360 service could not be located.
    /// </summary>
    [Serializable]
    public sealed class ServiceNotFoundException : Exception
    {
        /// <summary>
        /// Gets the path calculated by taking the solution folder and going to the conventional project output location.
        /// </summary>
        public string? CalculatedPath { get; }

        /// <summary>
        /// Gets the value that was read from the Windows registry.
        /// </summary>
        public string? RegistryValue { get; }

        /// <summary>
        /// Gets the list of paths that were checked.
        /// </summary>
        public IReadOnlyList<string> CheckedPaths { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        public ServiceNotFoundException()
        {
            // CheckedPaths is never null: every constructor sets it, falling back to an empty
            // array, so callers can enumerate it without a check.
            CheckedPaths = Array.Empty<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ServiceNotFoundException(string message)
            : base(message)
        {
            CheckedPaths = Array.Empty<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="calculatedPath">The path calculated by taking the solution folder and going to the conventional project output location.</param>
        /// <param name="registryValue">The value that was read from the Windows registry.</param>
        /// <param name="checkedPaths">The paths that were checked to see of the service has an entry.</param>
        public ServiceNotFoundException(string message, string? calculatedPath, string? registryValue, IReadOnlyList<string>? checkedPaths)
            : base(message)
        {
            CalculatedPath = calculatedPath;
            RegistryValue = registryValue;
            // A null list becomes an empty array, which keeps CheckedPaths non-null.
            CheckedPaths = checkedPaths ?? Array.Empty<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ServiceNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
            CheckedPaths = Array.Empty<string>();
        }

        /// <summary>
        /// Runs when the exception is deserialized, for example after it crosses a remoting
        /// boundary. The keys read here must match the ones written in GetObjectData.
        /// </summary>
        private ServiceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            CalculatedPath = info.GetString("CalculatedPath");
            RegistryValue = info.GetString("RegistryValue");
            // This cast holds only because GetObjectData always stores a string[]. Storing any
            // other list type under this key would make it throw an InvalidCastException.
            CheckedPaths = (string[])info.GetValue("CheckedPaths", typeof(string[]))!;
        }

        /// <inheritdoc/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("CalculatedPath", CalculatedPath);
            info.AddValue("RegistryValue", RegistryValue);
            // Reuses the list when it already is an array and copies it otherwise, so the stored
            // value is always a string[].
            info.AddValue("CheckedPaths", CheckedPaths is string[] paths ? paths : CheckedPaths.ToArray());
        }
    }
}
