/*
 * Answers Task-based queries about illustrated characters. These cover validity, the expressions,
 * the poses for a perspective, names looked up by character id, by configuration with crop type,
 * or by single enum values, and parsing of part file names.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcIllustratedCharacterFactoryHelper
{
    Task<bool> GetIsValidAsync();

    Task<List<IllustratedCharacterExpression>> GetExpressionsAsync();

    Task<List<IllustratedCharacterPose>> GetPosesAsync(
        IllustratedCharacterPerspective perspective);

    Task<string> GetNameAsync(string characterId);

    /// <summary>
    /// GetNameAsync is overloaded by parameter type: either a character id string, or a
    /// configuration plus a crop type.
    /// </summary>
    Task<string> GetNameAsync(IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
        CropType cropType);

    Task<string> GetNameByExpressionAsync(
        IllustratedCharacterExpression illustratedCharacterConfiguration);

    Task<string> GetNameByPoseAndCropTypeAsync(
        IllustratedCharacterPose illustratedCharacterConfiguration, CropType cropType);

    Task<string> GetNameByPerspectiveAsync(
        IllustratedCharacterPerspective illustratedCharacterConfiguration);

    Task<string> GetNameByCropTypeAsync(CropType illustratedCharacterConfiguration);

    Task<IllustratedCharacterPartType> ParseTypeAsync(string fileName);

    /// <summary>
    /// A body file name yields a pose and perspective pair, while a head file name yields
    /// expression, perspective and stance.
    /// </summary>
    Task<Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective>> ParseBodyAsync(
        string fileName);

    Task<Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance>
        > ParseHeadAsync(string fileName);
}
