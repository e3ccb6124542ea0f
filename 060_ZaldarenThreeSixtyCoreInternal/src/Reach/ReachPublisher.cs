/*
 * Forwards each publishing request to the Reach client, turning string ids into ObjectId and JSON
 * strings into ObjectContentJson. Every public method hands the client's task to
 * RunTaskAndCheckExceptionAsync. That method awaits the task and logs any failure under the
 * calling method's name. It then rethrows, unless the exception type comes from an assembly listed
 * in ProhibitedToThrowFrom, in which case it swallows the exception and returns the default
 * result. The client call runs before the wrapper's try block, so an exception thrown
 * synchronously while creating the task is neither logged nor filtered.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.Core.Internal.Reach
{
    /// <summary>
    /// Acts directly with Reach serveice API
    /// </summary>
    public class ReachPublisher : IReachPublisher
    {
        private readonly IReachClient client;

        private readonly IClientInfo info;

        private readonly ILogger logger;

        public ReachPublisher(IReachClient client, IClientInfo info, ILogger logger)
        {
            this.client = client;
            this.info = info;
            this.logger = logger;
        }

        /// <inheritdoc />
        public Task<string> GetCoursesByProjectIdAsync(string projectId, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.GetCoursesByProjectIdAsync(new ObjectId(projectId), cancellationToken));
        }

        /// <inheritdoc />
        public Task<string> PublishNewCourseAsync(string projectId, string coursePublishArgsJson, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.PostCourseAsync(new ObjectContentJson(coursePublishArgsJson), cancellationToken));
        }

        /// <inheritdoc />
        public Task<string> PublishNewCourseVersionAsync(string projectId, string courseId, string coursePublishArgsJson, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.PostCourseVersionAsync(new ObjectId(courseId), new ObjectContentJson(coursePublishArgsJson), cancellationToken));
        }

        /// <inheritdoc />
        public Task<bool> UploadCourseAsync(Uri uri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.UploadCourseAsync(uri, courseFilePath, progress, cancellationToken));
        }

        /// <inheritdoc />
        public Task UpdateCourseVersionAsync(string courseId, string versionId, string versionFieldsJson, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.PatchCourseVersionAsync(new ObjectId(courseId), new ObjectId(versionId), new ObjectContentJson(versionFieldsJson), cancellationToken));
        }

        /// <inheritdoc />
        public Task<string> GetAdminsAsync(int page, int pageSize, CancellationToken cancellationToken)
        {
            return RunTaskAndCheckExceptionAsync(client.GetAdminsAsync(page, pageSize, cancellationToken));
        }

        /// <summary>
        /// Matched case-insensitively against the simple name of the exception type's assembly.
        /// </summary>
        private static readonly string[] ProhibitedToThrowFrom = { "Zaldaren.ThreeSixty.Api" };

        /// <summary>
        /// CallerMemberName fills methodName with the public method that built the task, e.g.
        /// GetAdminsAsync, so the log names the operation.
        /// </summary>
        private async Task<T> RunTaskAndCheckExceptionAsync<T>(Task<T> task, [CallerMemberName] string methodName = null)
        {
            try
            {
                return await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                logger.Error(e, "Exception while calling ReachPublisher.{0}", methodName);
                if (IsProhibitedToThrow(e))
                {
                    // Callers then get null for string results and false for UploadCourseAsync
                    // instead of an exception.
                    return default;
                }

                // A bare throw keeps the original stack trace for exceptions from any other
                // assembly.
                throw;
            }
        }

        private bool IsProhibitedToThrow(Exception exception)
        {
            var type = exception.GetType();
            var assembly = type.Assembly;
            // Parsing the full name drops the version, culture and public key token, leaving only
            // the simple name to compare.
            var assemblyName = new AssemblyName(assembly.FullName).Name;
            bool predicate(string name) => assemblyName.Equals(name, StringComparison.OrdinalIgnoreCase);
            if (ProhibitedToThrowFrom.Any(predicate))
            {
                // Logged as a warning on top of the error already logged by the caller.
                logger.Warning("Prevented an attempt to throw an internal exception {FullName}", exception.GetType().FullName);
                return true;
            }

            return false;
        }
    }
}
