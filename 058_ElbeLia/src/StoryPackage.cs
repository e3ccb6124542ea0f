using Zaldaren.Document;
using Zaldaren.Package;
using System.IO;

namespace ElbeLia;

/// <summary>
/// Represents a story file: the project in its main part, with its theme, slides, media and
/// document properties
/// </summary>
public sealed class StoryPackage : XPackage
{
    private const string MainContentType = "application/story+xml";

    /// <inheritdoc />
    public override IMainPart MainPart => GetSubPartOfType<StoryPart>();

    /// <inheritdoc />
    public override IMainPart AddMainPart()
    {
        var part = new StoryPart();
        InitPart(part, MainContentType);

        return part;
    }

    /// <inheritdoc />
    protected override bool IsValidMainPartContentType(string contentType)
    {
        return contentType == MainContentType;
    }

    public StoryPackage(string path, FileMode fileMode, FileAccess fileAccess)
        : base(path, fileMode, fileAccess)
    { }

    /// <inheritdoc/>
    protected override IPart CreatePartCore(string relationshipType)
    {
        ThrowIfObjectDisposed();

        if (relationshipType == RelationshipTypes.Main)
        {
            return new StoryPart();
        }

        return base.CreatePartCore(relationshipType);
    }

    /// <summary>
    /// Creates a new, empty, opened <see cref="StoryPackage"/> instance.
    /// </summary>
    public static IPackage Create(string path)
    {
        return new StoryPackage(path, FileMode.Create, FileAccess.ReadWrite);
    }

    /// <summary>
    /// Opens an existing <see cref="StoryPackage"/> instance for reading.
    /// </summary>
    public static IPackage OpenReadOnly(string path)
    {
        return new StoryPackage(path, FileMode.Open, FileAccess.Read);
    }
}
