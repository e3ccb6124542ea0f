using System;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A filter display value option.
    /// </summary>
    public interface IFilterValue : IEquatable<IFilterValue>
    {
        /// <summary>
        /// The display name of this option.
        /// </summary>
        string Name { get; }
    }
}
