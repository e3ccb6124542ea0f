using System;
using System.IO;
using System.Reactive.Disposables;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// The illustrated character of a delivery folder before it is packaged: its parts come from the
/// part factory and are read straight from their .svg files. Its id is the folder's name.
/// </summary>
internal sealed class IllustratedCharacter : IIllustratedCharacter
{
    private readonly IIllustratedCharacterPartFactory partFactory;

    public IllustratedCharacter(IIllustratedCharacterPartFactory partFactory)
    {
        this.partFactory = partFactory;
    }

    public CharacterType CharacterType => CharacterType.Illustrated;

    public string Id => GetCharacterId(partFactory.Create(IllustratedCharacterExpression.Neutral, IllustratedCharacterPerspective.Front).Path);

    public string Name => Id;

    public bool IsPackageValid
    {
        get
        {
            try
            {
                GetParts(IllustratedCharacterExpression.Neutral, IllustratedCharacterPose.Neutral, IllustratedCharacterPerspective.Front);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The id of the character a part file belongs to: the name of the folder holding it.
    /// </summary>
    internal static string GetCharacterId(string partFilePath) => Path.GetFileName(Path.GetDirectoryName(partFilePath));

    public Tuple<IIllustratedCharacterHead, IIllustratedCharacterBody> GetParts(IllustratedCharacterExpression expression,
        IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective)
    {
        return Tuple.Create(partFactory.Create(expression, perspective), partFactory.Create(pose, perspective));
    }

    public Stream GetStream(IIllustratedCharacterPart part) => File.OpenRead(part.Path);

    /// <summary>
    /// The part files are opened one by one, so there is nothing to hold open.
    /// </summary>
    public IDisposable OpenRead() => Disposable.Empty;

    public bool Equals(ICharacter other) => other != null && string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);

    public override bool Equals(object obj) => Equals(obj as ICharacter);

    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
}
