/*
 * Builds the progress tracker for a publish run by listing its sections in order and turning that
 * list into a section map for a new ProgressManager. Two switches shape the list: LoadingLanguages
 * appears only when the localization feature is available, and CompileVideo only when
 * includeEncoding is true.
 */
using Zaldaren.Configuration;
using Zaldaren.Player;
using Zaldaren.Progress;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Builds a progress manager for the Publish action.
    /// </summary>
    public sealed class PublishProgressManagerFactory
    {
        /// <summary>
        /// Static, so callers use it without creating an instance.
        /// </summary>
        public static IProgressManager<PublishProgressSectionId> Create(bool includeEncoding = false)
        {
            var progressSectionGenerator = new ProgressSectionMapGenerator<PublishProgressSectionId>();

            // Only some sections get an explicit number (2 here, then 20 or 50, then 75); the rest
            // are added without one.
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.InitializingPublish, 2);
            if (Zaldaren.Configuration.Features.Localization.IsAvailable())
            {
                progressSectionGenerator.AddProgressSection(PublishProgressSectionId.LoadingLanguages);
            }
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.RenderPlayer);
            // The number depends on includeEncoding: 50 without encoding, or 20 with it, when
            // CompileVideo is also added with 75.
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.UpdatingPackage, includeEncoding ? 20 : 50);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.UpdatingContent);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.GeneratingSearchContent);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.ProcessingVideos);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.ProcessingAudios);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.UpdateBanner);
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.FinalizingContent);
            if (includeEncoding)
            {
                // Placed after FinalizingContent and before SavePackage, so saving stays the last
                // section in both variants.
                progressSectionGenerator.AddProgressSection(PublishProgressSectionId.CompileVideo, 75);    
            }
            progressSectionGenerator.AddProgressSection(PublishProgressSectionId.SavePackage);

            return new ProgressManager<PublishProgressSectionId>(progressSectionGenerator.CreateProgressSectionMap());
        }

        /// <summary>
        /// Initializes and returns a new instance of the <see cref="PublishProgressManagerFactory"/> class.
        /// </summary>
        public PublishProgressManagerFactory()
        {
        }
    }
}
