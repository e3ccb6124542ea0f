namespace Zaldaren.Design;

/// <summary>
/// Content that names the player layout it is published with.
/// </summary>
public interface IPlayerLayoutProvider
{
    string PlayerLayoutName { get; }
}
