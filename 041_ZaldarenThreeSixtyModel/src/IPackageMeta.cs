using System;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a package meta
    /// </summary>
    public interface IPackageMeta : IEquatable<IPackageMeta>
    {
        /// <summary>
        /// Gets the ID
        /// </summary>
        /// <value>The ID</value>
        string Id { get; }

        /// <summary>
        /// Gets the name
        /// </summary>
        /// <value>The name</value>
        string Name { get; }

        /// <summary>
        /// Gets the package
        /// </summary>
        /// <value>The package</value>
        IPackage Package { get; }

        /// <summary>
        /// Gets the date
        /// </summary>
        /// <value>The date</value>
        DateTimeOffset PublishedAt { get; }
    }
}
