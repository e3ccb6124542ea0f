namespace ElbeLia.Ai.Avatars;

using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using View;

/// <summary>
/// Concrete <see cref="IAiAvatarErrorNotifier"/>. Shows the in-product error dialog with the main shell as
/// its owner and, on OK, navigates to the failed shape.
/// </summary>
internal sealed class AiAvatarErrorNotifier : IAiAvatarErrorNotifier
{
    private readonly IProjectNavigator projectNavigator;

    public AiAvatarErrorNotifier(IProjectNavigator projectNavigator)
    {
        this.projectNavigator = projectNavigator;
    }

    public void NotifyGenerationFailed(Zaldaren.Design.Shapes.AiAvatars.IAiAvatarShape avatarShape, Zaldaren.Translation.ILanguage? targetLanguage)
    {
        // With no main form, the dialog is shown with a zero owner handle. A dismissal other than
        // OK skips all navigation.
        if (!AiAvatarErrorDialog.ShowDialog(Command.MainForm?.Handle ?? IntPtr.Zero))
        {
            return;
        }

        if (avatarShape != null)
        {
            // Switch the project's display language to the avatar's target language before showing
            // the shape, so the slide the user lands on matches the shape's language.
            if (targetLanguage != null && avatarShape is Zaldaren.Design.Shapes.AiAvatars.AiAvatarVideo aiAvatarVideo)
            {
                // Other shape types, or a null language, keep the current display language.
                aiAvatarVideo.Project?.Languages?.SetDisplayLanguage(targetLanguage, Zaldaren.Translation.DisplayLanguageChangeReason.Avatars);
            }

            // The second argument to ShowShape is always true here.
            this.projectNavigator.ShowShape(avatarShape, true);
        }
    }
}
