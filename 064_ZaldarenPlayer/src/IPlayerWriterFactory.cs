/*
 * Creates a player writer for an output folder and settings, with optional user data.
 */
namespace Zaldaren.Player;

public interface IPlayerWriterFactory
{
    IPlayerWriter Create(string outputFolder, PlayerWriterSettings settings, object userData = null);
}
