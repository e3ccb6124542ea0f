namespace Zaldaren.Design;

/// <summary>
/// The number of slides and the words that name one and several of them, for the player's
/// metadata.
/// </summary>
public interface ISlidesMetadata
{
    int Count { get; }

    string MonikerSingular { get; }

    string MonikerPlural { get; }

    string Description { get; }
}
