/*
 * Wraps the lower-level service publisher. It turns project and Reach settings into
 * CoursePublishArgs, serializes requests and deserializes responses with a camel-case serializer,
 * and sends every GUID in D form. The service methods log failures with the ids involved and
 * return null, false or an empty list instead of throwing, so callers must check each result.
 * PublishAsync picks between creating a course and adding a version depending on whether a course
 * id is given.
 */
using System.Linq;
using System.Globalization;

using Zaldaren.IO;

using Serilog;

using CourseVersion = Zaldaren.Design.ReachThreeSixty.CourseVersion;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.ReachThreeSixty;

public class ReachPublisher : IReachPublisher
{
    private readonly Zaldaren.ThreeSixty.Model.IReachPublisher publisher;
    private readonly CamelCaseJsonConvertSerializer serializer;
    private readonly ILogger logger;

    public ReachPublisher(
        Zaldaren.ThreeSixty.Model.IReachPublisher publisher,
        ILogger logger)
    {
        this.publisher = publisher;
        // ForContext tags every log event from this instance with this class as its source.
        this.logger = logger.ForContext<ReachPublisher>();
        this.serializer = new CamelCaseJsonConvertSerializer();
    }

    /// <summary>
    /// Each optional field is gated by its settings flag. A disabled duration or due date leaves
    /// the value null and DueType None, and a whitespace-only admin id or note becomes null, which
    /// keeps it out of the JSON.
    /// </summary>
    public CoursePublishArgs CreateCoursePublishArgs(Publish.ReachThreeSixty.ReachData reachData, IProject project)
    {
        var args = new CoursePublishArgs
        {
            ProjectId = project.Guid,
            Title = project.Title,
            Description = project.Description,
            CertificateDownload = reachData.CourseCompletionCertificateEnabled,
            TimeToComplete = reachData.CourseDurationEnabled
                ? reachData.CourseDuration.ToTimeSpan().TotalMilliseconds.RoundToInt()
                : null,
            DueType = reachData.CourseDueDateEnabled
                ? reachData.CourseDueDate.DueType
                : CourseDueType.None,
            DueDate = reachData.CourseDueDateEnabled && reachData.CourseDueDate.DueType == CourseDueType.Specific
                ? reachData.CourseDueDate.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : null,
            DueDays = reachData.CourseDueDateEnabled && reachData.CourseDueDate.DueType == CourseDueType.Relative
                ? reachData.CourseDueDate.Days
                : null,
            UserIdToNotify = string.IsNullOrWhiteSpace(reachData.NotifyAdminId) ? null : reachData.NotifyAdminId,
            Note = string.IsNullOrWhiteSpace(reachData.NotesForAdmin) ? null : reachData.NotesForAdmin,
        };
        return args;
    }

    public async Task<CourseVersion> FindLastPublishedAsync(Guid projectId, CancellationToken cancellationToken)
    {
        try
        {
            var json = await publisher
                .GetCoursesByProjectIdAsync(FormatGuid(projectId), cancellationToken)
                .ConfigureAwait(false);

            // In a descending sort of nullable dates the nulls come last, so an unpublished
            // version is returned only when none is published. An empty array gives null.
            return serializer.Deserialize<CourseVersion[]>(json)
                .OrderByDescending(version => version.PublishedAt)
                .FirstOrDefault();
        }
        catch (Exception e)
        {
            // Any failure, including cancellation and bad JSON, is logged and turned into null, so
            // null means both "none found" and "lookup failed".
            logger.Error(e, "FindLastPublishedAsync: Unable to find published course for project {ProjectId}", projectId);
            return null;
        }
    }

    public async Task<CourseVersion> PublishAsync(
        Guid projectId,
        Guid? courseId,
        CoursePublishArgs coursePublishArgs,
        CancellationToken cancellationToken)
    {
        try
        {
            var args = serializer.Serialize(coursePublishArgs);
            // A null courseId creates a new course; otherwise a new version is added to that
            // course.
            var json = await (!courseId.HasValue
                    ? publisher.PublishNewCourseAsync(FormatGuid(projectId), args, cancellationToken)
                    : publisher.PublishNewCourseVersionAsync(FormatGuid(projectId), FormatGuid(courseId.Value), args, cancellationToken))
                .ConfigureAwait(false);
            return serializer.Deserialize<CourseVersion>(json);
        }
        catch (Exception e)
        {
            if (!courseId.HasValue)
            {
                logger.Error(e, "PublishAsync: Unable to publish \"new course\" for project {ProjectId}", projectId);
            }
            else
            {
                logger.Error(e, "PublishAsync: Unable to publish \"existing course {CourseId}\" for project {ProjectId}", courseId.Value, projectId);
            }
            return null;
        }
    }

    public Task<bool> UploadAsync(Uri uri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken)
    {
        try
        {
            // The task is returned without awaiting, so this catch only sees exceptions thrown
            // before the task is handed back; a task that faults later surfaces at the caller's
            // await.
            return publisher.UploadCourseAsync(uri, courseFilePath, progress, cancellationToken);
        }
        catch (Exception e)
        {
            logger.Error(e, "UploadAsync: Unable to upload course file {CourseFilePath}", courseFilePath);
            return Task.FromResult(false);
        }
    }

    public async Task<bool> NotifyUploadCompleteAsync(Guid courseId, Guid versionId, CancellationToken cancellationToken)
    {
        try
        {
            // Only the UploadComplete status is sent, and the response is not read, so success
            // means the call did not throw.
            var args = serializer.Serialize(new CourseVersionUpdateArgs { Status = CourseVersionStatus.UploadComplete });
            await publisher.UpdateCourseVersionAsync(
                FormatGuid(courseId),
                FormatGuid(versionId),
                args,
                cancellationToken).ConfigureAwait(false);
            return true;
        }
        catch (Exception e)
        {
            logger.Error(e, "NotifyUploadCompleteAsync: Unable to notify that course {CourseId} upload completed for version {VersionId}", courseId, versionId);
            return false;
        }
    }

    public async Task<List<AdminProfile>> GetAdminsAsync(CancellationToken cancellationToken)
    {
        try
        {
            var admins = new List<AdminProfile>();

            // keep calling until we get all the admins
            var getMoreAdmins = true;
            // Pages are zero-based and fetched 50 at a time, and page++ moves to the next page
            // after each request.
            var page = 0;
            while (getMoreAdmins)
            {
                var json = await publisher
                    .GetAdminsAsync(page++, 50, cancellationToken)
                    .ConfigureAwait(false);

                // Example: with Total 120, pages 0, 1 and 2 return 50, 50 and 20 profiles, and the
                // loop stops once the count reaches 120.
                var adminProfiles = serializer.Deserialize<AdminProfiles>(json);

                admins.AddRange(adminProfiles.Results);

                // An empty page ends paging even if Total is still higher, since the count would
                // never grow.
                getMoreAdmins = adminProfiles.Results.Any() && admins.Count < adminProfiles.Total;
            }

            return admins;
        }
        catch (Exception e)
        {
            logger.Error(e, "GetAdminsAsync: Unable to get admins");
            // Admins gathered from earlier pages are discarded on failure.
            return Enumerable.Empty<AdminProfile>().ToList();
        }
    }

    private static string FormatGuid(Guid guid)
    {
        // D gives the 36-character hyphenated form, used for every id passed to the service.
        return guid.ToString("D");
    }
}
