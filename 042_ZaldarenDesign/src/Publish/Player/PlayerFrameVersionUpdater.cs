/*
 * Migrates a player frame definition in place so that its color groups and colors carry the
 * resource names used from version 2 on, then stamps it with the current version number.
 * ApplyCurrentVersion reads the stored version string and decides whether the migration runs.
 * UpgradeV1ToV2 calls the group dispatcher first and writes the version last. The dispatcher walks
 * the color groups and picks a per-group method by each group's Name. That method sets the group's
 * ResourceName and then the ResourceName of each color whose Name it knows, so nothing is added or
 * removed and unlisted names keep their values.
 */
namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Holds no state besides the constant, so one instance can migrate any number of definitions; each
/// call changes only the object passed in.
/// </summary>
public class PlayerFrameVersionUpdater
{
    /// <summary>
    /// Written into Version after a migration and also used as a case label in ApplyCurrentVersion,
    /// so it must stay a compile-time constant; setting it to 1 or 2 would duplicate an existing
    /// case label and the switch would not compile.
    /// </summary>
    const int CurrentPlayerFrameVersion = 3;
    
    /// <summary>
    /// Decides from data.Version whether the version 1 color renames run. A null or empty version
    /// is treated like version 1. A version that parses as 1 is migrated. Version 2 and the current
    /// version pass through unchanged, and so does any other number or any text int.TryParse
    /// rejects, such as "v1". A null data throws when Version is read.
    /// </summary>
    public void ApplyCurrentVersion(PlayerFrameDefinition data)
    {
        // A definition saved without a version string is migrated exactly as an explicit "1" would
        // be.
        if (string.IsNullOrEmpty(data.Version))
        {
            UpgradeV1ToV2(data);
        }
        else if (int.TryParse(data.Version, out var version))
        {
            switch (version)
            {
                // Only the version 1 renames run, and UpgradeV1ToV2 writes the current constant
                // directly, so a stored "1" becomes "3" after this call.
                case 1:
                    UpgradeV1ToV2(data);
                    break;
                // No color renames happen for these versions and the stored string is not
                // rewritten, so "2" stays "2".
                case 2:
                case CurrentPlayerFrameVersion:
                    break;
            }
        }
    }

    /// <summary>
    /// Renames first and writes the version last. If a group or color walk throws, Version still
    /// holds its old value and a later call migrates again. The renames only assign fixed strings,
    /// so running them twice gives the same result.
    /// </summary>
    private void UpgradeV1ToV2(PlayerFrameDefinition data)
    {
        UpgradeFrameColorsV1ToV2(data);
        // Stored as a string, for example "3", the same form ApplyCurrentVersion parses back.
        data.Version = CurrentPlayerFrameVersion.ToString();
    }

