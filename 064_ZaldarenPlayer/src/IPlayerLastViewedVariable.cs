/*
 * Exposes one read-only string, LastViewedVariable.
 */
namespace Zaldaren.Player;

public interface IPlayerLastViewedVariable
{
    string LastViewedVariable { get; }
}
