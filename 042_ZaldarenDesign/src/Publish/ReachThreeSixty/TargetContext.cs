using System;
using Zaldaren.Design.ReachThreeSixty;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

/// <summary>
/// The Reach 360 publish target: an LMS/LRS package whose LMS settings the Reach data keeps with
/// the course options (duration, due date, certificate, the admin to notify), published to Reach
/// 360 as a new course or as a new version of the last one.
/// </summary>
public class TargetContext : LmsLrsTargetContext
{
    private ReachData reachData;
    private CourseVersion lastVersion;

    /// <summary>Raised when the last published version changes.</summary>
    public event EventHandler Updated;

    /// <summary>
    /// The course options and the LMS settings, made for the project's quizzes on first use.
    /// </summary>
    public ReachData ReachData => reachData ??= new ReachData(QuizData);

    public override LmsLrsData LmsData
    {
        get => ReachData.LmsData;
        protected set => ReachData.LmsData = value;
    }

    /// <summary>The version last published to Reach 360; null before the first.</summary>
    public CourseVersion LastVersion
    {
        get => lastVersion;
        set
        {
            lastVersion = value;
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
