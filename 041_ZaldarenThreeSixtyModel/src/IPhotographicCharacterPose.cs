using System;
using System.Drawing;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a photographic character pose
    /// </summary>
    public interface IPhotographicCharacterPose : IEquatable<IPhotographicCharacterPose>
    {
        /// <summary>
        /// Gets the ID
        /// </summary>
        /// <value>
        /// The ID
        /// </value>
        string Id { get; }

        /// <summary>
        /// Gets whether this is the default pose
        /// </summary>
        /// <value>
        /// Whether this is the default pose
        /// </value>
        bool IsDefault { get; }

        /// <summary>
        /// Gets the path
        /// </summary>
        /// <value>
        /// The path
        /// </value>
        string Path { get; }

        /// <summary>
        /// Gets the thumbnail path
        /// </summary>
        /// <value>
        /// The thumbnail path
        /// </value>
        string ThumbnailPath { get; }

        /// <summary>
        /// Gets the headshot cropping bounds
        /// </summary>
        /// <value>
        /// The headshot cropping bounds
        /// </value>
        Rectangle Headshot { get; }

        /// <summary>
        /// Gets the torso cropping bounds
        /// </summary>
        /// <value>
        /// The torso cropping bounds
        /// </value>
        Rectangle Torso { get; }

        /// <summary>
        /// Gets the headshot thumbnail cropping bounds
        /// </summary>
        /// <value>
        /// The headshot thumbnail cropping bounds
        /// </value>
        Rectangle HeadshotThumbnail { get; }

        /// <summary>
        /// Gets the torso thumbnail cropping bounds
        /// </summary>
        /// <value>
        /// The torso thumbnail cropping bounds
        /// </value>
        Rectangle TorsoThumbnail { get; }
    }
}
