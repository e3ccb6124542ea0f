using System;
using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a photographic character factory
  /// </summary>
  public interface IPhotographicCharacterFactory
  {
    /// <summary>
    /// Gets whether the factory is valid
    /// </summary>
    /// <value>Whether the factory is valid</value>
    bool IsValid { get; }

    /// <summary>
    /// Gets the pose map
    /// </summary>
    /// <value>
    /// The pose map
    /// </value>
    IPhotographicCharacterPoseMap PoseMap { get; }

    /// <summary>
    /// Gets the default pose for a character
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <returns>The default pose ID</returns>
    string GetDefaultPose(string characterId);

    /// <summary>
    /// Gets the poses for a character
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <returns>The pose IDs</returns>
    IEnumerable<string> GetPoses(string characterId);

    /// <summary>
    /// Gets the name of a character
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <returns>The name of the character</returns>
    string GetName(string characterId);

    /// <summary>
    /// Gets the name of a crop type
    /// </summary>
    /// <param name="cropType">The crop type</param>
    /// <returns>The name of the crop type</returns>
    string GetName(CropType cropType);

    /// <summary>
    /// Gets filter tags for a character pose
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <param name="poseId">The pose ID</param>
    /// <returns>The filters</returns>
    IEnumerable<Tuple<string, string>> GetFilters(string characterId, string poseId);

    /// <summary>
    /// Gets the legacy crop type of a pose
    /// </summary>
    /// <param name="poseId">The pose ID</param>
    /// <returns>The legacy crop type</returns>
    CropType? GetLegacyCropType(string poseId);

    /// <summary>
    /// Gets the crop rectangle of a character pose
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <param name="poseId">The pose ID</param>
    /// <param name="cropType">The crop type ID</param>
    /// <returns>The crop rectangle</returns>
    System.Drawing.RectangleF GetCropRectangle(string characterId, string poseId, CropType cropType);
  }
}
