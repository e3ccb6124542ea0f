using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for profiles.
    /// </summary>
    [Serializable]
    public sealed class ProfileMeta : SerializableBase, IProfileMeta
    {
        /// <inheritdoc />
        public string FirstName { get; private set; }

        /// <inheritdoc />
        public string LastName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileMeta"/> class.
        /// </summary>
        public ProfileMeta(IProfileMeta profileMeta)
        {
            FirstName = profileMeta.FirstName;
            LastName = profileMeta.LastName;
        }
        
        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        private ProfileMeta(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // no-op
        }
    }
}
