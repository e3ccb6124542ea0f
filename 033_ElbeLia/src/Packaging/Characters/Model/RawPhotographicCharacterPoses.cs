using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// The .png poses of a photographic delivery. A pose's full crop ends in the full crop's file-name
/// suffix ("…a.png"); its torso and headshot crops have the same name with their own suffixes.
/// </summary>
internal sealed class RawPhotographicCharacterPoses : IRawPhotographicCharacterPoses
{
    private const string FileExtension = ".png";

    public RawPhotographicCharacterPoses(IFileSystem fileSystem, string directoryPath)
    {
        FullCropFilePaths = fileSystem.DirectoryGetFiles(directoryPath, "*" + FileExtension, SearchOption.TopDirectoryOnly)
            .Where(filePath => Path.GetFileNameWithoutExtension(filePath).EndsWith(CropType.Full.GetFileNameSuffix(), System.StringComparison.OrdinalIgnoreCase))
            .OrderBy(filePath => filePath, System.StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    public List<string> FullCropFilePaths { get; }

    public string GetTorsoFilePath(string fullCropFilePath) => GetCropFilePath(fullCropFilePath, CropType.Torso);

    public string GetHeadshotFilePath(string fullCropFilePath) => GetCropFilePath(fullCropFilePath, CropType.Headshot);

    private static string GetCropFilePath(string fullCropFilePath, CropType cropType)
    {
        string name = Path.GetFileNameWithoutExtension(fullCropFilePath);
        string poseName = name.Substring(0, name.Length - CropType.Full.GetFileNameSuffix().Length);
        return Path.Combine(Path.GetDirectoryName(fullCropFilePath), poseName + cropType.GetFileNameSuffix() + FileExtension);
    }
}
