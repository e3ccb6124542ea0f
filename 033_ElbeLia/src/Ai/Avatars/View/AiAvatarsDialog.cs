using System;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Wpf.View;
using ElbeLia.Ai.Avatars.ViewModel;

namespace ElbeLia.Ai.Avatars.View;

/// <summary>
/// The AI Avatars dialog. Its content is the avatar creator, a page hosted by the AI service, which
/// is not here: the dialog shows no page and, once closed, hands back no render result, so the
/// slide stays as it was.
/// </summary>
internal sealed class AiAvatarsDialog : DialogWindow
{
    private AiAvatarsDialog()
    {
        Title = ElbeLia.Properties.Resources.AiAvatarsDialogTitle;
        Width = 960;
        Height = 640;
        ShowInTaskbar = false;
    }

    public static Task<AiAvatarsResult> ShowDialogAsync(IntPtr owner, string initialDataJson, IAiAvatarShape existingAvatarShape, Video videoToReplace, IPlaceholder targetPlaceholder)
    {
        new AiAvatarsDialog().ShowCenteredDialog(owner);
        return Task.FromResult(new AiAvatarsResult());
    }
}
