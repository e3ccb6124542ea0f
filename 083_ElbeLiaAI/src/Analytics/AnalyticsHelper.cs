/*
 * Builds analytics property dictionaries for interaction sets and for slides. Slide data is
 * layered on scene data, and scene data on project data, so each level adds its own keys to what
 * its parent produced. Every dictionary starts from Zaldaren's EmptyProperties, and each SetItem
 * result is assigned back.
 */
using ElbeLia.Ai.AiAnalytics;
namespace ElbeLia.AI.Analytics
{
	using System.Collections.Generic;
	using Zaldaren.Design;
	using Zaldaren.Utility;

	public static class AnalyticsHelper
    {
        public const string MediaLibrary = "media_library";
        public const string TriageTaskType = "triage";
        public const string GeneratePostfix = ":generate";
        public const string FailurePostfix = "_failure";
        public const string TriggeredFromChat = "chat";

        public static IDictionary<string, object> GetInteractionSetAnalyticsData(InteractionSetData interactionSetData)
        {
            // The global qualifier is needed because this class has the same name as the Zaldaren
            // helper.
            return global::Zaldaren.Analytics.AnalyticsHelper.EmptyProperties
                .SetItem("interaction_set_id", interactionSetData.Id)
                .SetItem("interaction_set_workflow_key", interactionSetData.WorkflowKey)
                .SetItem("interaction_set_task_type", interactionSetData.TaskType)
                .SetItem("interaction_set_task_resource_type", interactionSetData.ResourceType)
                .SetItem("interaction_set_has_source_context", interactionSetData.HasSourceContent);
        }

        public static IDictionary<string, object> GenerateSlideAnalyticsData(ISlide slide)
        {
            // A null slide still reaches the scene and project levels, so project keys can be
            // present without slide keys.
            var data = AnalyticsHelper.GenerateSceneAnalyticsData(slide?.Scene);
            if (slide != null)
            {
                data = data
                    .SetItem("slide_id", slide.Guid.ToString())
                    .SetItem("slide_type", null)
                    .SetItem("slide_sub_type", null);
            }
            return data;
        }
        
        private static IDictionary<string, object> GenerateSceneAnalyticsData(IScene scene)
        {
            // A null scene passes null here, which makes the project level fall back to the
            // current project file.
            var data = AnalyticsHelper.GenerateProjectAnalyticsData(scene?.Project);
            if (scene != null)
            {
                data = data.SetItem("scene_id", scene.Guid.ToString());
            }
            return data;
        }
        
        private static IDictionary<string, object> GenerateProjectAnalyticsData(IProject project)
        {
	        var data = global::Zaldaren.Analytics.AnalyticsHelper.EmptyProperties;
	        // If neither the given project nor the current project file's project exists, only the
	        // empty properties are returned.
	        var theProject = project ?? ProjectFile.Current?.Project;
            if (theProject is null)
	             return data;
            return data
                .SetItem("project_id", theProject.Guid.ToString())
                .SetItem("project_locale", theProject.Languages?.PrimaryLanguage.Name)
                .SetItem("project_display_language", theProject.Languages?.DisplayLanguage.Name)
                .SetItem("project_is_multi_language", theProject.IsMultiLanguageProject)
                .SetItem("localization_project_id", theProject.LocalizationProjectId);
        }
    }
}
