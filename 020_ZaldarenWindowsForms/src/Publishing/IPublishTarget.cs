using System.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// One place to publish to, as the publish dialog shows it: its tab (name, icon, whether it
    /// may be used) and the settings panel it brings.
    /// </summary>
    public interface IPublishTarget
    {
        string Name { get; }
        /// <summary>
        /// The target's name in the invariant language, by which a target is looked up (the shown
        /// Name is translated); null when it has none.
        /// </summary>
        string InvariantLanguageName { get; }
        Image Icon { get; }
        IPublishTargetBase UI { get; }
        IPublishTargets PublishTargets { get; }
        IProjectMetadata ProjectMetadata { get; }
        bool FeatureEnabled { get; }
        /// <summary>
        /// The help topic the tab's "learn more" link opens while the feature is not enabled; null
        /// shows no link.
        /// </summary>
        InProductContentId? LearnMoreContentIdForDisabledUi { get; }
        bool SupportsLanguages { get; }
        bool SupportsPublishFormats { get; }
        bool SupportsPropertiesControls { get; }
        bool SupportsMobileControls { get; }
        bool ExposesPlayerOptions { get; }

        /// <summary>
        /// Publishes with this target (the publish dialog's Publish button); the callback gets the
        /// outcome. The player writer factory is the one the dialog was shown with.
        /// </summary>
        void Publish(object playerWriterFactory, PublishArgs args, PublishCompletedDelegate completedCallbackDelegate);

        /// <summary>
        /// Cancels a running publish.
        /// </summary>
        void Cancel();

        /// <summary>
        /// The publish arguments as this target gives them (a target may add its own outputs).
        /// </summary>
        PublishArgs GetPublishArgs(PublishArgs args);
    }
}
