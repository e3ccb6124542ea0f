/*
 * Read-only description of a character to import: its type and id, its raw and formatted image
 * paths, legacy and flip flags, pose data and four crop edges.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters;

internal interface IImportSource
{
    bool IsDownloaded { get; }

    CharacterType CharacterType { get; }

    string CharacterId { get; }

    string ImageFilePath { get; }

    string FormattedImageFilePath { get; }

    bool IsLegacyIllustrated { get; }

    string Expression { get; }

    string Pose { get; }

    bool Flip { get; }

    /// <summary>
    /// The illustrated expression, pose and perspective come as typed enums, while Expression and
    /// Pose above are plain strings.
    /// </summary>
    IllustratedCharacterExpression IllustratedCharacterExpression { get; }

    IllustratedCharacterPose IllustratedCharacterPose { get; }

    IllustratedCharacterPerspective IllustratedCharacterPerspective { get; }

    float CropLeft { get; }

    float CropTop { get; }

    float CropRight { get; }

    float CropBottom { get; }
}
