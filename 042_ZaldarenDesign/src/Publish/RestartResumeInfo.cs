/*
 * Extension method that maps each RestartResume value to a display text from the resources, with
 * several values sharing one of three texts.
 */
using System;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Publish;

internal static class RestartResumeInfo
{
    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <param name="restartResume">The restart resume.</param>
    /// <returns></returns>
    public static string GetDescription(this RestartResume restartResume)
    {
        string value;

        // Prompt and ShowDialogUnlessAllQuizzesPassed share the prompt text,
        // AlwaysLaunchFirstSlide reads as Always, and AlwaysShowResumeDialog reads as Never.
        switch (restartResume)
        {
            case RestartResume.Prompt:
                value = Zaldaren.Design.Properties.Resources.RestartResumePrompt;
                break;
            case RestartResume.Always:
            case RestartResume.AlwaysLaunchFirstSlide:
                value = Zaldaren.Design.Properties.Resources.RestartResumeAlways;
                break;
            case RestartResume.Never:
            case RestartResume.AlwaysShowResumeDialog:
                value = Zaldaren.Design.Properties.Resources.RestartResumeNever;
                break;
            case RestartResume.ShowDialogUnlessAllQuizzesPassed:
                value = Zaldaren.Design.Properties.Resources.RestartResumePrompt;
                break;
            // Any value not listed, such as a new enum member or a cast integer, throws
            // ArgumentOutOfRangeException instead of returning a text.
            default:
                throw new ArgumentOutOfRangeException(nameof(restartResume));
        }

        return value;
    }
}
