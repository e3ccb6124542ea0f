using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;

namespace Zaldaren.Design;

/// <summary>
/// The base format of slide notes: the editor's default text format, in the player's font when
/// the project's player data is given (the notes are shown in the player).
/// </summary>
internal sealed class NotesTextBaseFormat : DefaultTextBaseFormat
{
    private readonly IPlayerData? playerData;

    public NotesTextBaseFormat(IPlayerData? playerData = null, IPlayerTranscript? transcript = null)
    {
        this.playerData = playerData;
        Transcript = transcript;
    }

    /// <summary>
    /// The slide whose notes are formatted, when it is known.
    /// </summary>
    public IPlayerTranscript? Transcript { get; }

    public override string DefaultFontName =>
        string.IsNullOrEmpty(playerData?.FontName) ? base.DefaultFontName : playerData.FontName;
}
