/*
 * Holds publish tracking settings (a tracking mode, a viewed-slide count and a quiz slide id) as
 * plain properties. XmlSerializer writes and reads them as elements named by the public constants.
 */
using System.Xml.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Design.Publish
{
    public sealed class TrackingData
    {
        public const string TrackingModeName = "trackingmode";
        public const string SlidesViewedName = "slidesviewed";
        public const string QuizSlideIdName = "quizslideid";

        /// <summary>
        /// A new instance keeps these defaults: Slides, -1 and an empty id. So does one read from
        /// XML that lacks the matching element.
        /// </summary>
        TrackingMode trackingMode = TrackingMode.Slides;
        int slidesViewedCount = -1;
        string quizResultSlideId = string.Empty;

        [XmlElement(TrackingModeName)]
        public TrackingMode TrackingMode
        {
            get { return trackingMode; }
            set { trackingMode = value; }
        }

        [XmlElement(SlidesViewedName)]
        public int SlidesViewedCount
        {
            get { return slidesViewedCount; }
            set { slidesViewedCount = value; }
        }

        [XmlElement(QuizSlideIdName)]
        public string QuizSlideId
        {
            get { return quizResultSlideId; }
            set { quizResultSlideId = value; }
        }
    }
}
