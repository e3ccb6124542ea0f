/*
 * Declares the application-wide sign-in, sign-out and sign-in page reload operations, plus two
 * synchronous calls that dismiss the sign-out error and start loading.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IApplicationState
{
    IClientProblemSimulator ClientProblemSimulator { get; }

    Task SignInAsync(string reason);

    Task SignInAsync(string accessToken, string idToken, string refreshToken);

    /// <summary>
    /// force and switchEnvironment default to false, so a caller passing only isUserInitiated gets
    /// neither.
    /// </summary>
    Task SignOutAsync(bool isUserInitiated, bool force = false, bool switchEnvironment = false);

    Task ReloadSignInPageAsync(PageChangeReason reason);

    void DismissSignOutError();

    void StartLoading();
}
