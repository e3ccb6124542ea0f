using System.Collections.Generic;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// A voice of the user's voice list; a premade voice past its notice period carries a warning.
/// </summary>
internal abstract class MyVoice : VoiceBase
{
    private bool isFavorite;

    public bool IsPremade { get; protected set; }

    public bool IsLegacy { get; protected set; }

    public bool IsPastNoticePeriod { get; protected set; }

    public string WarningText { get; protected set; }

    public string WarningTooltip { get; protected set; }

    public bool IsFavorite
    {
        get => isFavorite;
        set => SetField(ref isFavorite, value);
    }

    public void FillAnalyticsProperties(IDictionary<string, object> properties)
    {
        properties["voice_id"] = Id;
        properties["voice_name"] = Name;
    }
}
