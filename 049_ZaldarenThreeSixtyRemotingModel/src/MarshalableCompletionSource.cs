using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Represents a non-generic <see cref="TaskCompletionSource{TResult}"/> that is lifetime managed.
    /// </summary>
    public sealed class MarshalableCompletionSource : MarshalableCompletionSource<object>
    {
        /// <summary>
        /// Gets the <see cref="Task"/> that, when completed, will signal the completion of the operation.
        /// </summary>
        public new Task Task
        {
            // The base task is typed as object, so callers of this class see a plain Task and
            // never a meaningless result value.
            get { return base.Task; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarshalableCompletionSource"/> class.
        /// </summary>
        /// <param name="remotingService"></param>
        /// <param name="context"></param>
        public MarshalableCompletionSource(IRemotingService remotingService, string context) : base(remotingService, context)
        {
        }
    }
}
