namespace Zaldaren.Ribbon;

/// <summary>
/// How a button toggles its checked state when activated.
/// </summary>
public enum AutoToggleType
{
    None,
    Single,
    Radio,
    /// <summary>Toggles like a check box: the same as <see cref="Single"/>.</summary>
    Check = Single,
}
