/*
 * Holds how the published player is shown in a browser: size modes, phone and tablet orientations,
 * window and control flags, page colour and an upscale flag. Each value is a backing field behind
 * a property. Fields are written as XML attributes and through GetObjectData and SetObjectData,
 * and Save and Restore reuse that keyed data for history. Changing either responsive orientation,
 * or restoring a snapshot, dispatches a ReportIssues message so accessibility issues are reported
 * again.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using static Zaldaren.Design.Project.Messages;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot(ElementName = "browsersettings")]
public sealed class PlayerBrowserSettings : IPlayerBrowserSettings, IHistoryData, ISerializable
{
    /// <summary>
    /// Legacy text for the browsersize attribute; on read it maps to BrowserSize.Optimal instead of
    /// being parsed.
    /// </summary>
    private const string ObsoleteBrowserSize = "Current";

    private BrowserSize browsersize;
    /// <summary>
    /// Defaults to Locked, while modernPlayerSize starts at the enum's default value.
    /// </summary>
    private PlayerSize playersize = Player.PlayerSize.Locked;
    private PlayerSize modernPlayerSize;
    private ResponsivePlayerOrientation responsivePhoneOrientation;
    private ResponsivePlayerOrientation responsiveTabletOrientation;
    private bool newwindow;
    private bool showcontrols = true;
    private bool allowresize;

    /// <summary>
    /// Starts white. It is not part of the XML form because PageColor is XmlIgnore, but
    /// GetObjectData writes it.
    /// </summary>
    [SerializationTestIgnore]
    private ThemeColor pagecolor = ThemeColor.FromColor(Color.White);

    private bool preventUpscale = true;

    public PlayerBrowserSettings()
    {
    }

    /// <summary>
    /// Copies all ten fields one for one.
    /// </summary>
    public PlayerBrowserSettings(PlayerBrowserSettings other, CopyOptions copyOptions)
    {
        browsersize = other.browsersize;
        playersize = other.playersize;
        modernPlayerSize = other.modernPlayerSize;
        responsivePhoneOrientation = other.responsivePhoneOrientation;
        responsiveTabletOrientation = other.responsiveTabletOrientation;
        newwindow = other.newwindow;
        showcontrols = other.showcontrols;
        allowresize = other.allowresize;
        pagecolor = other.pagecolor;
        preventUpscale = other.preventUpscale;
    }

    [XmlIgnore]
    public BrowserSize BrowserSize
    {
        get => browsersize;
        set => browsersize = value;
    }

    /// <summary>
    /// XML view of BrowserSize as the enum name. "Current" becomes Optimal, and any other string
    /// goes through Enum.Parse, which is case-sensitive and throws on an unknown name; for example
    /// "Optimal" parses but "optimal" throws.
    /// </summary>
    [XmlAttribute("browsersize")]
    public string BrowserSizeForSerialization
    {
        get => browsersize.ToString();
        set => browsersize = value is ObsoleteBrowserSize
            ? BrowserSize.Optimal
            : (BrowserSize)Enum.Parse(typeof(BrowserSize), value);
    }

    [XmlAttribute("playersize")]
    public PlayerSize PlayerSize
    {
        get => playersize;
        set => playersize = value;
    }

    [XmlAttribute("modernplayersize")]
    public PlayerSize ModernPlayerSize
    {
        get => modernPlayerSize;
        set => modernPlayerSize = value;
    }

    [XmlAttribute("responsivephoneorientation")]
    public ResponsivePlayerOrientation ResponsivePhoneOrientation
    {
        get => responsivePhoneOrientation;
        set
        {
            // Assigning the same value returns early, so no ReportIssues message is sent.
            if (responsivePhoneOrientation == value)
            {
                return;
            }

            responsivePhoneOrientation = value;
            NotifyAccessibilityIssueChange();
        }
    }

    [XmlAttribute("responsivetabletorientation")]
    public ResponsivePlayerOrientation ResponsiveTabletOrientation
    {
        get => responsiveTabletOrientation;
        set
        {
            // Same early return as the phone orientation, so only real changes trigger a report.
            if (responsiveTabletOrientation == value)
            {
                return;
            }

            responsiveTabletOrientation = value;
            NotifyAccessibilityIssueChange();
        }
    }

    [XmlAttribute("newwindow")]
    public bool NewWindow
    {
        get => newwindow;
        set => newwindow = value;
    }

    [XmlAttribute("showcontrols")]
    public bool ShowControls
    {
        get => showcontrols;
        set => showcontrols = value;
    }

    [XmlAttribute("allowresize")]
    public bool AllowResize
    {
        get => allowresize;
        set => allowresize = value;
    }

    [XmlIgnore]
    public ThemeColor PageColor
    {
        get => pagecolor;
        set => pagecolor = value;
    }

    [XmlAttribute("preventUpscale")]
    public bool PreventUpscale
    {
        get => preventUpscale;
        set => preventUpscale = value;
    }

    /// <summary>
    /// Deserialization constructor. Field initializers run first: playersize is Locked,
    /// showcontrols and preventUpscale are true, and pagecolor is white. Those are the values
    /// SetObjectData passes as second arguments.
    /// </summary>
    private PlayerBrowserSettings(
        SerializationInfo info,
        StreamingContext context) =>
        SetObjectData(info, context);

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("browsersize", browsersize);
        info.AddValue("playersize", playersize);
        info.AddValue("modernplayersize", modernPlayerSize);
        // The orientation and preventUpscale keys are camelCase, unlike their XML attribute names,
        // and SetObjectData reads the same spellings.
        info.AddValue("responsivePhoneOrientation", responsivePhoneOrientation);
        info.AddValue("responsiveTabletOrientation", responsiveTabletOrientation);
        info.AddValue("newwindow", newwindow);
        info.AddValue("showcontrols", showcontrols);
        info.AddValue("allowresize", allowresize);
        info.AddValue("pagecolor", pagecolor);
        info.AddValue("preventUpscale", preventUpscale);
    }

    public IHistoryState Save()
        => History.HistoryState.FromISerializable(this, true);

    public void Restore(IHistoryState state)
    {
        StreamingContext context = new(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
        // SetObjectData assigns the orientation fields directly, bypassing the setters, so the
        // report is sent here unconditionally.
        NotifyAccessibilityIssueChange();
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // browsersize, playersize and pagecolor are fetched by type. modernplayersize and both
        // orientations use TryGetValue with the current field as the second argument.
        browsersize = (BrowserSize)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "browsersize", typeof(BrowserSize));
        playersize = (PlayerSize)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "playersize", typeof(PlayerSize));
        modernPlayerSize = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<PlayerSize>(info, "modernplayersize", modernPlayerSize);
        responsivePhoneOrientation =
            Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "responsivePhoneOrientation", responsivePhoneOrientation);
        responsiveTabletOrientation =
            Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "responsiveTabletOrientation",
                responsiveTabletOrientation);
        newwindow = info.GetBoolean("newwindow", newwindow);
        showcontrols = info.GetBoolean("showcontrols", showcontrols);
        allowresize = info.GetBoolean("allowresize", allowresize);
        pagecolor = (ThemeColor)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "pagecolor", typeof(ThemeColor));
        preventUpscale = info.GetBoolean("preventUpscale", preventUpscale);
    }

    private void NotifyAccessibilityIssueChange()
    {
        // Posts ReportIssues through ApplicationDispatcher.Messages; whatever follows is up to
        // that message's handlers.
        ApplicationDispatcher.Messages.Dispatch(new ReportIssues());
    }
}
