using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Fire and forget: a task whose outcome nobody waits for.
    /// </summary>
    internal static class JoinableTaskExtensions
    {
        public static void Forget(this Task task)
        {
            TplExtensions.Forget(task);
        }
    }
}
