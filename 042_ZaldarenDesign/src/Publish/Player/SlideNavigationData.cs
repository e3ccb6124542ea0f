using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Model.Player;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// A slide's own choice of player controls (previous, next, submit, the tabs, the seek bar ...).
/// With DefaultFeatures the slide follows the player's settings for the default features; setting
/// one of those controls on the slide turns DefaultFeatures off. Written as the "navData" element.
/// </summary>
[Serializable]
public sealed class SlideNavigationData : ISlideNavigationData, IXElementCreator
{
    internal const string LocalName = "navData";

    private const bool DefaultLegacyButtonValue = false;

    private static readonly List<string> DefaultFeatureNames = new() { "outline", "resources", "glossary", "transcript", "seekbar", "replay", "pauseplay", "logo", "volume", "search", "fullScreenToggle", "playbackSpeedControl" };

    private bool menuTab;
    private bool resourcesTab;
    private bool glossaryTab;
    private bool notesTab;
    private bool logo;
    private bool seekBar;
    private bool replayButton;
    private bool playPauseButton;

    public SlideNavigationData()
    {
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    public SlideNavigationData(SlideNavigationData other, CopyOptions copyOptions)
    {
        CopyValues(other, this);
    }

    public SlideNavigationData(XElement xelement, IXContext context)
    {
        PreviousButton = xelement.Attribute("prev", false);
        PreviousGesture = xelement.Attribute("prevGesture", false);
        NextButton = xelement.Attribute("next", false);
        NextGesture = xelement.Attribute("nextGesture", false);
        SubmitButton = xelement.Attribute("submit", false);
        menuTab = xelement.Attribute("menu", false);
        resourcesTab = xelement.Attribute("res", false);
        glossaryTab = xelement.Attribute("glos", false);
        notesTab = xelement.Attribute("notes", false);
        seekBar = xelement.Attribute("seek", false);
        replayButton = xelement.Attribute("replay", false);
        playPauseButton = xelement.Attribute("play", false);
        SearchBox = xelement.Attribute("search", false);
        LightBoxCloseButton = xelement.Attribute("ltBxClse", false);
        logo = xelement.Attribute("logo", false);
        DefaultFeatures = xelement.Attribute("default", true);
    }

    public bool PreviousButton { get; set; }

    public bool PreviousGesture { get; set; }

    public bool NextButton { get; set; }

    public bool NextGesture { get; set; }

    public bool SubmitButton { get; set; }

    public bool FinishButton { get; set; }

    public bool SubmitAllButton { get; set; }

    public bool DefaultFeatures { get; set; } = true;

    public bool MenuTab { get => menuTab; set { menuTab = value; DefaultFeatures = false; } }

    public bool ResourcesTab { get => resourcesTab; set { resourcesTab = value; DefaultFeatures = false; } }

    public bool GlossaryTab { get => glossaryTab; set { glossaryTab = value; DefaultFeatures = false; } }

    public bool NotesTab { get => notesTab; set { notesTab = value; DefaultFeatures = false; } }

    public bool Logo { get => logo; set { logo = value; DefaultFeatures = false; } }

    public bool SeekBar { get => seekBar; set { seekBar = value; DefaultFeatures = false; } }

    public bool ReplayButton { get => replayButton; set { replayButton = value; DefaultFeatures = false; } }

    public bool PlayPauseButton { get => playPauseButton; set { playPauseButton = value; DefaultFeatures = false; } }

    public bool LightBoxCloseButton { get; set; }

    public bool SearchBox { get; set; }

    /// <summary>
    /// Whether the player's settings decide the control while a slide follows the default features.
    /// </summary>
    public static bool IsPartOfDefaultFeatures(string name) => DefaultFeatureNames.Any(n => IsControlName(name, n));

    /// <summary>
    /// Case-sensitive, so "Volume" is not "volume".
    /// </summary>
    private static bool IsControlName(string name, string controlName) =>
        string.Compare(name, controlName, StringComparison.InvariantCulture) == 0;

    /// <summary>
    /// The slide's state of the named control; the volume, close, full screen and playback speed
    /// controls, which a slide does not set, come from the project's player settings.
    /// </summary>
    public bool GetControlState(string name)
    {
        switch (name)
        {
            case "previous":
                return PreviousButton;
            case "next":
                return NextButton;
            case "submit":
                return SubmitButton;
            case "finish":
                return FinishButton;
            case "submitall":
                return SubmitAllButton;
            case "seekbar":
                return SeekBar;
            case "logo":
                return Logo;
            case "replay":
                return ReplayButton;
            case "pauseplay":
                return PlayPauseButton;
            case "outline":
                return MenuTab;
            case "glossary":
                return GlossaryTab;
            case "transcript":
                return NotesTab;
            case "resources":
                return ResourcesTab;
            case "search":
                return SearchBox;
            case "features":
                return DefaultFeatures;
            default:
                var playerData = ProjectProvider.Current?.PlayerData;
                if (playerData != null)
                {
                    if (IsControlName(name, "volume"))
                    {
                        return playerData.GetControlState(name, null, true);
                    }
                    if (IsControlName(name, "close_btn") || IsControlName(name, "fullScreenToggle") || IsControlName(name, "playbackSpeedControl"))
                    {
                        return playerData.GetControlState(name, null, false);
                    }
                }
                return DefaultLegacyButtonValue;
        }
    }

    /// <summary>
    /// A new slide navigation with the source's values.
    /// </summary>
    public static ISlideNavigationData CopyFrom(ISlideNavigationData source)
    {
        var copy = new SlideNavigationData();
        CopyValues(source, copy);
        return copy;
    }

    /// <summary>
    /// DefaultFeatures is copied last, because the tab setters clear it.
    /// </summary>
    private static void CopyValues(ISlideNavigationData source, SlideNavigationData target)
    {
        target.GlossaryTab = source.GlossaryTab;
        target.Logo = source.Logo;
        target.MenuTab = source.MenuTab;
        target.NextButton = source.NextButton;
        target.NextGesture = source.NextGesture;
        target.NotesTab = source.NotesTab;
        target.PlayPauseButton = source.PlayPauseButton;
        target.PreviousButton = source.PreviousButton;
        target.PreviousGesture = source.PreviousGesture;
        target.ReplayButton = source.ReplayButton;
        target.ResourcesTab = source.ResourcesTab;
        target.SeekBar = source.SeekBar;
        target.SubmitButton = source.SubmitButton;
        target.FinishButton = source.FinishButton;
        target.SubmitAllButton = source.SubmitAllButton;
        target.SearchBox = source.SearchBox;
        target.LightBoxCloseButton = source.LightBoxCloseButton;
        target.DefaultFeatures = source.DefaultFeatures;
    }

    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        return new XElement(name ?? LocalName,
            new XAttribute("prev", PreviousButton),
            new XAttribute("prevGesture", PreviousGesture),
            new XAttribute("next", NextButton),
            new XAttribute("nextGesture", NextGesture),
            new XAttribute("submit", SubmitButton),
            new XAttribute("default", DefaultFeatures),
            new XAttribute("menu", menuTab),
            new XAttribute("res", resourcesTab),
            new XAttribute("glos", glossaryTab),
            new XAttribute("notes", notesTab),
            new XAttribute("seek", seekBar),
            new XAttribute("replay", replayButton),
            new XAttribute("play", playPauseButton),
            new XAttribute("search", SearchBox),
            new XAttribute("ltBxClse", LightBoxCloseButton),
            new XAttribute("logo", logo));
    }
}
