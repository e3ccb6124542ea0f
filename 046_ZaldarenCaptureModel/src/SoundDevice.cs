/*
 * Audio device whose identity for equality and hashing is its Name, compared case-insensitively;
 * ID plays no part.
 */
using System;

namespace Zaldaren.Capture.Model
{
    /// <summary>
    /// An audio device that has a set of <see cref="SoundSource"/>'s.
    /// </summary>
    public sealed class SoundDevice
    {
        public int ID { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// This instance's Name must be non-null; devices named Mic and MIC with different IDs
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not SoundDevice soundDevice)
            {
                return false;
            }

            return Name.Equals(soundDevice.Name,
                               StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes with the same case-insensitive rule, so equal devices land in the same Dictionary
        /// or HashSet bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
