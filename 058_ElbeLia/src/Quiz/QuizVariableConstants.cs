/*
 * Holds the quiz result variable names as string constants, each in three forms: bare, prefixed
 * with a dot, and prefixed with a dot and dollar sign.
 */
namespace ElbeLia.Quiz
{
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

        public const string Dot = ".";

        /// <summary>
        /// Each entry here is Dot followed by the bare name above it. For example, Dot plus
        /// ScorePoints spells ".ScorePoints". They are written out as separate literals, so
        /// renaming a bare constant needs the same change here.
        /// </summary>
        public const string DotScorePoints = ".ScorePoints";
        public const string DotScorePercent = ".ScorePercent";
        public const string DotPassPoints = ".PassPoints";
        public const string DotPassPercent = ".PassPercent";
        public const string DotPassed = ".Passed";
        public const string DotCombinedTotal = ".CombinedTotal";
        public const string DotCombinedPassed = ".CombinedPassed";
        public const string DotCombinedFailed = ".CombinedFailed";

        public const string DotDollar = ".$";

        /// <summary>
        /// This set does not spell every bare name the same way: ".$Score", ".$PercentScore" and
        /// ".$PassScore" stand beside ScorePoints, ScorePercent and PassPoints. The other five keep
        /// the bare spelling after DotDollar.
        /// </summary>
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
