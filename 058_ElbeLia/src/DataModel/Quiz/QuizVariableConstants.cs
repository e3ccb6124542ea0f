/*
 * String constants that name the quiz score and pass variables in three forms: the bare name, the
 * name with a leading dot, and the name with a leading ".$". The dot forms repeat the bare names
 * exactly. The ".$" forms use different names for some values: ".$Score", ".$PercentScore" and
 * ".$PassScore" sit where the other sets have ScorePoints, ScorePercent and PassPoints.
 */
namespace ElbeLia.DataModel.Quiz
{
    /// <summary>
    /// Constants for quiz variables defined on the quiz and question slides
    /// </summary>
    public static class QuizVariableConstants
    {
        public const string ScorePoints = "ScorePoints";
        public const string ScorePercent = "ScorePercent";
        public const string PassPoints = "PassPoints";
        public const string PassPercent = "PassPercent";
        public const string Passed = "Passed";
        public const string CombinedTotal = "CombinedTotal";
        public const string CombinedPassed = "CombinedPassed";
        public const string CombinedFailed = "CombinedFailed";
        /// <summary>
        /// The bare separator on its own, apart from any variable name.
        /// </summary>
        public const string Dot = ".";
        public const string DotScorePoints = ".ScorePoints";
        public const string DotScorePercent = ".ScorePercent";
        public const string DotPassPoints = ".PassPoints";
        public const string DotPassPercent = ".PassPercent";
        public const string DotPassed = ".Passed";
        public const string DotCombinedTotal = ".CombinedTotal";
        public const string DotCombinedPassed = ".CombinedPassed";
        public const string DotCombinedFailed = ".CombinedFailed";

        /// <summary>
        /// The ".$" prefix on its own. The members after it use names that differ from the bare
        /// set, so a bare name cannot simply be prefixed to get them.
        /// </summary>
        public const string DotDollar = ".$";
        public const string DotDollarScore = ".$Score";
        public const string DotDollarPercentScore = ".$PercentScore";
        public const string DotDollarPassScore = ".$PassScore";
        public const string DotDollarPassPercent = ".$PassPercent";
        public const string DotDollarPassed = ".$Passed";
        public const string DotDollarCombinedTotal = ".$CombinedTotal";
        public const string DotDollarCombinedPassed = ".$CombinedPassed";
        public const string DotDollarCombinedFailed = ".$CombinedFailed";
    }
}
