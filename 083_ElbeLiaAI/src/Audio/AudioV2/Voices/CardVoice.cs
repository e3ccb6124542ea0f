/*
 * Abstract base for voice cards that adds favorite, account-adding and expiry state on top of
 * VoiceBase. Each mutable flag and warning string raises change notification through SetField.
 * Subclasses fill the protected setters with display and filter values. The constructor that takes
 * an IAiVoicesManager wires the favorite and use commands to that manager. Info panel text comes
 * from GetInfoPanelDetails, which subclasses extend, and is joined into one multi-line string.
 */
using Environment = System.Environment;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using ICommand = System.Windows.Input.ICommand;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

internal abstract class CardVoice : VoiceBase
{
    private bool _isFavorite;
    private bool _isUpdatingFavorite;
    private bool _isAddingToAccount;
    private bool _isExpired;
    private bool _isExpiring;
    private string _warningText;
    private string _warningTooltip;

    public abstract bool IsCommunity { get; }

    public bool IsFavorite
    {
        get => _isFavorite;
        set => SetField(ref _isFavorite, value);
    }

    public bool IsUpdatingFavorite
    {
        get => _isUpdatingFavorite;
        set => SetField(ref _isUpdatingFavorite, value);
    }

    public bool IsAddingToAccount
    {
        get => _isAddingToAccount;
        set => SetField(ref _isAddingToAccount, value);
    }

    /// <summary>
    /// True only for an AccountVoice whose Type is Zaldaren. Community voices are never Zaldaren
    /// here, even when they are linked to an account voice.
    /// </summary>
    public bool IsZaldaren => this is AccountVoice { Type: AccountVoiceType.Zaldaren };

    public bool IsExpired
    {
        get => _isExpired;
        protected set => SetField(ref _isExpired, value);
    }

    public bool IsExpiring
    {
        get => _isExpiring;
        protected set => SetField(ref _isExpiring, value);
    }

    /// <summary>
    /// Picks one of three texts. When HasNoticePeriod is false it returns the no-notice-period
    /// tooltip, when HasInfinityNoticePeriod is true it returns the infinity text, and otherwise it
    /// fills the format with the hyphenated display and the duration.
    /// </summary>
    public string NoticePeriodDescription =>
        !HasNoticePeriod ? Properties.Resources.AiVoiceNoNoticePeriodToolTip :
        HasInfinityNoticePeriod ? Properties.Resources.AiVoiceNoticePeriodInfinityDescription :
        string.Format(Properties.Resources.AiVoiceNoticePeriodDescriptionFormat, NoticePeriodDisplayWithHyphen, NoticePeriodDuration);
    /// <summary>
    /// Removes every "**" from the description so the info panel shows it without those markers.
    /// </summary>
    public string NoticePeriodDescriptionText => NoticePeriodDescription.Replace("**", string.Empty);
    public string InfoPanelDetailsText => string.Join(Environment.NewLine, GetInfoPanelDetails());

    /// <summary>
    /// This is set without SetField, so changing it after a view has read it raises no
    /// notification.
    /// </summary>
    public bool ShowUnlocalizedWarning { get; protected set; }

    public string WarningText
    {
        get => _warningText;
        protected set => SetField(ref _warningText, value);
    }

    public string WarningTooltip
    {
        get => _warningTooltip;
        protected set => SetField(ref _warningTooltip, value);
    }

    public string? PublicVoiceId { get; protected set; }
    public string? PublicOwnerId { get; protected set; }
    public IReadOnlyDictionary<string, string> PostLabels { get; protected set; }

    public override bool LoadsOnSelection => false;

    public SharedVoiceGender? GenderValue { get; protected set; }

    public SharedVoiceAge? AgeValue { get; protected set; }

    public SharedVoiceUseCase? UseCaseValue { get; protected set; }

    public string? LanguageValue { get; protected set; }

    public string? AccentValue { get; protected set; }

    public ICommand ToggleFavoriteCommand { get; }

    public ICommand UseCommand { get; }

    /// <summary>
    /// This constructor leaves ToggleFavoriteCommand and UseCommand null.
    /// </summary>
    protected CardVoice()
    {
    }


    protected CardVoice(IAiVoicesManager manager)
    {
        // IsFavorite is read when the command runs, not when it is built, so the command always
        // asks the manager for the opposite of the current state. For example, a card that is
        // already a favorite sends false.
        ToggleFavoriteCommand = new AsyncCommand(() => manager.SetFavoriteAsync(this, !IsFavorite));
        UseCommand = new AsyncCommand(() => manager.UseVoiceAsync(this));
    }

    /// <summary>
    /// Yields the partly-unlocalized warning first when ShowUnlocalizedWarning is set, then the
    /// notice period text; overrides append their lines after these.
    /// </summary>
    protected virtual IEnumerable<string> GetInfoPanelDetails()
    {
        if (ShowUnlocalizedWarning)
        {
            yield return Properties.Resources.AiAudioVoicePartlyUnlocalizedWarning;
        }

        yield return NoticePeriodDescriptionText;
    }
}
