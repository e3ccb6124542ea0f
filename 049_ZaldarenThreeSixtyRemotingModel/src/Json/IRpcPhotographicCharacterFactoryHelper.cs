/*
 * Provides Task-based lookups for photographic characters: validity, default and available pose
 * ids, names, filters as string pairs, crop rectangles, and mapping of a character and pose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcPhotographicCharacterFactoryHelper
{
    Task<bool> GetIsValidAsync();

    Task<string> GetDefaultPoseAsync(string characterId);

    Task<List<string>> GetPosesAsync(string characterId);

    Task<string> GetNameAsync(string characterId);

    Task<string> GetNameAsync(CropType characterId);

    Task<List<Tuple<string, string>>> GetFiltersAsync(string characterId,
        string poseId);

    /// <summary>
    /// The result is a nullable CropType, so it can be null.
    /// </summary>
    Task<CropType?> GetLegacyCropTypeAsync(string poseId);

    Task<RectangleF> GetCropRectangleAsync(string characterId, string poseId, CropType cropType);

    Task<string> MapAsync(string characterId, string poseId);
}
