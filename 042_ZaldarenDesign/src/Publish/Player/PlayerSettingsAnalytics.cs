/*
 * Flattens a unified player's settings into a dictionary of analytics keys and values, and reports
 * whether that data changed since the last run. Generate stores the player, clears the dictionary
 * and calls the Add helpers in a fixed order. Each helper writes through Dictionary.Add, so a
 * repeated key or a failed lookup throws; the exception is logged and Generate returns false.
 * Change is found by hashing the values and comparing the result with a stored hash. That stored
 * hash is the only state the copy constructor copies and the only state written to or read from
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Diagnostics;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Handles the analytics tracking for the Player Settings.
/// </summary>
[Serializable]
public sealed class PlayerSettingsAnalytics : IXmlSerializable
{
    /// <summary>
    /// Reference to the player data.
    /// </summary>
    [SerializationTestIgnore] private IPlayerData playerData;

    /// <summary>
    /// Maps each analytics key to a bool, string, int or null. It is created once, cleared on each
    /// Generate that gets past the player checks, and handed out live by GetData.
    /// </summary>
    [SerializationTestIgnore] private readonly Dictionary<string, object> analyticsInfo;

    /// <summary>
    /// Hash of the values from the last run that counted as a change. It is zero until set, and it
    /// is the only field that survives copying and XML round trips.
    /// </summary>
    private int hashCode;

    /// <summary>
    /// Initialize a new instance of <see cref="PlayerSettingsAnalytics"/>
    /// </summary>
    public PlayerSettingsAnalytics()
    {
        analyticsInfo = new Dictionary<string, object>();
    }

    /// <summary>
    /// Initialize a new instance of <see cref="PlayerSettingsAnalytics"/>
    /// </summary>
    /// <param name="other">The source <see cref="PlayerSettingsAnalytics"/>.</param>
    /// <param name="copyOptions">The copy options.</param>
    public PlayerSettingsAnalytics(PlayerSettingsAnalytics other, CopyOptions copyOptions): this()
    {
        // Only the stored hash is taken from the source, so the copy's dictionary stays empty
        // until Generate fills it. Its next change check still compares against the source's last
        // hash.
        this.hashCode = other.hashCode;
    }


    /// <summary>
    /// Get a unique hashcode for this object.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // Basic hashCode algorithm.
        var resultHashCode = 1430287;
        var primeMultiplierHashCode = 7302013;

        unchecked
        {
            // Only values feed the hash, in enumeration order. Keys do not, so renaming a key
            // while keeping its value and position leaves the hash unchanged.
            foreach (var value in this.analyticsInfo.Values)
            {
                // A null value makes the lifted int? expression null, and the ?? keeps the running
                // hash, so null entries are skipped. Otherwise the running hash is multiplied by
                // the prime and XORed with the value's hash, wrapping on overflow inside
                // unchecked.
                resultHashCode = (resultHashCode * primeMultiplierHashCode ^ value?.GetHashCode()) ?? resultHashCode;

            }

            return resultHashCode;
        }
    }

    /// <summary>
    /// Gets analytics data.
    /// </summary>
    /// <returns>The data.</returns>
    public IDictionary<string, object> GetData()
    {
        // The live dictionary is returned, so callers see what the latest Generate left in it,
        // including a partial fill when that run threw.
        return analyticsInfo;
    }

    /// <summary>
    /// Generates the analytics.
    /// </summary>
    /// <param name="playerData">The player data object </param>
    /// <returns>True to indicate the analytics has changed, otherwise false.</returns>
    public bool Generate(IPlayerData playerData)
    {
        // Stored before the checks because every Add helper reads this field. It is kept even when
        // false is returned.
        this.playerData = playerData;

        // Only players whose type is the string "unified" are analysed. For any other player, the
        // previous dictionary contents and the stored hash are left as they were.
        if (playerData == null || playerData.PlayerType != "unified")
        {
            return false;
        }

        analyticsInfo.Clear();

        // Exceptions below land in the catch, which logs them and yields false, leaving the
        // dictionary partly filled. Examples are a duplicate key from Dictionary.Add, several
        // items matching a Single or SingleOrDefault, and a bool.Parse failure.
        try
        {
            analyticsInfo.Add("player-style", "unified");
            analyticsInfo.Add("menus-controls-enabled", !playerData.Chromeless);

            AddColorOptions();
            AddTextOptions();
            AddClosedCaptionsOptions();
            AddBrowserOptions();
            AddMenuOptions();
            AddTabInfo();
            AddControlsOptions();
            AddOutlineOptions();
            AddSidebarOptions();
            AddLogo();
            AddThumbnail();

            return DidOptionsChange();
        }
        catch (Exception exc)
        {
            Loggers.PlayerProperties.LogError(exc, "Exception while generating PlayerSettings analytics {ExceptionMessage}", exc.Message);
        }

        return false;
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Gets the schema.
    /// </summary>
    /// <returns>The schema.</returns>
    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads the xml.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public void ReadXml(XmlReader reader)
    {
        // MoveToContent positions the reader on the element so the hashCode attribute is read from
        // it. A missing or non-numeric attribute makes TryParse leave the hash at zero, and Skip
        // then consumes the whole element.
        reader.MoveToContent();

        // Get the hash code attribute.
        int.TryParse(reader.GetAttribute("hashCode"), out hashCode);

        // Move past this element.
        reader.Skip();
    }

    /// <summary>
    /// Writes the xml.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public void WriteXml(XmlWriter writer)
    {
        // Write the hashcode attribute
        writer.WriteAttributeString("hashCode", this.hashCode.ToString());
    }

    #endregion

    /// <summary>
    /// Compares the fresh hash with the stored one and stores it when they differ. Two Generate
    /// calls on unchanged settings therefore return true and then false.
    /// </summary>
    private bool DidOptionsChange()
    {
        int newHashCode = this.GetHashCode();
        if (this.hashCode != newHashCode)
        {
            // The analytics data changed.
            hashCode = newHashCode;
            return true;
        }

        // Analytics data didn't change.
        return false;
    }

    private void AddBrowserOptions()
    {
        analyticsInfo.Add("player-in-new-window", playerData.Browsersettings.NewWindow);
        analyticsInfo.Add("no-browser-controls", !playerData.Browsersettings.ShowControls);
        analyticsInfo.Add("allow-browser-resize", playerData.Browsersettings.AllowResize);
        analyticsInfo.Add("browser-size", playerData.Browsersettings.BrowserSize.ToString());
    }

    private void AddTextOptions()
    {
        analyticsInfo.Add("player-font", playerData.FontName);
        analyticsInfo.Add("player-font-size", playerData.FontScalingPercentage);
        analyticsInfo.Add("text-flow-rtl", playerData.GetRightToLeft());
        analyticsInfo.Add("text-label-language", playerData.StringTable!.DisplayName);
        analyticsInfo.Add("text-direction-matches-language", playerData.LanguageControlsTextDirection);
    }

    private void AddClosedCaptionsOptions()
    {
        analyticsInfo.Add("closed-captions-font", playerData.ClosedCaptionsFontName);
        analyticsInfo.Add("closed-captions-font-size", playerData.CaptionFontScalingPercentage);
        analyticsInfo.Add("closed-captions-placement", playerData.ClosedCaptionsPlacement.ToString());
        analyticsInfo.Add("closed-captions-background", playerData.ClosedCaptionsBackgroundColor.ToString());
        analyticsInfo.Add("closed-captions-foreground", playerData.ClosedCaptionsForegroundColor.ToString());
    }

    private void AddColorOptions()
    {
        PlayerColorScheme scheme = playerData.GetCurrentColorScheme();
        // The light or dark name from the scheme is used only when ThemeKind is null. Otherwise
        // the theme kind's name is lowercased.
        var currentTheme = scheme.IsLightScheme() ? "light" : "dark";

        analyticsInfo.Add("color-theme", playerData.ThemeKind?.ToString()!.ToLowerInvariant() ?? currentTheme);
        analyticsInfo.Add("accent-color", scheme.FindAccentSchemeColorFillStop()?.RGB);
        analyticsInfo.Add("focus-rect-color", scheme.FindAccessibilityFocusSchemeColorFillStop()?.RGB);
        // Background color is reported only for the Custom theme and is null for other themes. A
        // missing fill stop also gives null, as it does for the accent and focus colors.
        analyticsInfo.Add("custom-background-color", playerData.ThemeKind == PlayerThemeKind.Custom ? scheme.FindBackgroundSchemeColorFillStop()?.RGB : null);
    }

    private void AddOutlineOptions()
    {
        // Counts this entry by its type, then adds the counts of all its children. Children are
        // followed only when SubItems is a TocEntries. Entries of other types add nothing
        // themselves but are still descended into.
        OutlineContents TraverseLinks(ITocEntry link)
        {
            var found = new OutlineContents(0, 0, 0, 0);
            var subItems = link.SubItems as TocEntries;

            switch (link)
            {
                case TocSceneEntry:
                    found.Scenes++;
                    break;
                case TocHeaderEntry:
                    found.Headers++;
                    break;
                case TocSlideEntry:
                    // Slide entries marked as groups are counted apart and reported as
                    // groups-count.
                    if (link.IsGroup)
                    {
                        found.PromotedSlides++;
                    }
                    else
                    {
                        found.Slides++;
                    }

                    break;
            }

            foreach (var sub in subItems ?? Enumerable.Empty<ITocEntry>())
            {
                // The + operator mutates and returns its left operand, which here is this call's
                // own fresh instance.
                found += TraverseLinks(sub);
            }

            return found;
        }

        var outletContents = new OutlineContents(0,0,0,0);
        // Top-level outline items that are not ITocEntry are dropped by OfType.
        var outletItems = playerData?.Outline?.Items?.OfType<ITocEntry>().ToList();
        foreach (var item in outletItems)
        {
            var notes = TraverseLinks(item);
            outletContents += notes;
        }

        analyticsInfo.Add("scenes-count", outletContents.Scenes);
        analyticsInfo.Add("headers-count", outletContents.Headers);
        analyticsInfo.Add("groups-count", outletContents.PromotedSlides);
        analyticsInfo.Add("slides-count", outletContents.Slides);
    }

    /// <summary>
    /// Holds four counters for the outline walk. The constructor takes them as scenes, headers,
    /// promoted slides, slides, which differs from the property order.
    /// </summary>
    private sealed class OutlineContents
    {
        public int Slides { get; set; }
        public int PromotedSlides { get; set; }
        public int Headers { get; set; }
        public int Scenes { get; set; }

        public OutlineContents(int scenes, int headers, int promotedSlides, int slides)
        {
            this.Scenes = scenes;
            this.Slides = slides;
            this.PromotedSlides = promotedSlides;
            this.Headers = headers;
        }

        /// <summary>
        /// Adds b's counters into a and returns a itself rather than a new object, so the left
        /// operand must not be shared.
        /// </summary>
        public static OutlineContents operator +(OutlineContents a, OutlineContents b)
        {
            a.Scenes += b.Scenes;
            a.Slides += b.Slides;
            a.Headers += b.Headers;
            a.PromotedSlides += b.PromotedSlides;

            return a;
        }
    }


    private void AddTabInfo()
    {
        // Finds the option named tabs in the sidebaroptions group. The result is null when either
        // is missing or the option is not a PlayerOptionList.
        PlayerOptionList GetTabsList() => GetControlOptionGroup("sidebaroptions")?.Options?.SingleOrDefault(opt => opt.Name == "tabs") as PlayerOptionList;

        var tabs = GetTabsList();

        // Adds an enabled flag and a group for one tab, under a report name that defaults to the
        // tab name. For example, the outline tab produces menu-tab-enabled and menu-tab-group. A
        // tab that is absent adds no keys.
        void TryAddTabEntry(string tabName, string optionName = "")
        {
            if (string.IsNullOrEmpty(optionName))
            {
                optionName = tabName;
            }

            if (tabs?.ListItems?.SingleOrDefault(opt => opt.Name == tabName) is { } tabEntry)
            {
                analyticsInfo.Add($"{optionName}-tab-enabled", tabEntry.Value.ConvertIfBool());
                analyticsInfo.Add($"{optionName}-tab-group", tabEntry.Group);
            }
        }

        TryAddTabEntry("resources");
        TryAddTabEntry("outline", "menu");
        TryAddTabEntry("glossary");
        TryAddTabEntry("transcript", "notes");

        analyticsInfo.Add("notes-count", playerData.Glossary.Terms.Count);
        analyticsInfo.Add("resources-count", playerData.Resources.Items.Count);
        // Counts resources whose OriginalUrl is null or empty.
        analyticsInfo.Add("resources-link-count", playerData.Resources.Items.Count(itm => string.IsNullOrEmpty(itm.OriginalUrl)));
        // This is null when no tabs list exists, whereas tabs-in-sidebar falls back to zero.
        analyticsInfo.Add("total-tab-count", tabs?.ListItems.Count);
        analyticsInfo.Add("tabs-in-sidebar", tabs?.ListItems?.Where(opt => opt.Group == "sidebar")?.Count() ?? 0);
    }

    private void AddSidebarOptions()
    {
        var sidebarOptions = GetControlOptionGroup("sidebaroptions")?.Options;
        TryAddAnalytics(sidebarOptions, "title-enabled", "title_enabled");
        TryAddAnalytics(sidebarOptions, "sidebar-enabled", "sidebar_enabled");
        // The position settings are nested options of the sidebar_enabled item. They are reported
        // only when that item is a PlayerControlOption.
        var sidebarItem = sidebarOptions?.SingleOrDefault(opt => opt.Name == "sidebar_enabled") as PlayerControlOption;
        var sidebarPosition = sidebarItem?.Options;
        TryAddAnalytics(sidebarPosition, "sidebar-pos", "sidebarpos");
        TryAddAnalytics(sidebarPosition, "sidebar-starts-collapsed", "closed");
    }

    private void AddControlsOptions()
    {
        var optGroup = GetControlOptionGroup("controls");
        if (optGroup != null)
        {
            // Maps the two seekbar flags: both true gives conditional, only readonly gives
            // readonly, and anything else, including readonlyOnce alone, gives free. A missing
            // flag counts as false, and a value that is not a boolean string makes bool.Parse
            // throw.
            string GetSeekbarState(IList<PlayerControlOption> options)
            {
                string readOnlyValue = options?.SingleOrDefault(opt => opt.Name == "readonly")?.Value ?? "false";
                bool readOnly = bool.Parse(readOnlyValue);

                string readOnlyOnceValue = options?.SingleOrDefault(opt => opt.Name == "readonlyOnce")?.Value ?? "false";
                bool readOnlyOnce = bool.Parse(readOnlyOnceValue);

                if (readOnly && readOnlyOnce)
                {
                    return "conditional";
                }

                return readOnly ? "readonly" : "free";
            }

            // Cast throws if any item is not a PlayerControlOption.
            foreach (PlayerControlOption opt in optGroup.Options.Cast<PlayerControlOption>())
            {
                // Each control becomes a key of its name, with underscores turned into hyphens,
                // plus -enabled; for example, a_b gives a-b-enabled. The exception is settings,
                // which is reported as accesiblity-controls-enabled.
                analyticsInfo.Add($"{(opt.Name == "settings" ? "accesiblity-controls" : opt.Name?.Replace('_', '-'))}-enabled", opt.Value.ConvertIfBool());
            }

            // Single throws when no option, or more than one, is named seekbar, which ends the
            // whole run through Generate's catch.
            var seekbarOptions = optGroup.Options.Single(opt => opt.Name == "seekbar") as PlayerControlOption;
            analyticsInfo.Add("seekbar-restriction", GetSeekbarState(seekbarOptions?.Options));
        }

        var buttonGroup = GetControlOptionGroup("buttonoptions");
        // Records only the first button option's raw string value. The result is null when the
        // group is absent or has no options.
        analyticsInfo.Add("button-styles", buttonGroup?.Options.Cast<PlayerControlOption>().FirstOrDefault()?.Value);
        analyticsInfo.Add("skip-nav-enabled", playerData.AccessibilitySettings.SkipNavigation);
        analyticsInfo.Add("restart-on-resume", playerData.NavigationSettings.ResumeSettings.RestartResume.ToString());
        // True only when the menu flow is anything other than Unrestricted and button restriction
        // is also on.
        analyticsInfo.Add("restrict-player-buttons", playerData.MenuFlow != MenuFlow.Unrestricted && playerData.RestrictPlayerButtons);

        // This one is never exposed in the player settings
        analyticsInfo.Remove("replay-enabled");
    }

    private void AddMenuOptions()
    {
        var menuGroup = GetControlOptionGroup("menuoptions");
        if (menuGroup != null)
        {
            foreach (PlayerControlOption opt in menuGroup.Options.Cast<PlayerControlOption>())
            {
                // Menu option names are used as they are, prefixed with menu-, without the
                // underscore replacement applied to controls.
                analyticsInfo.Add($"menu-{opt.Name}", opt.Value.ConvertIfBool());
            }
        }

        // This is exposed from the player settings but not a thing anymore
        analyticsInfo.Remove("menu-enableresultsicons");
    }

    private void AddLogo()
    {
        var sidebarOptions = GetControlOptionGroup("sidebaroptions")?.Options;
        // logo-enabled is added only when the option exists, unlike thumbnail-enabled, which falls
        // back to false.
        TryAddAnalytics(sidebarOptions, "logo-enabled", "logo_enabled");
        analyticsInfo.Add("logo-source", playerData.Logo.ImageSourceType.ToString());
        analyticsInfo.Add("logo-alttext-enabled", playerData.LogoAltTextOptions.Enabled);
        analyticsInfo.Add("logo-alttext-customized", !playerData.LogoAltTextOptions.IsDefault);
    }

    private void AddThumbnail()
    {
        var courseSettings = GetControlOptionGroup("courseOptions")?.Options;
        AddAnalytics(courseSettings, "thumbnail-enabled", "thumbnailEnabled", false);
        analyticsInfo.Add("thumbnail-source", playerData.CourseThumbnail.ImageSourceType.ToString());
    }
    
    /// <summary>
    /// Adds the option's value, turned into a bool when it parses as one, and returns true. It
    /// returns false without adding when the list is null, no item has the name, or the match is
    /// not a PlayerControlOption. Several items with the name make SingleOrDefault throw.
    /// </summary>
    private bool TryAddAnalytics(IEnumerable<PlayerControlOptionItem> list, string optionTitle, string optionName)
    {
        if (list?.SingleOrDefault(opt => opt.Name == optionName) is PlayerControlOption settingOpt)
        {
            analyticsInfo.Add(optionTitle, settingOpt.Value.ConvertIfBool());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Makes sure the key exists by adding the fallback when the option cannot be read.
    /// </summary>
    private void AddAnalytics(IEnumerable<PlayerControlOptionItem> list, string optionTitle, string optionName, object fallbackValue)
    {
        if (!TryAddAnalytics(list, optionTitle, optionName))
        {
            analyticsInfo.Add(optionTitle, fallbackValue);
        }
    }

    /// <summary>
    /// Returns null when no group has the name; duplicate group names throw.
    /// </summary>
    private PlayerControlOptionGroup GetControlOptionGroup(string name)
    {
        return playerData.ControlOptions.OptionsGroups.SingleOrDefault(grp => grp.Name == name);
    }
}

file static class ConvertStringHelper
{
    /// <summary>
    /// bool.TryParse ignores case and surrounding white space, so "True" becomes a boolean while
    /// "1" or "yes" stay strings. The resulting type also changes the value's hash.
    /// </summary>
    public static object ConvertIfBool(this string input)
    {
        if (bool.TryParse(input, out bool result))
        {
            return result;
        }

        return input;
    }
}
