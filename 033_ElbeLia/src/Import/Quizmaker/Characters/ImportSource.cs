using Zaldaren.Resources;
using ElbeLia.Import.Common.Characters;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.ThreeSixty.Facade.Factory;

namespace ElbeLia.Import.Quizmaker.Characters;

/// <summary>
/// An import source.
/// </summary>
/// <seealso cref="ElbeLia.Import.Common.Characters.IImportSource" />
internal sealed class ImportSource : IImportSource
{
    /// <summary>
    /// The character id.
    /// </summary>
    private readonly string characterId;

    /// <summary>
    /// Type of the character.
    /// </summary>
    private readonly CharacterType characterType;

    /// <summary>
    /// The expression.
    /// </summary>
    private readonly string expression;

    /// <summary>
    /// true to flip.
    /// </summary>
    private readonly bool flip;

    /// <summary>
    /// Full pathname of the image file.
    /// </summary>
    private readonly string imageFilePath;

    /// <summary>
    /// The pose.
    /// </summary>
    private readonly string pose;
    /// <summary>
    /// Gets a value indicating the type of the character.
    /// </summary>
    /// <value>
    /// The type of the character.
    /// </value>
    public CharacterType CharacterType => characterType;

    /// <summary>
    /// Gets the pose.
    /// </summary>
    /// <value>
    /// The pose.
    /// </value>
    public string Pose => pose;

    /// <summary>
    /// Gets a value indicating whether the flip.
    /// </summary>
    /// <value>
    /// true if flip, false if not.
    /// </value>
    public bool Flip => flip;

    /// <summary>
    /// Gets the identifier of the character.
    /// </summary>
    /// <value>
    /// The identifier of the character.
    /// </value>
    public string CharacterId => characterId;

    /// <summary>
    /// Gets the expression.
    /// </summary>
    /// <value>
    /// The expression.
    /// </value>
    public string Expression => expression;

    /// <summary>
    /// Gets the full pathname of the image file.
    /// </summary>
    /// <value>
    /// The full pathname of the image file.
    /// </value>
    public string ImageFilePath => imageFilePath;

    /// <inheritdoc cref="IImportSource.IsDownloaded" />
    public bool IsDownloaded => CharacterFactory.Library.IsDownloaded(CharacterId);

    /// <summary>
    /// A quiz names one image file only, so the formatted image is that same file.
    /// </summary>
    public string FormattedImageFilePath => imageFilePath;

    /// <summary>
    /// Quiz characters are all legacy ones (see IsLegacyIllustrated), so the three illustrated
    /// settings below stay unset, as for a legacy character from a presentation.
    /// </summary>
    public IllustratedCharacterExpression IllustratedCharacterExpression { get; }

    public IllustratedCharacterPose IllustratedCharacterPose { get; }

    public IllustratedCharacterPerspective IllustratedCharacterPerspective { get; }

    /// <summary>
    /// Always true: the constructor runs no checks on the supplied properties.
    /// </summary>
    public bool IsValid => true;

    /// <inheritdoc cref="IImportSource.IsLegacyIllustrated" />
    public bool IsLegacyIllustrated => CharacterType == CharacterType.Illustrated;

    /// <inheritdoc cref="IImportSource.CropLeft" />
    public float CropLeft { get; }

    /// <inheritdoc cref="IImportSource.CropTop" />
    public float CropTop { get; }

    /// <inheritdoc cref="IImportSource.CropRight" />
    public float CropRight { get; }

    /// <inheritdoc cref="IImportSource.CropBottom" />
    public float CropBottom { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImportSource"/> class.
    /// </summary>
    /// <param name="properties">The properties.</param>
    public ImportSource(Zaldaren.QuizmakerImport.Model.ICharacterProperties properties)
    {
        // Only the quiz Illustrated type maps to Illustrated; every other quiz character type
        // becomes Authored.
        characterType = (properties.CharacterType == QuizmakerImport.Model.CharacterType.Illustrated ? CharacterType.Illustrated : CharacterType.Authored);
        characterId = properties.CharacterId;
        imageFilePath = properties.ImageFile;
        flip = properties.Flip;
        // Pose holds two different things. For illustrated characters it is the quiz Pose; for
        // authored characters it is the quiz Crop value. Callers reading Pose must check
        // CharacterType to know which one they have.
        pose = characterType == CharacterType.Illustrated ? properties.Pose : properties.Crop;
        // Expression, image path, flip and id are taken as given for both character types. Only
        // the pose source depends on the type.
        expression = properties.Expression;
    }
}
