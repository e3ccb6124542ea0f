/*
 * Holds the player's restart/resume mode and a flag for ignoring the resume cookie. It persists
 * them as XML attributes, through runtime serialization, and as undo-history snapshots that reuse
 * the same SetObjectData path.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("resumesettings")]
public sealed class PlayerResumeSettings : IPlayerResumeSettings, IHistoryData, ISerializable
{
    private RestartResume restartresume;

    [XmlAttribute("restartresume")]
    public RestartResume RestartResume { get { return restartresume; } set { restartresume = value; } }

    /// <summary>
    /// Defaults to true; the serialization constructor keeps this default when the key is missing.
    /// </summary>
    private bool ignorecookie = true;

    [XmlAttribute("ignorecookie")]
    public bool IgnoreCookie { get { return ignorecookie; } set { ignorecookie = value; } }

    /// <summary>
    /// The stored flag applies only when the Resume bit is set in parts. For example, with
    /// IgnoreCookie true and parts lacking Resume, the result is false.
    /// </summary>
    public bool ShouldIgnoreCookie(Zaldaren.Player.PlayerParts parts)
    {
        bool ignoreCookie = false;

        if ((parts & Zaldaren.Player.PlayerParts.Resume) != 0)
        {
            ignoreCookie = IgnoreCookie;
        }

        return ignoreCookie;
    }

    public PlayerResumeSettings()
    {
    }

    public PlayerResumeSettings(PlayerResumeSettings other, CopyOptions copyOptions)
    {
        this.ignorecookie = other.ignorecookie;
        this.restartresume = other.restartresume;
    }

    private PlayerResumeSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        // The keys match the XML attribute names, and SetObjectData has to read the same strings.
        info.AddValue("ignorecookie", this.ignorecookie);
        info.AddValue("restartresume", this.restartresume);
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var info = state.Info;
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(info, context);
    }

    public void SetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        // A missing key keeps the field's current value, so a partial state leaves the other
        // setting unchanged.
        this.ignorecookie = info.GetBoolean("ignorecookie", this.ignorecookie);
        this.restartresume = info.TryGetValue<RestartResume>("restartresume", this.restartresume);
    }
}
