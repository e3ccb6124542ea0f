/*
 * Checks only project nodes to see whether background audio pauses during slide video. With no
 * background audio or no playlists, the issue code is unsuppressed and nothing is reported;
 * otherwise an issue is always returned.
 */
using System.Linq;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Only = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Accessibility.Checkers;

internal sealed class BackgroundAudioNotPausedChecker : IAccessibilityChecker
{
    public string ShortName => "background-audio-not-paused";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IProject project)
        {
            return null;
        }

        var backgroundAudio = project.BackgroundAudio;
        if (backgroundAudio.NoBackgroundAudio || !backgroundAudio.Playlists.Any())
        {
            ((IIssueProvider)project).IssueData.UnsuppressIssue(IssueCode.A11yIssueBackgroundAudioNotPaused);
            return null;
        }

        // fix is true when any playlist lacks PauseForSlideVideo, so !fix is true only when every
        // playlist pauses. For example, two playlists with one not pausing give false.
        var fix = backgroundAudio.Playlists.Any(pl => !pl.PauseForSlideVideo);

        return new AccessibilityIssue(
            this.ShortName,
            IssueSeverity.Error,
            Only.A11yIssueBackgroundAudioNotPausedDescription,
            Only.A11yIssueBackgroundAudioNotPausedExplanation,
            IssueCode.A11yIssueBackgroundAudioNotPaused,
            !fix,
            item);
    }
}
