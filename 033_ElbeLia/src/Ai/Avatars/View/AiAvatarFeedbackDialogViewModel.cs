/*
 * Holds the state of the feedback dialog: one reason picked from a fixed list, free text and a
 * consent flag. Each setter raises PropertyChanged only on a real change, and submitting is
 * allowed once a reason is chosen.
 */
namespace ElbeLia.Ai.Avatars.View;

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ElbeLia.Properties;

/// <summary>Minimal MVVM state for the "what was wrong?" dialog.</summary>
internal sealed class AiAvatarFeedbackDialogViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Stable keys are paired with localized labels in Reasons, so the keys do not depend on the
    /// display language.
    /// </summary>
    private const string ReasonPoorVideoQuality = "poor_video_quality";
    private const string ReasonLipSyncOff = "lip_sync_off";
    private const string ReasonAvatarAppearanceWrong = "avatar_appearance_wrong";
    private const string ReasonOther = "other";

    public event PropertyChangedEventHandler? PropertyChanged;

    public FeedbackReasonOption? SelectedReason
    {
        get => field;
        set
        {
            // Reference comparison: picking the same option instance again raises nothing.
            if (ReferenceEquals(field, value)) return;
            field = value;
            Notify(nameof(SelectedReason));
            // CanSubmit is derived from SelectedReason, so without this notification bindings to
            // it would stay stale.
            Notify(nameof(CanSubmit));
        }
    }

    public string DetailText
    {
        get => field;
        set
        {
            if (field == value) return;
            field = value;
            Notify(nameof(DetailText));
        }
    } = string.Empty;

    public bool HasContactConsent
    {
        get => field;
        set
        {
            if (field == value) return;
            field = value;
            Notify(nameof(HasContactConsent));
        }
    }

    public bool CanSubmit => SelectedReason != null;

    private void Notify([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// The list is built once per instance, so options picked from it keep their identity for the
    /// reference check in SelectedReason.
    /// </summary>
    public IReadOnlyList<FeedbackReasonOption> Reasons { get; } =
    [
        new FeedbackReasonOption(ReasonPoorVideoQuality, Resources.AiAvatarFeedbackReasonPoorVideoQuality),
        new FeedbackReasonOption(ReasonLipSyncOff, Resources.AiAvatarFeedbackReasonLipSyncOff),
        new FeedbackReasonOption(ReasonAvatarAppearanceWrong, Resources.AiAvatarFeedbackReasonAvatarAppearanceWrong),
        new FeedbackReasonOption(ReasonOther, Resources.AiAvatarFeedbackReasonOther)
    ];
}
