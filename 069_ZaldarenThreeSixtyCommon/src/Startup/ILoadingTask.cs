using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Common.Startup
{
    public enum LoadingState
    {
        SignIn,
        Main
    }

    public interface ILoadingTask
    {
        /// <summary>
        /// Runs once startup reaches the given stage, either sign-in or the main view.
        /// </summary>
        Task FinishLoadingAsync(LoadingState loadingState);
    }
}
