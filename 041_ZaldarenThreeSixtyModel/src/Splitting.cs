namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// None is the default value, so an unset field means no splitting.
/// </summary>
public enum Splitting
{
    /// <summary>
    /// No splitting.
    /// </summary>
    None,
    Interpunction,
    InterpunctionAndNewLines
}
