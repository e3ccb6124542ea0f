using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Common.Startup
{
    public enum LoadingState
    {
        SignIn,
        Main,

        // The names the product list and the app's state use: at sign-in the tasks start
        // anonymously and load partially; on the main page they start signed in and load fully.
        StartingAnonymously = SignIn,
        PartiallyLoaded = SignIn,
        StartingSignedIn = Main,
        FullyLoaded = Main
    }

    public interface ILoadingTask
    {
        /// <summary>
        /// Runs once startup reaches the given stage, either sign-in or the main view.
        /// </summary>
        Task FinishLoadingAsync(LoadingState loadingState);
    }
}
