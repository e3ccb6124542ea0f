/*
 * Serializable copy of a platform's OS and type, built from any IPlatform, with private setters
 * that fix both values after construction.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model.Internal
{
    [Serializable]
    public sealed class Platform : SerializableBase, Zaldaren.ThreeSixty.Model.IPlatform
    {
        #region Properties
        public Zaldaren.ThreeSixty.Model.PlatformOs Os { get; private set; }
        public Zaldaren.ThreeSixty.Model.PlatformType Type { get; private set; }
        #endregion

        #region Constructors
        public Platform(Zaldaren.ThreeSixty.Model.IPlatform platform)
        {
            Os = platform.Os;
            Type = platform.Type;
        }
        #endregion

        #region Constructors (SerializableBase Abstract Implementations)
        /// <summary>
        /// This constructor is private because the class is sealed. It exists for deserialization
        /// and forwards info and context to SerializableBase.
        /// </summary>
        private Platform(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
