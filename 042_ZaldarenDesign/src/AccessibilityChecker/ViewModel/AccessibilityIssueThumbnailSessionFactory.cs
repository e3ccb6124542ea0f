/*
 * Creates thumbnail sessions that all share one JoinableTaskFactory and one logger. The logger
 * carries the session type as its Serilog source context.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    using Zaldaren.Design.ErrorList.Issues;
    using Microsoft.VisualStudio.Threading;
    using Serilog;

    internal sealed class AccessibilityIssueThumbnailSessionFactory : IAccessibilityIssueThumbnailSessionFactory
    {
        private readonly JoinableTaskFactory jtf;
        private readonly ILogger logger;

        public AccessibilityIssueThumbnailSessionFactory(JoinableTaskFactory jtf, ILogger logger)
        {
            // Not checked here, but the session constructor throws ArgumentNullException for a
            // null factory.
            this.jtf = jtf;
            this.logger = logger.ForContext<AccessibilityIssueThumbnailSession>();
        }

        public IAccessibilityIssueThumbnailSession Create(IPotentialIssue issue, IAccessibilityIssueThumbnailStrategy strategy)
        {
            return new AccessibilityIssueThumbnailSession(issue, strategy, jtf, logger);
        }
    }
}
