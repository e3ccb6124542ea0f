/*
 * Stores player navigation settings: a browser settings object, a resume settings object and two
 * flags. They are written as XML through attributes, and through ISerializable via GetObjectData
 * and the private constructor. Save and Restore take history snapshots in the same keyed form, and
 * Restore reads them back through SetObjectData. After deserialization, OnDeserialization replaces
 * either nested object with a fresh default if it came back null. The explicit interface members
 * expose the nested objects through their interface types.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot(ElementName = "navigationsettings")]
public class NavigationSettings : INavigationSettings, IHistoryData, ISerializable, IDeserializationCallback
{
    private PlayerBrowserSettings browsersettings;
    private PlayerResumeSettings resumesettings;

    /// <summary>
    /// Starts true; SetObjectData passes the current value to GetBoolean along with the key.
    /// </summary>
    [XmlAttribute("forcescroll")] public bool ForceDecisionScroll { get; set; } = true;

    [XmlAttribute("allowfinishwithoutanswering")]
    public bool AllowFinishWithoutAnsweringAll { get; set; }

    public NavigationSettings()
    {
        browsersettings = CreateBrowserSettingsInstance();
        resumesettings = CreateResumeSettingsInstance();
    }

    /// <summary>
    /// Both nested objects go through ObjectCloner.CloneMember with the caller's options, while the
    /// two flags are assigned directly.
    /// </summary>
    public NavigationSettings(NavigationSettings other, CopyOptions copyOptions)
    {
        browsersettings = ObjectCloner.CloneMember(other.browsersettings, copyOptions);
        resumesettings = ObjectCloner.CloneMember(other.resumesettings, copyOptions);
        ForceDecisionScroll = other.ForceDecisionScroll;
        AllowFinishWithoutAnsweringAll = other.AllowFinishWithoutAnsweringAll;
    }

    [XmlElement("browsersettings")]
    public PlayerBrowserSettings BrowserSettings
    {
        get => browsersettings;
        set => browsersettings = value;
    }

    [XmlElement("resumesettings")]
    public PlayerResumeSettings ResumeSettings
    {
        get => resumesettings;
        set => resumesettings = value;
    }

    /// <summary>
    /// Always reads true, and assignments are discarded; it is not written to XML.
    /// </summary>
    [XmlIgnore]
    public bool UseLikertTooltips { get => true; set { } }

    /// <summary>
    /// Always reads 0, and assignments are discarded; it is not written to XML.
    /// </summary>
    [XmlIgnore]
    public int ShowLikertTooltipsAfter { get => 0; set { } }

    private PlayerBrowserSettings CreateBrowserSettingsInstance() => new();

    private PlayerResumeSettings CreateResumeSettingsInstance() => new();

    [XmlIgnore]
    IPlayerBrowserSettings INavigationSettings.BrowserSettings => BrowserSettings;

    [XmlIgnore]
    IPlayerResumeSettings INavigationSettings.ResumeSettings => ResumeSettings;

    /// <summary>
    /// Deserialization constructor. The ForceDecisionScroll initializer has already run, so true is
    /// the value handed to GetBoolean. The nested fields are null until SetObjectData assigns them,
    /// and OnDeserialization covers any that remain null.
    /// </summary>
    private NavigationSettings(
        SerializationInfo info,
        StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // These four keys must match the names SetObjectData reads back.
        info.AddValue("browsersettings", browsersettings);
        info.AddValue("resumesettings", resumesettings);
        info.AddValue("forcescroll", ForceDecisionScroll);
        info.AddValue("allowfinishwithoutanswering", AllowFinishWithoutAnsweringAll);
    }

    public IHistoryState Save() => History.HistoryState.FromISerializable(this, true);

    /// <summary>
    /// The snapshot is passed as the StreamingContext's extra object, and its Info is read through
    /// SetObjectData, which replaces both nested objects. The null check in OnDeserialization is
    /// not run on this path.
    /// </summary>
    public void Restore(IHistoryState state)
    {
        StreamingContext context = new(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        browsersettings =
            (PlayerBrowserSettings)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "browsersettings", typeof(PlayerBrowserSettings));
        resumesettings =
            (PlayerResumeSettings)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "resumesettings", typeof(PlayerResumeSettings));
        ForceDecisionScroll = info.GetBoolean("forcescroll", ForceDecisionScroll);
        AllowFinishWithoutAnsweringAll =
            info.GetBoolean("allowfinishwithoutanswering", AllowFinishWithoutAnsweringAll);
    }

    /// <summary>
    /// Runs after deserialization completes and gives any missing nested settings a default
    /// instance, so BrowserSettings and ResumeSettings are non-null afterwards.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
        if (browsersettings is null)
        {
            browsersettings = CreateBrowserSettingsInstance();
        }

        if (resumesettings is null)
        {
            resumesettings = CreateResumeSettingsInstance();
        }
    }
}
