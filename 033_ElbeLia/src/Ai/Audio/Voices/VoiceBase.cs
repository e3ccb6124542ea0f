/*
 * Holds the descriptive metadata of a downloadable voice and turns its optional notice period, in
 * days, into display text. Subclasses fill the protected setters and raise UseVoiceRequested
 * through OnUseVoiceRequested.
 */
namespace ElbeLia.Ai.Audio.Voices;

using System;
using System.Collections.Generic;

using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Properties;

using ViewModel;

using Zaldaren.Wpf.Icons;

internal abstract class VoiceBase : DownloadableAudio
{
    public event EventHandler<bool> UseVoiceRequested;

    public string Id { get; protected set; }

    public string Name { get; protected set; }

    public string Category { get; protected set; }

    public IconType? CategoryIcon { get; protected set; }

    public bool IsHighQuality { get; protected set; }

    public string Gender { get; protected set; }

    public string Age { get; protected set; }

    public string Language { get; protected set; }

    public string Accent { get; protected set; }

    public string UseCase { get; protected set; }

    public string Descriptive { get; protected set; }

    public string Description { get; protected set; }

    public int? NoticePeriod { get; protected set; }

    /// <summary>
    /// Null gives an empty string, 365 and 730 use the one-year and two-year resources, and any
    /// other value, such as 90, is formatted into the days template.
    /// </summary>
    public string NoticePeriodDisplay =>
        NoticePeriod switch
        {
            null => string.Empty,
            365 => Resources.AiVoiceNoticePeriodOneYear,
            730 => Resources.AiVoiceNoticePeriodTwoYears,
            _ => string.Format(Resources.AiVoiceNoticePeriodXDays, NoticePeriod),
        };

    /// <summary>
    /// Uses the same mapping as NoticePeriodDisplay but with the hyphenated resource forms, and
    /// feeds the tooltip's first argument.
    /// </summary>
    public string NoticePeriodDisplayWithHyphen =>
        NoticePeriod switch
        {
            null => string.Empty,
            365 => Resources.AiVoiceNoticePeriodOneHyphenYear,
            730 => Resources.AiVoiceNoticePeriodTwoHyphenYear,
            _ => string.Format(Resources.AiVoiceNoticePeriodXHyphenDay, NoticePeriod),
        };

    /// <summary>
    /// Puts the hyphenated and plain forms into one format string, and is empty without a notice
    /// period.
    /// </summary>
    public string NoticePeriodToolTip => NoticePeriod.HasValue
        ? string.Format(Resources.AiVoiceNoticePeriodToolTipFormat, NoticePeriodDisplayWithHyphen, NoticePeriodDisplay)
        : string.Empty;

    public List<KeyWord> KeyWords { get; protected set; }

    /// <summary>
    /// Sends waitForReload as the event argument, false by default, and does nothing without
    /// subscribers.
    /// </summary>
    protected void OnUseVoiceRequested(bool waitForReload = false) => UseVoiceRequested?.Invoke(this, waitForReload);
}
