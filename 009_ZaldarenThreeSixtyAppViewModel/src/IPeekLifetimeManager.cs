/*
 * Exposes parameterless Start and Stop calls with no results.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IPeekLifetimeManager
{
    void Stop();

    void Start();
}
