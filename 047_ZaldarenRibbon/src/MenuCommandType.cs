namespace Zaldaren.Ribbon;

/// <summary>
/// The kind of a menu command.
/// </summary>
public enum MenuCommandType
{
    Execute,
    Cancel,
    Show,
}
