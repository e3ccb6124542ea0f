/*
 * Times three project operations as activities: new, open and save to file. Each method writes its
 * start event immediately and gives the matching stop method, uncalled, to Create with its
 * activity type. None of them carries a payload.
 */
namespace Zaldaren.Diagnostics
{
    internal sealed class ProjectOpsActivities : Activities<IProjectOpsEventSource>, IProjectOpsActivities
    {
        public ProjectOpsActivities(IProjectOpsEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity NewProject()
        {
            EventSource.NewProjectStart();
            return Create(ActivityType.ProjectOpNewProject, EventSource.NewProjectStop);
        }

        public IActivity OpenProject()
        {
            EventSource.OpenProjectStart();
            return Create(ActivityType.ProjectOpOpenProject, EventSource.OpenProjectStop);
        }

        public IActivity SaveProjectToFile()
        {
            EventSource.SaveProjectToFileStart();
            return Create(ActivityType.ProjectOpSaveToFile, EventSource.SaveProjectToFileStop);
        }
    }
}
