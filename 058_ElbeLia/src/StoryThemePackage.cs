using Zaldaren.Document;
using Zaldaren.Package;
using System.IO;

namespace ElbeLia;

/// <summary>
/// Represents a story file that contains only the theme
/// </summary>
public sealed class StoryThemePackage : XPackage
{
    /// <inheritdoc />
    public override IMainPart MainPart => GetSubPartOfType<StoryThemePart>();

    /// <inheritdoc />
    public override IMainPart AddMainPart()
    {
        var part = new StoryThemePart();
        InitPart(part, "application/story+xml");

        return part;
    }

    /// <inheritdoc />
    protected override bool IsValidMainPartContentType(string contentType)
    {
        return contentType == "application/story+xml";
    }

    private StoryThemePackage(string path, FileMode fileMode, FileAccess fileAccess)
        : base(path, fileMode, fileAccess)
    { }

    /// <inheritdoc/>
    protected override IPart CreatePartCore(string relationshipType)
    {
        ThrowIfObjectDisposed();

        if (relationshipType == "main")
        {
            return new StoryThemePart();
        }

        return base.CreatePartCore(relationshipType);
    }

    /// <summary>
    /// Creates a new, empty, opened <see cref="StoryThemePackage"/> instance.
    /// </summary>
    /// <param name="path">The path to the file.</param>
    /// <returns>The opened <see cref="IPackage"/> instance.</returns>
    public static IPackage Create(string path)
    {
        return new StoryThemePackage(path, FileMode.Create, FileAccess.ReadWrite);
    }

    /// <summary>
    /// Opens an existing <see cref="StoryThemePackage"/> instance for reading.
    /// </summary>
    /// <param name="path">The path to the file.</param>
    /// <returns>The opened <see cref="IPackage"/> instance.</returns>
    public static IPackage OpenReadOnly(string path)
    {
        return new StoryThemePackage(path, FileMode.Open, FileAccess.Read);
    }

}
