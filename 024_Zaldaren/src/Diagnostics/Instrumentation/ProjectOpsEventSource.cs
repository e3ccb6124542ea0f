/*
 * Defines the project operation events: three start/stop pairs used by ProjectOpsActivities and
 * three standalone events for readiness and slide import. Callers pass the ready-for-interaction
 * flag as a bool, but it is logged as a string. A public NonEvent overload converts it with the
 * inherited BoolToString and forwards it to a private event method that owns ID 8.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-ProjectOps")]
    public sealed class ProjectOpsEventSource : EventSourceWithActivities<ProjectOpsActivities>
    {
        private const int NewProjectStartId = 1;
        private const int NewProjectStopId = 2;

        private const int OpenProjectStartId = 3;
        private const int OpenProjectStopId = 4;
        
        private const int SaveProjectToFileStartId = 5;
        private const int SaveProjectToFileStopId = 6;

        /// <summary>
        /// IDs 7 to 9 are single events, not pairs. The methods appear in a different order from
        /// their IDs, which EventSource allows because only the attribute ID counts.
        /// </summary>
        private const int ProjectReadyForBackgroundProcessingId = 7;
        private const int ProjectReadyForInteractionId = 8;

        private const int ProjectImportedAdditionalSlidesId = 9;

        [Event(NewProjectStartId, Level = EventLevel.Informational)]
        public void NewProjectStart()
        {
            WriteEvent(NewProjectStartId);
        }

        [Event(NewProjectStopId, Level = EventLevel.Informational)]
        public void NewProjectStop()
        {
            WriteEvent(NewProjectStopId);
        }

        [Event(OpenProjectStartId, Level = EventLevel.Informational)]
        public void OpenProjectStart()
        {
            WriteEvent(OpenProjectStartId);
        }

        [Event(OpenProjectStopId, Level = EventLevel.Informational)]
        public void OpenProjectStop()
        {
            WriteEvent(OpenProjectStopId);
        }

        [Event(ProjectImportedAdditionalSlidesId, Level = EventLevel.Informational)]
        public void ProjectImportedAdditionalSlides()
        {
            WriteEvent(ProjectImportedAdditionalSlidesId);
        }

        [Event(ProjectReadyForBackgroundProcessingId, Level = EventLevel.Informational)]
        public void ProjectReadyForBackgroundProcessing()
        {
            WriteEvent(ProjectReadyForBackgroundProcessingId);
        }

        /// <summary>
        /// NonEvent keeps this public overload out of the event manifest, so only the private
        /// string overload is registered as event 8; the call below resolves to that overload.
        /// </summary>
        [NonEvent]
        public void ProjectReadyForInteraction(bool isNewStory)
        {
            ProjectReadyForInteraction(BoolToString(isNewStory));
        }

        [Event(ProjectReadyForInteractionId, Level = EventLevel.Informational)]
        private void ProjectReadyForInteraction(string isNewStory)
        {
            WriteEvent(ProjectReadyForInteractionId, isNewStory);
        }

        [Event(SaveProjectToFileStartId, Level = EventLevel.Informational)]
        public void SaveProjectToFileStart()
        {
            WriteEvent(SaveProjectToFileStartId);
        }

        [Event(SaveProjectToFileStopId, Level = EventLevel.Informational)]
        public void SaveProjectToFileStop()
        {
            WriteEvent(SaveProjectToFileStopId);
        }

        /// <summary>
        /// Hands the base class a ProjectOpsActivities bound to this source.
        /// </summary>
        protected override ProjectOpsActivities CreateActivitiesInstance()
        {
            return new ProjectOpsActivities(this);
        }
    }
}
