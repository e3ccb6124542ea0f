using System;
using System.Collections.Generic;
using System.IO;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a photographic character
  /// </summary>
  public interface IPhotographicCharacter : ICharacter, IEquatable<ICharacter>
  {
    /// <summary>
    /// Gets the poses
    /// </summary>
    /// <value>
    /// The poses
    /// </value>
    IEnumerable<IPhotographicCharacterPose> Poses { get; }

    /// <summary>
    /// Gets the default pose
    /// </summary>
    /// <value>
    /// The default pose
    /// </value>
    IPhotographicCharacterPose DefaultPose { get; }

    /// <summary>
    /// Gets the stream for a pose
    /// </summary>
    /// <param name="pose">The pose</param>
    /// <returns>The stream of the pose</returns>
    Stream GetStream(IPhotographicCharacterPose pose);

    /// <summary>
    /// Gets the thumbnail stream for a pose
    /// </summary>
    /// <param name="pose">The pose</param>
    /// <returns>The thumbnail stream of the pose</returns>
    Stream GetThumbnailStream(IPhotographicCharacterPose pose);
  }
}
