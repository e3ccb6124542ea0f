/*
 * Reads a character's settings from the tags on an imported shape. The character type tag must
 * read "illustrated" or "photographic", or construction throws. Illustrated characters come in two
 * formats, chosen by the legacy checker. Legacy ones keep pose, expression and flip as raw tag
 * strings. Current ones parse expression, pose and perspective into enums, and any tag that
 * doesn't name a member throws. Photographic characters store the crop tag in Pose.
 */
using System;
using ElbeLia.Import.Common.Characters;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using static Zaldaren.ThreeSixty.Facade.Factory;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.PowerPoint.Characters;

internal sealed class ImportSource : IImportSource
{
    /// <summary>
    /// This is checked against the character library on each read and is not cached.
    /// </summary>
    public bool IsDownloaded => CharacterFactory.Library.IsDownloaded(CharacterId);

    public CharacterType CharacterType { get; }
    public string CharacterId { get; }
    public string ImageFilePath { get; }
    public string FormattedImageFilePath { get; }

    public bool IsLegacyIllustrated { get; }

    public string Expression { get; }

    public string Pose { get; }

    public bool Flip { get; }
        
    public IllustratedCharacterExpression IllustratedCharacterExpression { get; }

    public IllustratedCharacterPose IllustratedCharacterPose { get; }

    public IllustratedCharacterPerspective IllustratedCharacterPerspective { get; }
        
    public float CropLeft { get; }

    public float CropTop { get; }

    public float CropRight { get; }

    public float CropBottom { get; }

    public ImportSource(Shapelike shapelike, string pngPath, ILegacyChecker legacyChecker)
    {
        Tags tags = shapelike.Tags;

        CharacterType = tags.TrimmedLowerString("ZALDAREN_CHARACTER_TYPE") switch
        {
            "illustrated" => CharacterType.Illustrated,
            "photographic" => CharacterType.Photographic,
            _ => throw new Exception("Cannot get character type"),
        };

        CharacterId = tags.String("ZALDAREN_CHARACTER_ID");

        // The image path stays empty, and the supplied PNG path is exposed as the formatted image.
        ImageFilePath = string.Empty;
        FormattedImageFilePath = pngPath;

        if (CharacterType == CharacterType.Illustrated)
        {
            if (legacyChecker.IsLegacyIllustrated)
            {
                IsLegacyIllustrated = true;

                Pose = tags.String("ZALDAREN_CHARACTER_POSE");
                Expression = tags.String("ZALDAREN_CHARACTER_EXPRESSION");
                // A flip tag that doesn't yield a value counts as not flipped.
                Flip = tags.FlexibleBool("ZALDAREN_CHARACTER_FLIP").GetValueOrDefault();
            }
            else
            {
                string expression = tags.TrimmedString("ZALDAREN_CHARACTER_EXPRESSION");
                // Enum.Parse is case-sensitive here and throws on an unknown name. It also accepts
                // numeric strings.
                IllustratedCharacterExpression = (IllustratedCharacterExpression)Enum.Parse(typeof(IllustratedCharacterExpression), expression);

                string pose = tags.TrimmedString("ZALDAREN_CHARACTER_POSE");
                IllustratedCharacterPose = (IllustratedCharacterPose)Enum.Parse(typeof(IllustratedCharacterPose), pose);

                string perspective = tags.TrimmedString("ZALDAREN_CHARACTER_PERSPECTIVE");
                IllustratedCharacterPerspective = (IllustratedCharacterPerspective)Enum.Parse(typeof(IllustratedCharacterPerspective), perspective);
            }
        }
        else
        {
            // For photographic characters, Pose holds the crop tag value.
            Pose = tags.String("ZALDAREN_CHARACTER_CROP");
        }
    }
}
