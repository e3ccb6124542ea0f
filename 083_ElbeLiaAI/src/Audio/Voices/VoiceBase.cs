using ElbeLia.Ai.Audio.ViewModel;
using System;
using ElbeLia.AI.Audio.ViewModel;
using Zaldaren.Wpf.Icons;
using System.ComponentModel;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// Shared voice data for the voice list; all descriptive properties are set only by derived
/// classes.
/// </summary>
internal abstract class VoiceBase : DownloadableAudio
{
    public string Id { get; protected set; }

    /// <summary>
    /// Name
    /// </summary>
    public string Name { get; protected set; }

    /// <summary>
    /// Category
    /// </summary>
    public string Category { get; protected set; }
    
    /// <summary>
    /// Category icon
    /// </summary>
    public IconType? CategoryIcon { get; protected set; }

    /// <summary>
    /// Use HD
    /// </summary>
    public bool IsHighQuality { get; protected set; }

    /// <summary>
    /// Gender
    /// </summary>
    public string Gender { get; protected set; }

    /// <summary>
    /// Age
    /// </summary>
    public string Age { get; protected set; }

    /// <summary>
    /// Language
    /// </summary>
    public string Language { get; protected set; }

    /// <summary>
    /// Accent
    /// </summary>
    public string Accent { get; protected set; }

    /// <summary>
    /// UseCase
    /// </summary>
    public string UseCase { get; protected set; }
    
    /// <summary>
    /// Descriptive
    /// </summary>
    public string Descriptive { get; protected set; }
    
    /// <summary>
    /// Description
    /// </summary>
    public string Description { get; protected set; }
    

    /// <summary>
    /// <para>Notice Period</para>
    /// </summary>
    public int? NoticePeriod { get; protected set; } = null;

    /// <summary>
    /// <para>Has Notice Period</para>
    /// </summary>
    public bool HasNoticePeriod => (NoticePeriod ?? 0) > 0;

    /// <summary>
    /// <para>Has Infinity Notice Period</para>
    /// </summary>
    public bool HasInfinityNoticePeriod => (NoticePeriod ?? 0) >= 4015;

    /// <summary>
    /// <para>Notice period display</para>
    /// </summary>
    public string NoticePeriodDisplay
    {
        get
        {
            // Arm order matters: a missing or non-positive period yields empty first, then any
            // period of 4015 days or more shows the no-expiration text before the exact 365 and
            // 730 checks.
            return this switch
            {
                var a when !HasNoticePeriod => string.Empty,
                var a when HasInfinityNoticePeriod => Properties.Resources.AiVoiceNoExpiration,
                {NoticePeriod: 365} => Properties.Resources.AiVoiceNoticePeriodOneYearDisplay,
                {NoticePeriod: 730} => Properties.Resources.AiVoiceNoticePeriodTwoYearsDisplay,
                _ => string.Format(Properties.Resources.AiVoiceNoticePeriodXDaysDisplay, NoticePeriod)
            };
        }
    }

    /// <summary>
    /// <para>Notice period duration</para>
    /// </summary>
    public string NoticePeriodDuration
    {
        get
        {
            // Unlike the display text, this has no infinity arm, so 4015 or more days is formatted
            // as a plain day count.
            return this switch
            {
                var a when !HasNoticePeriod => string.Empty,
                { NoticePeriod: 365 } => Properties.Resources.AiVoiceNoticePeriodOneYear,
                { NoticePeriod: 730 } => Properties.Resources.AiVoiceNoticePeriodTwoYears,
                _ => string.Format(Properties.Resources.AiVoiceNoticePeriodXDays, NoticePeriod)
            };
        }
    }

    /// <summary>
    /// <para>Notice period display with hyphen</para>
    /// </summary>
    public string NoticePeriodDisplayWithHyphen
    {
        get
        {
            // Also without an infinity arm; the tooltip reaches this only for periods below the
            // 4015-day threshold.
            return this switch
            {
                var a when !HasNoticePeriod => string.Empty,
                { NoticePeriod: 365 } => Properties.Resources.AiVoiceNoticePeriodOneHyphenYear,
                { NoticePeriod: 730 } => Properties.Resources.AiVoiceNoticePeriodTwoHyphenYear,
                _ => string.Format(Properties.Resources.AiVoiceNoticePeriodXHyphenDay, NoticePeriod)
            };
        }
    }

    /// <summary>
    /// <para>Notice period tooltip</para>
    /// </summary>
    public string NoticePeriodToolTip
    {
        get
        {
            // Beyond the 4015-day threshold the tooltip uses a fixed description instead of
            // formatting the day count; otherwise it combines the hyphenated and duration texts,
            // e.g. 365 gives the one-year forms of both.
            return this switch
            {
                var a when !HasNoticePeriod => string.Empty,
                var a when HasInfinityNoticePeriod => Properties.Resources.AiVoiceNoticePeriodInfinityDescription,
                _ => string.Format(Properties.Resources.AiVoiceNoticePeriodToolTipFormat, NoticePeriodDisplayWithHyphen, NoticePeriodDuration)
            };
        }
    }

    /// <summary>
    /// <para>Keywords</para>
    /// </summary>
    public string KeyWords { get; protected set; }

    /// <summary>
    /// A blank term matches every voice; otherwise the name or the keywords must contain it.
    /// </summary>
    public bool IsSearchMatch(string searchTerm)
    {
        if (string.IsNullOrWhiteSpace(searchTerm))
        {
            return true;
        }

        var term = searchTerm.Trim();
        return (Name?.IndexOf(term, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0
               || (KeyWords?.IndexOf(term, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0;
    }

    private bool _isInProject;

    /// <summary>
    /// Is in Project
    /// </summary>
    public bool IsInProject
    {
        get => _isInProject;
        // Goes through SetField so that bindings on IsInProject are told of the change.
        set => SetField(ref _isInProject, value ,nameof(IsInProject));
    }
    
    /// <summary>
    /// The bool argument tells subscribers whether to wait for a reload before using the voice.
    /// </summary>
    public event EventHandler<bool> UseVoiceRequested;

    /// <summary>
    /// Raised only by derived classes; waitForReload defaults to false.
    /// </summary>
    protected void OnUseVoiceRequested(bool waitForReload = false)
    {
        UseVoiceRequested?.Invoke(this, waitForReload);
    }
}
