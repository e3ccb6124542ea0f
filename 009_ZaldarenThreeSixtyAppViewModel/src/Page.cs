/*
 * Lists the four pages the window can show; the Window view model starts at Loading.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public enum Page
{
    SignIn,
    Loading,
    Main,
    SignOutError
}
