using System.Threading.Tasks;

namespace Zaldaren.Threading.Tasks
{
    /// <summary>
    /// Fire and forget: a task whose outcome nobody waits for.
    /// </summary>
    public static class JoinableTaskExtensions
    {
        public static void Forget(Task task)
        {
            Zaldaren.JoinableTaskExtensions.Forget(task);
        }
    }
}
