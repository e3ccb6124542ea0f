/*
 * LMS publish settings: course, lesson, quiz, LRS data and tracking, with a settable LMS type,
 * reporting, SCORM edition and report switch, written out by ToXml.
 */
using Zaldaren.Doubles.Xml;

namespace Zaldaren.Design.Publish
{
    public interface ILmsData
    {
        LmsCourse Course { get; }
        LmsLesson Lesson { get; }
        LmsType Lms { get; set; }
        IQuizData Quiz { get; }
        LmsReporting Reporting { get; set; }
        bool ReportToLms { get; set; }
        LrsData LrsData { get; }
        ScormEdition ScormEdition { get; set; }
        TrackingData TrackingData { get; set; }

        string ToXml();
    }
}
