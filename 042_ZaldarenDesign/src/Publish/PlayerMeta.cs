/*
 * Fills a new bwMeta project record for a published course from the player service, project
 * metadata, quiz data and slide metadata. A null language falls back to the publish settings
 * language. That language selects the title when each language gets its own folder, and it keys
 * the course id and cmi5 lookups. Data file paths are built from the content and HTML5 folder
 * names, and a missing publish date or duration is filled in.
 */
using System;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish
{
    public sealed class PlayerMeta
    {
        
        public bwMeta CreateMeta(IPlayerService playerService, IProjectMetadata projectMetadata, IQuizData quizData, ISlidesMetadata slidesMetadata, ILanguage language)
        {
            var meta = new bwMeta();

            // Reassigning the parameter makes every later lookup use this one language.
            if (language == null)
            {
                language = playerService.PublishSettings.Language;
            }
            
            string projectTitle;
            if (playerService.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
            {
                projectTitle = projectMetadata.TitleForLanguage(language);
            }
            else
            {
                projectTitle = projectMetadata.Title;
            }
            
            meta.Project.Application.Name  = Configuration.AssemblyEx.GetEntryAssemblyProductName();
            meta.Project.Application.Version = Configuration.AssemblyEx.GetEntryAssemblyVersion().ToString();
            meta.Project.Application.XMLVersion = Zaldaren.Bridgewater.Player.bwContent.XML_VERSION;
            meta.Project.Author.Email = projectMetadata.Author.EmailAddress;
            meta.Project.Author.Name = projectMetadata.Author.Name;
            meta.Project.Author.Website = projectMetadata.Author.WebsiteAddress;
            // An unset publish date (DateTime.MinValue) is replaced by the current local time.
            // Either value is converted to UTC and formatted with the sortable s pattern,
            // yyyy-MM-ddTHH:mm:ss, which has no offset suffix.
            meta.Project.DatePublished = (projectMetadata.DatePublished == DateTime.MinValue ? DateTime.Now : projectMetadata.DatePublished).ToUniversalTime().ToString("s");
            meta.Project.Description = projectMetadata.Description;
            meta.Project.Id = playerService.Content.ProjectId;
            meta.Project.KeyWords = projectMetadata.Keywords;
            // Course ids are indexed by language with string.Empty as the second argument. The
            // result is reused as the second argument of both cmi5 IRI lookups below, so it must
            // be set before them.
            meta.Project.CourseId = quizData.CourseIds[language, string.Empty];
            meta.Project.Thumbnail = playerService.ContentFolderName + "/thumbnail.jpg";
            meta.Project.Title = projectTitle;
            meta.Project.Version = projectMetadata.Version;
            meta.Project.MobileData = playerService.Html5FolderName + "/data.gz";
            meta.Project.HTML5Data = playerService.Html5FolderName + "/data.json";
            meta.Project.FlashData = playerService.ContentFolderName + "/data.swf";
            // A blank stored duration is replaced by one computed from the project and formatted
            // by MetaHelper.
            meta.Project.Duration = string.IsNullOrEmpty(projectMetadata.Duration) ? MetaHelper.DurationToString(projectMetadata.CalculateDuration()) : projectMetadata.Duration;
            meta.Project.TotalAudio = playerService.AudioDurationInMilliseconds;
            meta.Project.TotalVideo = playerService.VideoDurationInMilliseconds;
            meta.Project.EnableDownload = (playerService.Parts & PlayerParts.CourseFilesDownloadable) > 0;
            meta.Project.TinCanLaunchUrl = quizData.TinCanLaunchUrl;
            meta.Project.Cmi5LaunchUrl = quizData.Cmi5LaunchUrl;
            meta.Project.Cmi5CourseIri = quizData.Cmi5CourseIris[language, meta.Project.CourseId];
            meta.Project.Cmi5AssignableUnitIri = quizData.Cmi5AssignableUnitIris[language, meta.Project.CourseId];
            meta.Project.SlideMeta.ViewSlides = (uint)slidesMetadata.Count;
            meta.Project.SlideMeta.Moniker = slidesMetadata.MonikerSingular;
            meta.Project.SlideMeta.MonikerPlural = slidesMetadata.MonikerPlural;
            meta.Project.SlideMeta.SlideCountDescription = slidesMetadata.Description;

            return meta;
        }
    }
}
