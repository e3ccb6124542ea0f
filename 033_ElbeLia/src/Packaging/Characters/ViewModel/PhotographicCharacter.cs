using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// The photographic character of a delivery folder before it is packaged: one pose per full crop
/// file, whose id is that file's path; the first one is the default. Its id is the folder's name.
/// </summary>
internal sealed class PhotographicCharacter : IPhotographicCharacter
{
    private readonly IRawPhotographicCharacterPoses rawPoses;
    private readonly Lazy<List<IPhotographicCharacterPose>> poses;

    public PhotographicCharacter(IRawPhotographicCharacterPoses rawPoses)
    {
        this.rawPoses = rawPoses;
        poses = new Lazy<List<IPhotographicCharacterPose>>(CreatePoses);
    }

    public CharacterType CharacterType => CharacterType.Photographic;

    public string Id => GetCharacterId(rawPoses);

    public string Name => Id;

    public bool IsPackageValid => Poses.Any();

    public IEnumerable<IPhotographicCharacterPose> Poses => poses.Value;

    public IPhotographicCharacterPose DefaultPose => Poses.First(pose => pose.IsDefault);

    internal static string GetCharacterId(IRawPhotographicCharacterPoses rawPoses) =>
        rawPoses.FullCropFilePaths.Select(filePath => Path.GetFileName(Path.GetDirectoryName(filePath))).FirstOrDefault() ?? string.Empty;

    /// <summary>
    /// A delivery's crop image is cut from the top left of its full pose; the crop rectangle is its
    /// size within the full image.
    /// </summary>
    internal static Rectangle GetCropRectangle(Size fullSize, Size cropSize) =>
        Rectangle.Intersect(new Rectangle(Point.Empty, cropSize), new Rectangle(Point.Empty, fullSize));

    public Stream GetStream(IPhotographicCharacterPose pose) => File.OpenRead(pose.Path);

    public Stream GetThumbnailStream(IPhotographicCharacterPose pose) => File.OpenRead(pose.ThumbnailPath);

    /// <summary>
    /// The pose files are opened one by one, so there is nothing to hold open.
    /// </summary>
    public IDisposable OpenRead() => Disposable.Empty;

    public bool Equals(ICharacter other) => other != null && string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);

    public override bool Equals(object obj) => Equals(obj as ICharacter);

    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Id);

    private List<IPhotographicCharacterPose> CreatePoses()
    {
        return rawPoses.FullCropFilePaths.Select((fullCropFilePath, index) =>
        {
            Size fullSize = ReadSize(fullCropFilePath);
            Rectangle torso = GetCropRectangle(fullSize, ReadSize(rawPoses.GetTorsoFilePath(fullCropFilePath)));
            Rectangle headshot = GetCropRectangle(fullSize, ReadSize(rawPoses.GetHeadshotFilePath(fullCropFilePath)));
            return (IPhotographicCharacterPose)new PhotographicCharacterPose
            {
                Id = fullCropFilePath,
                IsDefault = index == 0,
                Path = fullCropFilePath,
                ThumbnailPath = fullCropFilePath,
                Torso = torso,
                Headshot = headshot,
                TorsoThumbnail = torso,
                HeadshotThumbnail = headshot
            };
        }).ToList();
    }

    private static Size ReadSize(string filePath)
    {
        using (Image image = Image.FromFile(filePath))
        {
            return image.Size;
        }
    }
}
