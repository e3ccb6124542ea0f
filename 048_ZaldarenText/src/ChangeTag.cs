using System;

namespace Zaldaren.Text
{
    /// <summary>
    /// Describes a change to a buffer.
    /// </summary>
    public struct ChangeTag
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type"></param>
        public ChangeTag(ChangeType type)
            : this()
        {
            // The timestamp is in UTC, so values can be compared without time zone effects. A
            // default-constructed ChangeTag has DateTime.MinValue instead.
            TimeStamp = DateTime.UtcNow;
            Type = type;
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> this notification was created in UTC format.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Gets the <see cref="ChangeType"/>.
        /// </summary>
        public ChangeType Type { get; private set; }
    }
}
