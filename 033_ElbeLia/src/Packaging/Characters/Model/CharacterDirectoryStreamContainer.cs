using System.IO;
using Zaldaren.IO;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Adds entries under "characterId/" of the thumbnails container, where the content library looks
/// up a character's thumbnails. Disposing it leaves the outer container open.
/// </summary>
internal sealed class CharacterDirectoryStreamContainer : IWriteableStreamContainer
{
    private readonly IWriteableStreamContainer container;
    private readonly string characterId;

    public CharacterDirectoryStreamContainer(IWriteableStreamContainer container, string characterId)
    {
        this.container = container;
        this.characterId = characterId;
    }

    public void AddEntry(string entryName, Stream stream, bool cleanName = false)
    {
        container.AddEntry(characterId + "/" + entryName, stream, cleanName);
    }

    public void Dispose()
    {
    }
}
