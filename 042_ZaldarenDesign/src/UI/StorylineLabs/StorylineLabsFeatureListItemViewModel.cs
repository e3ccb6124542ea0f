using System;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Utility;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI.StorylineLabs
{
    /// <summary>
    /// Represents an Zaldaren Storyline 360 feature available in <strong>Storyline 360 Labs</strong> or <strong>Early Access</strong>.
    /// </summary>
    public class StorylineLabsFeatureListItemViewModel : NotifyPropertyChangedSource
    {
        private bool isFeatureEnabled;

        /// <summary>
        /// Gets the Storyline Labs/Early Access feature.
        /// </summary>
        public IFeature Feature { get; }

        /// <summary>
        /// Gets the name of the Storyline Labs/Early Access feature in the user's preferred language.
        /// </summary>
        public string FeatureName => Feature.LocalizedFeatureName;

        /// <summary>
        /// Gets the description of a Storyline Labs/Early Access feature in the user's preferred language.
        /// </summary>
        public string FeatureDescription => Feature.LocalizedDescription;

        /// <summary>
        /// Gets the name of the link to the details of the Storyline Labs/Early Access feature.
        /// </summary>
        public string SeeDetailsName => string.Format( Properties.Resources.StorylineLabsSeeDetailsFor, FeatureName );

        /// <summary>
        /// Gets a value indicating whether this feature requires an application restart to enable/disable this feature flag.
        /// </summary>
        public bool RequiresApplicationRestart => Feature.RequiresApplicationRestart;

        /// <summary>
        /// Gets a value indicating whether this feature is a shared Storyline Labs feature.
        /// </summary>
        public bool IsShared => Feature.AssociatedFlag is ISharedLabsFeatureFlag;

        /// <summary>
        /// Gets the stable Labs server key used by shared features.
        /// </summary>
        public string? LabsKey => (Feature.AssociatedFlag as ISharedLabsFeatureFlag)?.LabsKey;

        /// <summary>
        /// Gets or sets a value indicating whether this feature is enabled or not.
        /// </summary>
        public bool IsFeatureEnabled
        {
            get => isFeatureEnabled;
            set
            {
                if (isFeatureEnabled != value)
                {
                    isFeatureEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets the in-product content catalog for retrieving online resources.
        /// </summary>
        public IInProductContent ProductContent { get; }

        /// <summary>
        /// Gets the details link, which could be an absolute URI or a revised online help ID. 
        /// </summary>
        public string? DetailsLink { get; }

        /// <summary>
        /// A command to open help.
        /// </summary>
        public ICommand SeeDetailsCommand => new Command( OnSeeDetails );

        public StorylineLabsFeatureListItemViewModel(
            IFeature feature,
            bool isFeatureEnabled,
            IInProductContent productContent,
            string? detailsLink = null )
        {
            Feature = feature;
            // Set through the property, but nothing can be subscribed yet, so no change
            // notification reaches a listener.
            IsFeatureEnabled = isFeatureEnabled;
            ProductContent = productContent;
            DetailsLink = detailsLink;
        }

        /// <summary>
        /// Copies the wrapper only. The IFeature, the content catalog and the link are shared with
        /// the original.
        /// </summary>
        public StorylineLabsFeatureListItemViewModel Copy()
        {
            return new StorylineLabsFeatureListItemViewModel(Feature, IsFeatureEnabled, ProductContent, DetailsLink);
        }

        private void OnSeeDetails()
        {
            // Only absolute http or https links open directly. Anything else, including null, is
            // treated as a help lookup keyed by the flag name.
            if ( Uri.TryCreate(this.DetailsLink, UriKind.Absolute, out var uri) 
                 && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp) )
            {
                CommonUtils.OpenLink( uri.AbsoluteUri );
                return;
            }

            ProductContent.OpenHelpLink( Feature.AssociatedFlag.FlagName );
        }
    }
}
