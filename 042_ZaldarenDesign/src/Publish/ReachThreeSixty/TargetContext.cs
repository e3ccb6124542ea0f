using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.ReachThreeSixty;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

/// <summary>
/// The Reach 360 publish target: an LMS/LRS package whose LMS settings the Reach data keeps with
/// the course options (duration, due date, certificate, the admin to notify), published to Reach
/// 360 as a new course or as a new version of the last one.
/// </summary>
public class TargetContext : LmsLrsTargetContext
{
    private ReachData reachData;
    private CourseVersion lastVersion;

    /// <summary>Raised when the last published version changes.</summary>
    public event EventHandler Updated;

    /// <summary>
    /// The course options and the LMS settings, made for the project's quizzes on first use.
    /// </summary>
    public ReachData ReachData => reachData ??= new ReachData(QuizData);

    public override LmsLrsData LmsData
    {
        get => ReachData.LmsData;
        protected set => ReachData.LmsData = value;
    }

    /// <summary>The version last published to Reach 360; null before the first.</summary>
    public CourseVersion LastVersion
    {
        get => lastVersion;
        set
        {
            lastVersion = value;
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Prepares the target while the publish dialog opens: with Reach 360 on and its service
    /// reachable, the version last published for the project is read (null when there is none),
    /// so the target shows whether it publishes a new course or a new version.
    /// </summary>
    public async Task InitializeAsync(IProjectMetadata projectMetadata, PublishTargets publishTargets, ReachPublisher reachPublisher,
        IServiceToggles serviceToggles, IConnection connection)
    {
        ProjectMetadata ??= projectMetadata;
        if (!serviceToggles.IsReachEnabled || reachPublisher == null)
        {
            return;
        }

        if (connection != null && await connection.CheckReachStatusAsync().ConfigureAwait(false) != ConnectionStatus.Connected)
        {
            return;
        }

        var project = Project ?? ProjectProvider.Current;
        if (project == null)
        {
            return;
        }

        LastVersion = await reachPublisher.FindLastPublishedAsync(project.Guid, CancellationToken.None).ConfigureAwait(false);
    }
}
