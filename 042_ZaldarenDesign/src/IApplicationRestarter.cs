/*
 * Saves and restarts the application. Save and SaveAndRestart return a bool, and restartService
 * defaults to false.
 */
namespace Zaldaren.Design;

public interface IApplicationRestarter
{
    bool Save();
    void Restart(bool restartService = false);
    bool SaveAndRestart(bool restartService = false);
}
