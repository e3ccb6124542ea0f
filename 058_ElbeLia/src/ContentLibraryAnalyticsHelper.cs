/*
 * Stores content-library template and slide display names in a slide's additional properties, and
 * later reads them back to send an analytics event. AddAnalyticsProperties has to run for a slide
 * before TrackAnalytics, because TrackAnalytics looks up both keys directly.
 */
using Zaldaren;
using System.Collections.Generic;

using ElbeLia.Slides;

namespace ElbeLia
{
    public static class ContentLibraryAnalyticsHelper
    {
        const string ContentLibraryTemplateDisplayPropertyName = "ContentLibraryTemplateDisplayName";
        const string ContentLibrarySlideDisplayPropertyName = "ContentLibrarySlideDisplayName";

        /// <summary>
        /// Puts the slide name first and the template name second, so "Intro" and "Basics" give
        /// "Intro-Basics".
        /// </summary>
        const string ContentLibrarySlideNameTemplateDisplayNameFormatString = "{0}-{1}";

        public static void AddAnalyticsProperties(IStorylineSlideBase slide, string templateDisplayName, string slideDisplayName)
        {
            slide.AdditionalProperties.Add(ContentLibraryTemplateDisplayPropertyName, templateDisplayName);
            slide.AdditionalProperties.Add(ContentLibrarySlideDisplayPropertyName, slideDisplayName);
        }

        public static void TrackAnalytics(IStorylineSlideBase slide, string analyticsEvent)
        {
            var slideDisplayName = (string)slide.AdditionalProperties[ContentLibrarySlideDisplayPropertyName];
            var templateDisplayName = (string)slide.AdditionalProperties[ContentLibraryTemplateDisplayPropertyName];

            // If either name is null or empty, no event is sent.
            if (!string.IsNullOrEmpty(slideDisplayName) && !string.IsNullOrEmpty(templateDisplayName))
            {
                Instances.Analytics.Track(analyticsEvent, new Dictionary<string, object>
                {
                    { "project-id", slide.Project.Guid.ToString() },
                    { "content-library-slide-display-name", slideDisplayName },
                    { "content-library-template-name", templateDisplayName },
                    { "content-library-slide-name-template-display-name", string.Format(ContentLibrarySlideNameTemplateDisplayNameFormatString, slideDisplayName, templateDisplayName) }
                });
            }
        }
    }
}
