/*
 * Exposes one static command that opens a fixed color contrast feedback link through
 * CommonUtils.OpenLink, so accessibility checker views can bind to it.
 */
using System.Windows.Input;
using Zaldaren.Player;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public static class AccessibilityCheckerFeedbackCommands
{
    private const string ColorContrastFeedbackUrl = "https://research.example/to/feedback-survey";

    private static void ShareColorContrastFeedback() => CommonUtils.OpenLink(ColorContrastFeedbackUrl);

    public static ICommand ShareColorContrastFeedbackCommand { get; } = new Wpf.Command(ShareColorContrastFeedback);
}
