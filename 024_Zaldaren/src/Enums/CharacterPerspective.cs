namespace Zaldaren.Enums;

/// <summary>
/// The available perspectives of a character
/// </summary>
public enum CharacterPerspective
{
    /// <summary>
    /// Facing towards the viewer
    /// </summary>
    Front = 0,

    /// <summary>
    /// Facing towards the left
    /// </summary>
    Left = 1,
        
    /// <summary>
    /// Facing towards the right
    /// </summary>
    Right = 2,
}