    /// <summary>
    /// Matches each group by exact, case-sensitive Name, so a group named "Timer" or one with an
    /// unlisted name keeps its ResourceName and its colors untouched. Two groups with the same name
    /// are both renamed the same way. A null ColorGroups throws when the foreach starts.
    /// </summary>
    private void UpgradeFrameColorsV1ToV2(IPlayerFrameDefinition data)
    {
        foreach (var group in data.ColorGroups)
        {
            switch (group.Name)
            {
                case "infopanel":
                    UpgradeFrameColorsV1toV2InfoPanel(group);
                    break;

                // The "infopanel" and "infopanelpopup" groups give most of their colors the same
                // InfoPanelPopup_ resource names; see the last two methods.
                case "infopanelpopup":
                    UpgradeFrameColorsV1toV2Group_InfoPanelPopup(group);
                    break;

                case "timer":
                    UpgradeFrameColorsV1toV2Group_Timer(group);
                    break;

                case "editor":
                    UpgradeFrameColorsV1toV2Group_Editor(group);
                    break;

                case "window":
                    UpgradeFrameColorsV1toV2Group_Window(group);
                    break;

                case "listitem":
                    UpgradeFrameColorsV1toV2Group_ListItem(group);
                    break;

                case "glossary":
                    UpgradeFrameColorsV1toV2Group_Glossary(group);
                    break;

                case "resource":
                    UpgradeFrameColorsV1toV2Group_Resource(group);
                    break;

                case "outline":
                    UpgradeFrameColorsV1toV2Group_Outline(group);
                    break;

                case "transcript":
                    UpgradeFrameColorsV1toV2Group_Transcript(group);
                    break;

                case "tabs":
                    UpgradeFrameColorsV1toV2Group_Tabs(group);
                    break;

                case "seekcontrol":
                    UpgradeFrameColorsV1toV2Group_SeekControl(group);
                    break;

                case "searchinput":
                    UpgradeFrameColorsV1toV2Group_SearchInput(group);
                    break;

                case "scrollarea":
                    UpgradeFrameColorsV1toV2Group_ScrollArea(group);
                    break;

                case "menu":
                    UpgradeFrameColorsV1toV2Group_Menu(group);
                    break;

                case "logo":
                    UpgradeFrameColorsV1toV2Group_Logo(group);
                    break;

                case "checkbox":
                    UpgradeFrameColorsV1toV2Group_Checkbox(group);
                    break;

                case "button":
                    UpgradeFrameColorsV1toV2Group_Button(group);
                    break;

                case "base":
                    UpgradeFrameColorsV1toV2Group_Base(group);
                    break;

                case "volume":
                    UpgradeFrameColorsV1toV2Group_Volume(group);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the group's resource name before looking at any color, so it is set even when no color
    /// matches, then renames each matching color; a color named "thumb_bg" gets "Volume_ThumbBG". A
    /// color named differently, including a case variant such as "Thumb_BG", keeps its previous
    /// ResourceName.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Volume(IPlayerColorGroupDef playerColorGroupDef)
    {
        // Assigned before the loop, so an empty Colors list still leaves the group named; a null
        // Colors throws only after this assignment.
        playerColorGroupDef.ResourceName = "Group_Volume";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "thumb_border":
                    color.ResourceName = "Volume_ThumbBorder";
                    break;

                case "thumb_inner":
                    color.ResourceName = "Volume_ThumbInner";
                    break;

                case "thumb_bg":
                    color.ResourceName = "Volume_ThumbBG";
                    break;

                case "slider_border":
                    color.ResourceName = "Volume_SliderBorder";
                    break;

                case "slider_bg":
                    color.ResourceName = "Volume_SliderBG";
                    break;
            }
        }
    }

    /// <summary>
    /// Follows the volume pattern with the "Base_" prefix: "slide_bg" becomes "Base_SlideBG", and
    /// "diva" and "divb" become "Base_DivA" and "Base_DivB".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Base(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Base";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "text":
                    color.ResourceName = "Base_Text";
                    break;

                case "diva":
                    color.ResourceName = "Base_DivA";
                    break;

                case "divb":
                    color.ResourceName = "Base_DivB";
                    break;

                case "menu_shade":
                    color.ResourceName = "Base_MenuShade";
                    break;

                case "border":
                    color.ResourceName = "Base_Border";
                    break;

                case "bg":
                    color.ResourceName = "Base_BG";
                    break;

                case "slide_bg":
                    color.ResourceName = "Base_SlideBG";
                    break;
            }
        }
    }

    /// <summary>
    /// Every color name matched here starts with "btn_", and that part is dropped from the resource
    /// name: "btn_icon_color" becomes "Button_IconColor" and "btn_glow" becomes "Button_Glow".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Button(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Button";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "btn_icon_color":
                    color.ResourceName = "Button_IconColor";
                    break;

                case "btn_text_shadow":
                    color.ResourceName = "Button_TextShadow";
                    break;

                case "btn_text":
                    color.ResourceName = "Button_Text";
                    break;

                case "btn_border":
                    color.ResourceName = "Button_Border";
                    break;

                case "btn_down":
                    color.ResourceName = "Button_Down";
                    break;

                case "btn_hover":
                    color.ResourceName = "Button_Hover";
                    break;

                case "btn_bg":
                    color.ResourceName = "Button_BG";
                    break;

                case "btn_glow":
                    color.ResourceName = "Button_Glow";
                    break;
            }
        }
    }

    /// <summary>
    /// Five colors are renamed under the "Checkbox_" prefix; for example "check" becomes
    /// "Checkbox_Check" and "bg" becomes "Checkbox_BG".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Checkbox(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Checkbox";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "hover":
                    color.ResourceName = "Checkbox_Hover";
                    break;

                case "text":
                    color.ResourceName = "Checkbox_Text";
                    break;

                case "check":
                    color.ResourceName = "Checkbox_Check";
                    break;

                case "bg":
                    color.ResourceName = "Checkbox_BG";
                    break;

                case "border":
                    color.ResourceName = "Checkbox_Border";
                    break;
            }
        }
    }

    /// <summary>
    /// Only "shadow" and "bg" are renamed here; the group name is set whether or not either color
    /// is present.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Logo(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Logo";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "shadow":
                    color.ResourceName = "Logo_Shadow";
                    break;

                case "bg":
                    color.ResourceName = "Logo_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same two color names as the logo group but the "Menu_" prefix, so which prefix a
    /// shared color name like "shadow" receives depends only on which group it sits in.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Menu(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Menu";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "shadow":
                    color.ResourceName = "Menu_Shadow";
                    break;

                case "bg":
                    color.ResourceName = "Menu_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Renames nine colors; for example "button_border" becomes "ScrollArea_ButtonBorder", and "bg"
    /// becomes "ScrollArea_BG" with the upper-case BG ending used throughout this class.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_ScrollArea(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_ScrollArea";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "detailb":
                    color.ResourceName = "ScrollArea_DetailB";
                    break;

                case "detaila":
                    color.ResourceName = "ScrollArea_DetailA";
                    break;

                case "shadow":
                    color.ResourceName = "ScrollArea_Shadow";
                    break;

                case "icons":
                    color.ResourceName = "ScrollArea_Icons";
                    break;

                case "button_border":
                    color.ResourceName = "ScrollArea_ButtonBorder";
                    break;

                case "button_inner":
                    color.ResourceName = "ScrollArea_ButtonInner";
                    break;

                case "button_bg":
                    color.ResourceName = "ScrollArea_ButtonBG";
                    break;

                case "border":
                    color.ResourceName = "ScrollArea_Border";
                    break;

                case "bg":
                    color.ResourceName = "ScrollArea_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Active-state colors keep their word order: "text_active" becomes "SearchInput_TextActive"
    /// and "bg_active" becomes "SearchInput_BGActive".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_SearchInput(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_SearchInput";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "text_active":
                    color.ResourceName = "SearchInput_TextActive";
                    break;

                case "bg_active":
                    color.ResourceName = "SearchInput_BGActive";
                    break;

                case "search_text":
                    color.ResourceName = "SearchInput_SearchText";
                    break;

                case "hover_glow":
                    color.ResourceName = "SearchInput_HoverGlow";
                    break;

                case "button_hover":
                    color.ResourceName = "SearchInput_ButtonHover";
                    break;

                case "icon":
                    color.ResourceName = "SearchInput_Icon";
                    break;

                case "border":
                    color.ResourceName = "SearchInput_Border";
                    break;

                case "bg":
                    color.ResourceName = "SearchInput_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Here "btn_" turns into "Button" inside the resource name, so "btn_icon_hover" becomes
    /// "SeekControl_ButtonIconHover", whereas the button group drops that part instead.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_SeekControl(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_SeekControl";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "btn_icon_color":
                    color.ResourceName = "SeekControl_ButtonIconColor";
                    break;

                case "btn_icon_hover":
                    color.ResourceName = "SeekControl_ButtonIconHover";
                    break;

                case "btn_icon_shadow":
                    color.ResourceName = "SeekControl_ButtonIconShadow";
                    break;

                case "seek_position":
                    color.ResourceName = "SeekControl_SeekPosition";
                    break;

                case "seek_bg":
                    color.ResourceName = "SeekControl_SeekBG";
                    break;

                case "seek_border":
                    color.ResourceName = "SeekControl_SeekBorder";
                    break;

                case "text_color":
                    color.ResourceName = "SeekControl_TextColor";
                    break;

                case "border":
                    color.ResourceName = "SeekControl_Border";
                    break;

                case "bg":
                    color.ResourceName = "SeekControl_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Five colors get the "Tabs_" prefix; for example "selected" becomes "Tabs_Selected" and
    /// "hover" becomes "Tabs_Hover".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Tabs(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Tabs";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "shadow":
                    color.ResourceName = "Tabs_Shadow";
                    break;

                case "hover":
                    color.ResourceName = "Tabs_Hover";
                    break;

                case "selected":
                    color.ResourceName = "Tabs_Selected";
                    break;

                case "text":
                    color.ResourceName = "Tabs_Text";
                    break;

                case "bg":
                    color.ResourceName = "Tabs_BG";
                    break;
            }
        }
    }

    /// <summary>
    /// Only "heading_text" and "div" are renamed; "div" maps to "Transcript_Div" with no letter,
    /// unlike the lettered divider colors in the other groups.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Transcript(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Transcript";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "heading_text":
                    color.ResourceName = "Transcript_HeadingText";
                    break;

                case "div":
                    color.ResourceName = "Transcript_Div";
                    break;
            }
        }
    }

    /// <summary>
    /// Renames two search colors, one icon color and three divider colors; for example "divc"
    /// becomes "Outline_DivC" and "search_hover" becomes "Outline_SearchHover".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Outline(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Outline";

        foreach (var color in playerColorGroupDef.Colors)
        {

            switch (color.Name)
            {
                case "search_hover":
                    color.ResourceName = "Outline_SearchHover";
                    break;

                case "search_text":
                    color.ResourceName = "Outline_SearchText";
                    break;

                case "icon_color":
                    color.ResourceName = "Outline_IconColor";
                    break;

                case "divc":
                    color.ResourceName = "Outline_DivC";
                    break;

                case "divb":
                    color.ResourceName = "Outline_DivB";
                    break;

                case "diva":
                    color.ResourceName = "Outline_DivA";
                    break;
            }
        }
    }

    /// <summary>
    /// This group has a single known color, so one equality check is used instead of a switch.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Resource(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Resource";

        foreach (var color in playerColorGroupDef.Colors)
        {
            // Exact, case-sensitive comparison, the same matching the switch statements use; any
            // other color keeps its ResourceName.
            if (color.Name == "separator")
            {
                color.ResourceName = "Resource_Separator";
            }
        }
    }

    /// <summary>
    /// Shares the selection, text and hover color names with the list item group but adds heading,
    /// background and three divider colors; "selected_text" becomes "Glossary_SelectedText" here
    /// and "ListItem_SelectedText" there.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Glossary(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Glossary";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "selected":
                    color.ResourceName = "Glossary_Selected";
                    break;

                case "selected_text":
                    color.ResourceName = "Glossary_SelectedText";
                    break;

                case "text":
                    color.ResourceName = "Glossary_Text";
                    break;

                case "hover":
                    color.ResourceName = "Glossary_Hover";
                    break;

                case "heading_text":
                    color.ResourceName = "Glossary_HeadingText";
                    break;

                case "bg":
                    color.ResourceName = "Glossary_BG";
                    break;

                case "diva":
                    color.ResourceName = "Glossary_DivA";
                    break;

                case "divb":
                    color.ResourceName = "Glossary_DivB";
                    break;

                case "divc":
                    color.ResourceName = "Glossary_DivC";
                    break;
            }
        }
    }

    /// <summary>
    /// "viewed" and "lines" appear only in this group and become "ListItem_Viewed" and
    /// "ListItem_Lines".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_ListItem(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_ListItem";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "selected":
                    color.ResourceName = "ListItem_Selected";
                    break;

                case "selected_text":
                    color.ResourceName = "ListItem_SelectedText";
                    break;

                case "text":
                    color.ResourceName = "ListItem_Text";
                    break;

                case "hover":
                    color.ResourceName = "ListItem_Hover";
                    break;

                case "viewed":
                    color.ResourceName = "ListItem_Viewed";
                    break;

                case "shadow":
                    color.ResourceName = "ListItem_Shadow";
                    break;

                case "lines":
                    color.ResourceName = "ListItem_Lines";
                    break;
            }
        }
    }

    /// <summary>
    /// "text" becomes "Window_Text"; the info panel method also assigns that same resource name to
    /// its "title_text" color.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Window(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Window";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "text":
                    color.ResourceName = "Window_Text";
                    break;

                case "inner":
                    color.ResourceName = "Window_Inner";
                    break;

                case "bg":
                    color.ResourceName = "Window_BG";
                    break;

                case "diva":
                    color.ResourceName = "Window_DivA";
                    break;

                case "divb":
                    color.ResourceName = "Window_DivB";
                    break;

                case "shadow":
                    color.ResourceName = "Window_Shadow";
                    break;
            }
        }
    }

    /// <summary>
    /// As in the seek control group, "btn_" turns into "Button": "btn_down" becomes
    /// "Editor_ButtonDown". The two non-button colors become "Editor_HtmlText" and
    /// "Editor_SlideText".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Editor(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Editor";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "html_text":
                    color.ResourceName = "Editor_HtmlText";
                    break;

                case "slide_text":
                    color.ResourceName = "Editor_SlideText";
                    break;

                case "btn_text_shadow":
                    color.ResourceName = "Editor_ButtonTextShadow";
                    break;

                case "btn_text":
                    color.ResourceName = "Editor_ButtonText";
                    break;

                case "btn_border":
                    color.ResourceName = "Editor_ButtonBorder";
                    break;

                case "btn_hover":
                    color.ResourceName = "Editor_ButtonHover";
                    break;

                case "btn_down":
                    color.ResourceName = "Editor_ButtonDown";
                    break;

                case "btn_bg":
                    color.ResourceName = "Editor_ButtonBG";
                    break;
            }
        }
    }

    /// <summary>
    /// Five timer colors are renamed; for example "duration" and "elapsed" become "Timer_Duration"
    /// and "Timer_Elapsed".
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_Timer(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_Timer";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "duration":
                    color.ResourceName = "Timer_Duration";
                    break;

                case "elapsed":
                    color.ResourceName = "Timer_Elapsed";
                    break;

                case "stroke":
                    color.ResourceName = "Timer_Stroke";
                    break;

                case "inner":
                    color.ResourceName = "Timer_Inner";
                    break;

                case "text":
                    color.ResourceName = "Timer_Text";
                    break;
            }
        }
    }

    /// <summary>
    /// The resource names here do not follow the color names' word order: "link_text" becomes
    /// "InfoPanelPopup_TextLink", and "bg" becomes "InfoPanelPopup_WindowBackground" rather than a
    /// BG ending.
    /// </summary>
    private void UpgradeFrameColorsV1toV2Group_InfoPanelPopup(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_InfoPanelPopup";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "link_text":
                    color.ResourceName = "InfoPanelPopup_TextLink";
                    break;

                case "link_hover":
                    color.ResourceName = "InfoPanelPopup_TextLinkHover";
                    break;

                case "bg":
                    color.ResourceName = "InfoPanelPopup_WindowBackground";
                    break;

                case "shadow":
                    color.ResourceName = "InfoPanelPopup_WindowShadow";
                    break;

                case "name_text":
                    color.ResourceName = "InfoPanelPopup_NameText";
                    break;

                case "bio_text":
                    color.ResourceName = "InfoPanelPopup_BioText";
                    break;
            }
        }
    }

    /// <summary>
    /// The group itself becomes "Group_InfoPanel", but five of its colors receive the same
    /// InfoPanelPopup_ names the popup method assigns, and "title_text" receives "Window_Text".
    /// These strings are repeated literally in each method, so editing one copy does not change the
    /// others.
    /// </summary>
    private void UpgradeFrameColorsV1toV2InfoPanel(IPlayerColorGroupDef playerColorGroupDef)
    {
        playerColorGroupDef.ResourceName = "Group_InfoPanel";

        foreach (var color in playerColorGroupDef.Colors)
        {
            switch (color.Name)
            {
                case "link_text":
                    color.ResourceName = "InfoPanelPopup_TextLink";
                    break;

                case "link_hover":
                    color.ResourceName = "InfoPanelPopup_TextLinkHover";
                    break;

                case "bg":
                    color.ResourceName = "InfoPanelPopup_WindowBackground";
                    break;

                case "shadow":
                    color.ResourceName = "InfoPanelPopup_WindowShadow";
                    break;

                case "name_text":
                    color.ResourceName = "InfoPanelPopup_NameText";
                    break;

                case "title_text":
                    color.ResourceName = "Window_Text";
                    break;
            }
        }
    }
}
