/*
 * Turns the new, open and save project operations into IActivity objects, each built by giving
 * Create the matching start and stop writers of ProjectOpsEventSource. The source's standalone
 * events for readiness and imported slides have no factory here.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class ProjectOpsActivities : Activities<ProjectOpsEventSource>
    {
        public ProjectOpsActivities(ProjectOpsEventSource eventSource)
            : base(eventSource)
        {
        }

        public IActivity NewProject()
        {
            return Create(
                eventSource => eventSource.NewProjectStart(),
                eventSource => eventSource.NewProjectStop()
            );
        }

        public IActivity OpenProject()
        {
            return Create(
                eventSource => eventSource.OpenProjectStart(),
                eventSource => eventSource.OpenProjectStop()
            );
        }

        public IActivity SaveProjectToFile()
        {
            return Create(
                eventSource => eventSource.SaveProjectToFileStart(),
                eventSource => eventSource.SaveProjectToFileStop()
            );
        }     
    }
}
