/*
 * Three advance modes numbered 0 to 2; AfterAttempted, at 0, is the default.
 */
namespace ElbeLia.Import.Quizmaker;

public enum QuizmakerAdvanceMode
{
    AfterAttempted = 0,

    AfterPassed = 1,

    AdvanceAtWill = 2
}
