/*
 * Lists the features that only the unified player supports, each paired with a test that checks
 * whether a project uses it. It also provides the dialogs that warn about such features or offer
 * to switch the project to the unified player. UsedFeatures keeps only the available features
 * whose IsUsed test passes on the current project.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.FeatureRestrictions;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Autofac;

namespace Zaldaren.Design
{
    public static class UnifiedPlayerOnlyFeatures
    {
        /// <summary>
        /// This value in PlayerData.PlayerType marks a project as using the unified player. It is
        /// checked in CanUseUnifiedOnlyFeature and written when the user accepts the upgrade.
        /// </summary>
        private const string UnifiedPlayerType = "unified";

        /// <summary>
        /// If the project uses a layer with 'Present as:' = Dialog.
        /// </summary>
        public static readonly IUnifiedPlayerOnlyFeature LayerPresentAsDialog = new UnifiedPlayerOnlyFeature(ManifestFeatures.LayerPresentAsDialog, ProjectHasDialogLayers);

        /// <summary>
        /// Print slide trigger
        /// </summary>
        public static readonly IUnifiedPlayerOnlyFeature PrintSlideTrigger = new UnifiedPlayerOnlyFeature(ManifestFeatures.PrintSlideTrigger, ProjectHasPrintSlideTriggers);

        /// <summary>
        /// Project is configured to use BitRate Steaming Video
        /// </summary>
        public static readonly IUnifiedPlayerOnlyFeature AdaptiveStreamingVideo = new UnifiedPlayerOnlyFeature(ManifestFeatures.UseStreamingVideo, ProjectUsesAdaptiveStreamingVideo);

        public static readonly IUnifiedPlayerOnlyFeature BackgroundAudio = new UnifiedPlayerOnlyFeature(ManifestFeatures.BackgroundAudio, ProjectUsesBackgroundAudio);

        public static readonly IUnifiedPlayerOnlyFeature MultipleLanguages = new UnifiedPlayerOnlyFeature(ManifestFeatures.MultiLanguageSupport, ProjectHasMultipleLanguages);

        /// <summary>
        /// UsedFeatures and AvailableFeatures iterate the features in this order.
        /// </summary>
        private static readonly IEnumerable<IUnifiedPlayerOnlyFeature> UnifiedFeatureList =
        [
            LayerPresentAsDialog,
            PrintSlideTrigger,
            AdaptiveStreamingVideo,
            BackgroundAudio,
            MultipleLanguages,
        ];

        private static IEnumerable<IUnifiedPlayerOnlyFeature>? availableFeatures;
        /// <summary>
        /// What is cached here is the Where query, not a list. Because LINQ is deferred,
        /// IsAvailable is evaluated again on each enumeration.
        /// </summary>
        public static IEnumerable<IUnifiedPlayerOnlyFeature> AvailableFeatures => availableFeatures ??= UnifiedFeatureList.Where(feature => feature.IsAvailable);

        public static IEnumerable<IUnifiedPlayerOnlyFeature> UsedFeatures() => AvailableFeatures.Where(feature => feature.IsUsed);

        /// <summary>
        /// Master layouts are checked first. The nested search then stops at the first slide layer
        /// presented as a dialog in any scene.
        /// </summary>
        private static bool ProjectHasDialogLayers(IProject project)
        {
            // Look through all the layouts to see if the project uses Dialog layouts
            if (project.DefaultTheme.MasterSlides.Any(master => master.Layouts.Any(layout => layout.PresentAs == SlideLayerPresentAs.Dialog)))
            {
                return true;
            }
            // Look through all the slides to see if the project uses Dialog layers
            return project.Scenes.FirstOrDefault(scene => scene.Slides.FirstOrDefault(slide => slide.SubSlides.FirstOrDefault(subSlide => subSlide.PresentAs == SlideLayerPresentAs.Dialog) is not null) is not null) is not null;
        }

        /// <summary>
        /// Triggers reached through GetAllTriggers are checked first. Only if none prints a slide
        /// are the triggers on the player's link items searched.
        /// </summary>
        private static bool ProjectHasPrintSlideTriggers(IProject project)
        {
            // Look through all the project level triggers
            if (!project.GetAllTriggers().Any(trigger => trigger.Data.Action == Action.PrintSlide))
            {
                return project.PlayerData.Links.Items.Any(item => item.Triggers.Any(trigger => trigger.Data.Action == Action.PrintSlide));
            }
            return true;
        }

        private static bool ProjectUsesAdaptiveStreamingVideo(IProject project)
        {
            // Uses the adjusted compression settings, so project-specific adjustments decide
            // streaming rather than the raw saved XML.
            // The project-wide (global_) compression settings, as the publish precache reads them;
            // the legacy per-target prefix is the base target's (empty).
            var publishSettingsXml = PublishSetting.ExtractPublishCompressionXmlFromPublishSettings(project.PublishSettings, string.Empty);
            // The extracted XML is adjusted for the project and then read with the "global_"
            // prefix. ShouldStreamVideo on that result decides usage.
            var publishSetting = PublishSetting.FromXml(PublishSetting.GetAdjustedPublishCompressionXml(publishSettingsXml, project), "global_");
            return publishSetting.ShouldStreamVideo;
        }

        private static bool ProjectUsesBackgroundAudio(IProject project) => project.BackgroundAudio.Playlists.Count > 0;

        /// <summary>
        /// Returns false for a null project, which can happen if IsUsed is read while no project is
        /// current.
        /// </summary>
        private static bool ProjectHasMultipleLanguages(IProject? project)
        {
            if (project is null)
            {
                return false;
            }
            return project.IsMultiLanguageProject;
        }
        #region Dialog for available features
        /// <summary>
        /// Returns false without showing anything when no available feature is used. Otherwise it
        /// shows the list and returns true.
        /// </summary>
        public static bool ShowModernPlayerOnlyDialog(System.Windows.Forms.IWin32Window parentWindow)
        {
            var usedFeatures = UsedFeatures().ToList();
            if (!usedFeatures.Any())
            {
                return false;
            }
            return ShowModernPlayerOnlyDialog(parentWindow, usedFeatures);
        }

        public static bool CanUseUnifiedOnlyFeature(System.Windows.Forms.IWin32Window parentWindow, IProject project, IUnifiedPlayerOnlyFeature feature)
        {
            // A project already on the unified player needs no prompt and always qualifies.
            if (project.PlayerData.PlayerType == UnifiedPlayerType)
            {
                return true;
            }

            return PromptModernPlayerFeatureUpgrade(parentWindow, project, feature);
        }

        private static bool PromptModernPlayerFeatureUpgrade(System.Windows.Forms.IWin32Window parentWindow, IProject project, IUnifiedPlayerOnlyFeature feature)
        {
            var upgradePromptMessage = string.Format(Properties.Resources.ModernPlayerSingleFeatureUpgradePromptMessage, feature.Description);
            // Answering Yes switches the project to the unified player as a side effect before
            // returning true. Any other answer leaves the player type unchanged.
            if (MessageBoxEx.Show(parentWindow, upgradePromptMessage, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None) == System.Windows.Forms.DialogResult.Yes)
            {
                project.PlayerData.PlayerType = UnifiedPlayerType;
                return true;
            }

            return false;
        }

        public static bool ShowModernPlayerOnlyDialog(System.Windows.Forms.IWin32Window parentWindow, IEnumerable<IUnifiedPlayerOnlyFeature> features)
        {
            return ShowModernPlayerOnlyDialog(parentWindow, features, Properties.Resources.ModernPlayerFeaturesMessage);
        }

        /// <summary>
        /// The view is resolved from the Autofac container and lists each feature's description.
        /// This overload always returns true.
        /// </summary>
        private static bool ShowModernPlayerOnlyDialog(System.Windows.Forms.IWin32Window parentWindow, IEnumerable<IUnifiedPlayerOnlyFeature> features, string modernPlayerFeaturesMessage)
        {
            ContainerFactoryBase.Container.Resolve<FeatureRestrictionsView>().Show(
                Properties.Resources.ModernPlayerFeatures,
                modernPlayerFeaturesMessage,
                features.Select(feature => feature.Description),
                InProductContentId.Unified_Player_Only_Feature,
                parentWindow);
            return true;
        }
        #endregion
    }
}
