/*
 * Checks only project nodes to see whether background audio dips for slide audio. With no
 * background audio or no playlists, the issue code is unsuppressed and nothing is reported;
 * otherwise an issue is always returned.
 */
using System.Linq;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Only = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Accessibility.Checkers;

internal sealed class BackgroundAudioVolumeChecker : IAccessibilityChecker
{
    public string ShortName => "background-audio-volume";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IProject project)
        {
            return null;
        }

        var backgroundAudio = project.BackgroundAudio;
        if (backgroundAudio.NoBackgroundAudio || !backgroundAudio.Playlists.Any())
        {
            ((IIssueProvider)project).IssueData.UnsuppressIssue(IssueCode.A11yIssueBackgroundAudioVolume);
            return null;
        }

        // fix is true when any playlist lacks DipForSlideAudio, so !fix is true only when every
        // playlist dips. For example, three playlists with one not dipping give false.
        var fix = backgroundAudio.Playlists.Any(pl => !pl.DipForSlideAudio);

        return new AccessibilityIssue(
            this.ShortName,
            IssueSeverity.Error,
            Only.A11yIssueBackgroundAudioVolumeDescription,
            Only.A11yIssueBackgroundAudioVolumeExplanation,
            IssueCode.A11yIssueBackgroundAudioVolume,
            !fix,
            item);
    }
}
