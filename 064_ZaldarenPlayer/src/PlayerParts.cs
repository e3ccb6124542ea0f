using System;

namespace Zaldaren.Player;

/// <summary>
/// Each member is a distinct power of two, so several parts combine into one value.
/// </summary>
[Flags]
public enum PlayerParts : long
{
    None = 0,

    /// <summary>
    /// Obsolete members stay declared so their bits are never reused by a newer part.
    /// </summary>
    [Obsolete("AutoRun is no longer supported.")]
    AutoRun = 1,

    Html = 2,

    [Obsolete("Swf is no longer supported.")]
    Swf = 4,

    Lms = 8,

    [Obsolete("AO is no longer supported.")]
    AO = 16,

    Html5 = 32,
    iOS = 64,
    Offline = 128,
    Tincan = 256,
    ThreeSixty = 512,
    MP4 = 1024,
    HonorNextButtonNavigation = 2048,
    Cmi5 = 4096,

    /// <summary>The LMS reports the course's result (passed/failed, completed/incomplete).</summary>
    Report = 1L << 13,

    /// <summary>The LMS completion counts the items viewed.</summary>
    ItemsToCompleteCount = 1L << 14,

    /// <summary>SCORM output in the exercise (non-graded) version.</summary>
    ScormUseExerciseVersion = 1L << 15,

    /// <summary>An xAPI package launched from an LMS.</summary>
    XApiLaunch = 1L << 16,

    /// <summary>The player saves the learner's progress.</summary>
    Save = 1L << 17,

    /// <summary>The player skips its welcome (resume) prompt.</summary>
    SkipWelcome = 1L << 18,

    /// <summary>The player resumes where the learner left.</summary>
    Resume = 1L << 19,

    /// <summary>The quiz data (results, scoring).</summary>
    Quiz = 1L << 20,

    /// <summary>The question banks' questions.</summary>
    Questions = 1L << 21,

    /// <summary>The HTML player's launch page.</summary>
    HtmlPlayer = 1L << 22,

    /// <summary>The Flash movie's preloader launch page.</summary>
    FlashMoviePreloader = 1L << 23,

    /// <summary>The classic player scales the course to the browser window.</summary>
    ForceScaling = 1L << 24,

    /// <summary>The learner can download the course's files from the player.</summary>
    CourseFilesDownloadable = 1L << 25,

    /// <summary>The HTML5 player's resources alone, as a preview needs them.</summary>
    PlayerResources = Html5,

    Ai = 1L << 27,

    Full = ~None,

    LMS = Lms,
    TinCanPublishing = Tincan,
    XApi = Tincan,

    /// <summary>The plain HTML5 player alone.</summary>
    Base = Html5
}
