/*
 * Exposes reporting metadata for published output: the name, description, creator and keywords; id
 * sets for course, xAPI and cmi5; Tin Can and cmi5 launch settings; read-only tracking, pass
 * percent and time-limit values; and a reporting name for each language.
 */
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish;

public interface IQuizData
{
    string ReportingName { get; set; }
    string Description { get; set; }
    string Creator { get; set; }
    string Keywords { get; set; }
    ICourseIds CourseIds { get; }
    ICourseIds XApiActivityIds { get; }
    string TinCanLaunchUrl { get; set; }
    string TinCanLanguage { get; set; }
    string Cmi5LaunchUrl { get; set; }
    ICourseIds Cmi5CourseIris { get; }
    ICourseIds Cmi5AssignableUnitIris { get; }
    bool Track { get; }
    int PassPercent { get; }
    int TimeLimit { get; }
    bool HasTimeLimit { get; }
    string ReportingNameForLanguage(ILanguage language);
}
