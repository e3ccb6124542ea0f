/*
 * Runs one publish pass. PerformPublish copies the constructor arguments and the optional
 * properties into PlayerWriterSettings, gets a writer from the factory, writes the content and,
 * unless the task state reports cancellation, saves a launch HTML page. Set the properties before
 * calling it, because they are read only at that point. The writer stays reachable through Writer
 * afterward, and the result is true when the run was not cancelled.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using Zaldaren.Xml;
using Zaldaren.Progress;

namespace Zaldaren.Design.Publish
{
    internal sealed class PublishWorker
    {
        private readonly IProject currentProject;
        private readonly PlayerWriterType publishType;
        private readonly PlayerParts parts;
        private readonly IPlayerContentProvider? contentProvider;
        private readonly IPlayerTaskState state;
        private readonly IPlayerWriterFactory playerWriterFactory;
        private readonly IList<string> files;
        private readonly string workingFolder;

        /// <summary>
        /// Passed unchanged to the writer factory.
        /// </summary>
        public object? UserData { get; set; }

        public IProgressProvider<PublishProgressSectionId>? ProgressProvider { get; set; }

        public IEnumerable<IThreeSixtyReviewScene>? ThreeSixtyReviewScenes { get; set; }

        public IEnumerable<IThreeSixtyReviewSlide>? ThreeSixtyReviewSlides { get; set; }

        public IPlayerPublishSettings? PublishSettingsOverride { get; set; }

        public IPlayerWriter? Writer { get; private set; }

        public IXApiData? XApiData { get; set; }

        public IReadOnlyDictionary<string, string>? TutorIntegrations { get; set; }

        public string? TutorBundleFolder { get; set; }

        public bool IncludeTranslationFiles { get; set; }

        public PublishWorker(IProject currentProject,
                                 PlayerWriterType publishType,
                                 PlayerParts parts,
                                 IPlayerContentProvider? contentProvider,
                                 IPlayerTaskState state,
                                 IPlayerWriterFactory playerWriterFactory,
                                  IList<string> files,
                                 string workingFolder)
        {
	        this.currentProject = currentProject;
	        this.publishType = publishType;
	        this.parts = parts;
	        this.contentProvider = contentProvider;
	        this.workingFolder = workingFolder;
	        this.files = files;
	        this.state = state;
            this.playerWriterFactory = playerWriterFactory;
        }

        public bool PerformPublish()
        {
            // Empties TriggerCollection's static trigger map before the writer runs.
            TriggerCollection.ClearTriggerMap();

            // ContentName comes from the provider's publish settings. UseXmlForFlash is true when
            // publishType has the XAML or HTML flag. A missing progress provider is replaced by a
            // null one. Translation files are included only when the feature is available, the
            // property is set, and the publish language differs from the primary language: fr
            // against en is included, en against en is not.
            var writerSettings = new PlayerWriterSettings(files, this.contentProvider!.PlayerPublishSettings.ContentName)
                {
                    Parts = this.parts,
                    UseXmlForFlash = (this.publishType & (PlayerWriterType.XAML | PlayerWriterType.HTML)) != 0, //Only XML for versions 6.3.5+ or Flash
                    PublishType = publishType,
                    State = this.state,
                    ProgressProvider = this.ProgressProvider ?? new NullProgressProvider<PublishProgressSectionId>(),
                    ThreeSixtyReviewScenes = this.ThreeSixtyReviewScenes,
                    ThreeSixtyReviewSlides = this.ThreeSixtyReviewSlides,
                    PublishSettingsOverride = this.PublishSettingsOverride,
                    XApiData = this.XApiData,
                    TutorIntegrations = this.TutorIntegrations,
                    TutorBundleFolder = this.TutorBundleFolder,
                    IncludeTranslationFiles = Features.Localization.IsAvailable() && this.IncludeTranslationFiles &&
                    !this.contentProvider.PlayerPublishSettings.Language!.Equals(this.contentProvider.PlayerPublishSettings.PrimaryLanguage)
                };

            this.Writer = this.playerWriterFactory.Create(this.workingFolder, writerSettings, this.UserData);

            // The provider is passed when present and the project otherwise.
            this.Writer.Write(this.contentProvider ?? currentProject);

            // Cancellation is checked again after the HTML step, so a cancel during that step
            // still makes the method return false.
            if (!this.state.Cancelled)
            {
                this.CreateProjectLauncherHtml();
            }

            return !this.state.Cancelled;
        }

        private void CreateProjectLauncherHtml()
        {
            // A launch page is needed only when the Flash preloader or the HTML player is part of
            // the output, or for a preview (its frame loads it).
            if ((this.parts & PlayerParts.FlashMoviePreloader) > 0 || (this.parts & PlayerParts.HtmlPlayer) > 0 || this.Writer!.Previewing)
            {
                // The title is the language-specific one when each language gets its own folder
                // and the project title otherwise. The page background resolves the browser page
                // color against the default theme's content master colors.
                Html.SaveToFile(this.Writer, this.workingFolder, this.Writer.LanguageOutputType == Windows.Forms.Publishing.LanguageOutputType.SingleLanguageFolder ? ((IProjectBase)this.currentProject).GetTitleForLanguage(this.Writer.PublishSettings.Language, true) : ((IProjectBase)this.currentProject).GetTitle(true),
                             this.currentProject.Description,
                             this.currentProject.PlayerData.NavigationSettings,
                             this.currentProject.PlayerData.GetLanguages(this.Writer),
                             this.currentProject.PlayerData.ColorScheme.GetHtmlPageBgColor(this.currentProject.PlayerData.NavigationSettings.BrowserSettings.PageColor.ToColor(this.currentProject.DefaultTheme.DefaultContentMaster.ThemeColors, this.currentProject.DefaultTheme.DefaultContentMaster.ColorScheme)),
                             this.currentProject.PlayerData.ColorScheme.GetHtmlPagePreloaderColor());
            }
        }
    }
}
