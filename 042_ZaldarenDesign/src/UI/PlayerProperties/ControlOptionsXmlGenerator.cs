/*
 * Builds preview forms of a player's control options: an XML fragment from a rebuilt
 * PlayerControlOptions, or a JSON string from a bwControlOptions. Both paths walk
 * playerData.ControlOptions group by group. List options are rebuilt from the player's links,
 * sorted for each tab position in the frame defaults, with PlayerFrameLink entries converted by
 * CustomLinkFactory. Other options are carried over. The JSON path also localizes the title,
 * replaces the stored caption group with one from ClosedCaptionsOptionsPreviewJsonGenerator,
 * flattens nested options, overrides some values, and may add a logo placeholder before
 * serializing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Xml;
using Newtonsoft.Json;
using Resources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.UI.PlayerProperties
{
    internal static class ControlOptionsXmlGenerator
    {
        /// <summary>
        /// Element name passed to CreateXmlFragment for the option groups.
        /// </summary>
        const string GroupOptions = "optionsgroup";
        #region Public Methods

        internal static string GetControlOptionsXmlForPreview(IPlayerData playerData)
        {
            // Unlike the JSON path, this keeps any stored ccOptions group and nested options, and
            // applies no title or value overrides.
            return GetControlOptionsForPreview(playerData).OptionsGroups.CreateXmlFragment(GroupOptions);
        }

        internal static string GetControlOptionsJsonForPreview(IPlayerData playerData)
        {
            bwControlOptions cOptions = new bwControlOptions();

            // The title edit below is made on the object returned by Clone rather than directly on
            // playerData.ControlOptions.
            PlayerControlOptions frameCloned = (PlayerControlOptions)playerData.ControlOptions.Clone();

            if (ProjectProvider.Current.IsMultiLanguageProject)
            {
                var titleOption = frameCloned.GetOption("title_enabled");
                if (titleOption != null)
                {
                    // Only in multi-language projects and only when a title_enabled option exists.
                    // The display language's title is HTML-encoded into title_text, which
                    // GetOrAddOption creates if it is absent.
                    titleOption.GetOrAddOption("title_text").Value= HttpUtility.HtmlEncode(playerData.GetTitleForLanguage(ProjectProvider.Current.Languages.DisplayLanguage, true));
                }
            }

            // The stored caption group is skipped here because AddCcOptions below adds a freshly
            // built one, so ccOptions appears once.
            foreach (var group in frameCloned.OptionsGroups)
            {
                // Exclude captio options for now, we add them to the prview later.
                if (group.Name == "ccOptions") continue;
                
                bwOptionGroup currentGroup = new bwOptionGroup(group.Name);
                cOptions.OptionGroups.Add(currentGroup);

                foreach (var opt in group.Options)
                {
                    // Process the links
                    var list = opt as PlayerOptionList;
                    if (list != null)
                    {
                        // The list option becomes a bwOptionList in the same group and is filled
                        // from the player's links, not from the stored list items.
                        var listOpt = new bwOptionList(list.Name);
                                    
                        currentGroup.AddOptionList(listOpt);

                        // Sorted links are appended tab position by tab position, so the list
                        // holds every tab's links in the order GetTabPositions returns them.
                        foreach (PlayerControlValueTypeValue item in playerData.FrameDefaultData.ControlOptions.GetTabPositions())
                        {
                            foreach (var link in PlayerLinkSorter.Sort(list, playerData.Links.Items, item.Name))
                            {
                                // A sorted entry is either a built-in list item, copied by name,
                                // value and group, or a PlayerFrameLink converted through
                                // CreatePlayerListItem. Other types are dropped.
                                var playerItem = link as PlayerControlListItem;
                                if (playerItem != null) {
                                    listOpt.AddListItem(new bwOptionListItem(playerItem.Name, playerItem.Value, playerItem.Group));
                                }

                                var linkItem = link as PlayerFrameLink;
                                if (linkItem != null) {
                                   var playerListItem = CustomLinkFactory.CreatePlayerListItem(linkItem);
                                   var optionListItem = new bwOptionListItem(playerListItem.Name, playerListItem.Value, playerListItem.Group);

                                    // Copies the custom item's properties, such as its
                                    // HTML-encoded title, onto the option list item.
                                    var props = playerListItem.Properties;
                                    if (props != null)
                                    {
                                        foreach (var property in props)
                                        {
                                            optionListItem.AddProperty(property.Name, property.Value);
                                        }
                                    }
                                    listOpt.AddListItem(optionListItem);
                                }
                            }
                        }
                        // Moves to the next option so the list is not also tested as a
                        // PlayerControlOption.
                        continue;
                    }

                    PlayerControlOption option = opt as PlayerControlOption;
                    if (option != null)
                    {
                        ProcessOptionForJson(option, currentGroup);
                    }
                }
            }

            // Added after the loop, so the caption group comes after every stored group. The logo
            // placeholder is then checked against the finished groups.
            ClosedCaptionsOptionsPreviewJsonGenerator.AddCcOptions(cOptions, playerData);
            SetupLogoPlaceholder(cOptions, playerData);
            
            
            // Serialize to json
            bwControlOptionsJsonConverter converter = new bwControlOptionsJsonConverter();
            JsonSerializer serializer = new JsonSerializer();
            StringBuilder sb = new StringBuilder();
            // The converter writes into sb through the writer, and sb is read only after the using
            // block has ended.
            using (JsonTextWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                converter.WriteJson(writer, cOptions, serializer);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Children are added to the same group as their parent, not nested, in depth-first order.
        /// A parent A with children B and C yields A, B, C.
        /// </summary>
        private static void ProcessOptionForJson(PlayerControlOption opt, bwOptionGroup parentGroup)
        {
            parentGroup.AddOption(new bwOption(opt.Name, GetJsonOptionValue(opt)));

            // If this option has children, process them recursively
            if (opt.Options?.Any() == true)
            {
                foreach (var childOpt in opt.Options)
                {
                    ProcessOptionForJson(childOpt, parentGroup);
                }
            }
        }
        
        private static void SetupLogoPlaceholder(bwControlOptions controlOptions, IPlayerData playerData)
        {
            // Applies only to the "classic" player type.
            if (playerData.PlayerType != "classic") return;
            
            var group = controlOptions.OptionGroups.FirstOrDefault(g => g.Name == "sidebaroptions");

            var logoEnabledOption = group?.Options.FirstOrDefault(o => o.Name == "logo_enabled") as bwOption;

            // Returns unless the sidebaroptions group exists and its logo_enabled value is exactly
            // the string "true".
            if (logoEnabledOption?.Value != "true")
            {
                return;
            }
            
            var logoUrlOption = group.Options.Find(o => o.Name == "logo_url") as bwOption;
            var html5LogoUrlOption = group.Options.Find(o => o.Name == "html5_logo_url") as bwOption;

            // The placeholder is added only when logo_url has a value but html5_logo_url is empty.
            // Its text is the logo asset name uppercased in the current UI culture.
            if (!string.IsNullOrEmpty(logoUrlOption?.Value))
            {
                if (string.IsNullOrEmpty(html5LogoUrlOption?.Value))
                {
                    group.AddOption(new bwOption("logoPlaceholderText", Zaldaren.Design.Properties.Resources.LogoAssetName.ToUpper(CultureInfo.CurrentUICulture)));
                    return;
                }            
            }
        }

        /// <summary>
        /// Returns the value sent to the preview, which can differ from the stored one.
        /// </summary>
        private static string GetJsonOptionValue(PlayerControlOption opt)
        {
            switch (opt.Name)
            {
                case "time_enabled":
                    // The preview always gets "false" for time_enabled, whatever is stored:
                    // "False" lowercased.
                    return false.ToString().ToLowerInvariant();
                // Without localization this falls through to the stored value.
                case "sidebarpos":
                    // With localization available, the sidebar side depends on language, so the
                    // display language's value is used.
                    if (Features.Localization.IsAvailable())
                    {
                        // For preview, not editing, so just grab the current default language.
                        return PlayerControlOptions.GetSidebarPosition(opt, ProjectProvider.Current.Languages.DisplayLanguage, isCombinedIntoOneFolder: false);
                    }
                    break;
            }
            return opt.Value;
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Mirrors the JSON walk: same group names and links rebuilt per tab position. Non-list
        /// options are added as they are, without flattening.
        /// </summary>
        private static PlayerControlOptions GetControlOptionsForPreview(IPlayerData playerData)
        {
            PlayerControlOptions cOptions = new PlayerControlOptions();

            foreach (var group in playerData.ControlOptions.OptionsGroups)
            {
                PlayerControlOptionGroup currentGroup = new PlayerControlOptionGroup {Name = group.Name};
                cOptions.AddOptionGroup(currentGroup);

                foreach (var opt in group.Options)
                {
                    // Process the links
                    var list = opt as PlayerOptionList;
                    if (list != null)
                    {
                        // An empty list with the same name replaces the stored one, then receives
                        // the sorted links.
                        PlayerOptionList link0 = new PlayerOptionList {Name = list.Name};
                        currentGroup.AddOption(link0);

                        foreach (PlayerControlValueTypeValue item in playerData.FrameDefaultData.ControlOptions.GetTabPositions())
                        {
                            foreach (var link in PlayerLinkSorter.Sort(list, playerData.Links.Items, item.Name))
                            {
                                var playerItem = link as PlayerControlListItem;
                                if (playerItem != null) {
                                    link0.AddListItem(playerItem);
                                }

                                var linkItem = link as PlayerFrameLink;
                                if (linkItem != null) {
                                    link0.AddListItem(CustomLinkFactory.CreatePlayerListItem(linkItem));
                                }
                            }
                        }
                        continue;
                    }

                    PlayerControlOption option = opt as PlayerControlOption;
                    if (option != null)
                    {
                        currentGroup.AddOption(option);
                    }
                }
            }

            return cOptions;
        }
        #endregion

    }
}
