/*
 * Lists full crop file paths and maps each one to its torso and headshot file paths.
 */
using System.Collections.Generic;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IRawPhotographicCharacterPoses
{
    List<string> FullCropFilePaths { get; }

    string GetTorsoFilePath(string fullCropFilePath);

    string GetHeadshotFilePath(string fullCropFilePath);
}
