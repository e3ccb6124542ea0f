namespace Zaldaren.Design.Commands;

/// <summary>
/// The groups under which the commands are listed.
/// </summary>
public enum Categories
{
    Application
}
