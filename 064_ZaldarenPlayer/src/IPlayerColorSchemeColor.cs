namespace Zaldaren.Player;

/// <summary>
/// A named color slot in a scheme, with its fill.
/// </summary>
public interface IPlayerColorSchemeColor
{
    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Replacing the fill changes how this slot is drawn.
    /// </summary>
    IPlayerColorSchemeColorFill Fill { get; set; }
}
