/*
 * Exposes Start, which in WindowActivatedSignInLoader begins sign-in once the window is active.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IWindowActivatedSignInLoader
{
    void Start();
}
