/*
 * Models the "control_options" XML: named value types that each list their allowed values, and
 * named option groups. Each value-type getter, such as GetTabPositions or GetNavFlow, goes through
 * GetValuesOfType. That method overwrites each returned value's Description with a localized
 * string when the value's name is a key in FrameDefDescriptionsMap, so it changes the stored
 * values in place. Option lookups walk the groups in list order and return the first exact ordinal
 * match. EnsureCourseOption and GetOrAddOptionGroup create the "courseOptions" group, its list and
 * the option as needed.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player
{
    using Resources = Zaldaren.Design.Properties.Resources;

    [Serializable]
	[XmlRoot("control_options")]
	public sealed class PlayerControlOptions : ICloneable
	{
	    /// <summary>
	    /// Maps value names to localized descriptions with an ordinal comparer, so "Left" does not
	    /// match "left". The static initializer reads the resource strings once, when the type is
	    /// initialized.
	    /// </summary>
	    private static readonly IDictionary<string, string> FrameDefDescriptionsMap = new Dictionary<string, string>(StringComparer.Ordinal) {
            {"left", Resources.OnLeft },
            {"right", Resources.OnRight },
            {"bylanguage", Zaldaren.Resources.Properties.Resources.ByLanguage },
            {"free", Resources.NavFlowFree },
            {"restricted", Resources.NavFlowRestricted },
            {"locked", Resources.NavFlowLocked },
            {"linkleft", Resources.TabPosTopBarLeft },
            {"linkright", Resources.TabPosTopBarRight },
            {"sidebar", Resources.TabPosTopBarSidebar },
            {"remaining", Resources.TimeFormatRemaining },
            {"totalelapsed", Resources.TimeFormatTotalElapsed },
            {"elapsed", Resources.TimeFormatElapsed },
            {"none", Resources.TimeFormatNone },
            {"onbydefault", Resources.OnByDefault },
            {"offbydefault", Resources.OffByDefault },
            {"alwayson", Resources.AlwaysOn }
	    };

        [XmlArray("valuetypes")]
	    [XmlArrayItem(typeof(PlayerControlValueType), ElementName = "type")]
	    public List<PlayerControlValueType> ValueTypes { get; set; }
        [XmlArray("optiongroups")]
	    [XmlArrayItem(typeof(PlayerControlOptionGroup), ElementName = "optiongroup")]
	    public List<PlayerControlOptionGroup> OptionsGroups { get; set; }

        public PlayerControlOptions()
	    {
	        
	    }
        /// <summary>
        /// Clones both lists through CloneMember, so the copy shares no list instances with other.
        /// </summary>
        public PlayerControlOptions(PlayerControlOptions other, CopyOptions copyOptions)
	    {
            ValueTypes = other.ValueTypes.CloneMember(copyOptions);
            OptionsGroups = other.OptionsGroups.CloneMember(copyOptions);
	    }

	    public object Clone()
	    {
	        return ObjectCloner.Clone(this);
	    }

	    public void AddOptionGroup(PlayerControlOptionGroup playerControlOptionGroup)
	    {
	        if (OptionsGroups == null) {
	            OptionsGroups = new List<PlayerControlOptionGroup>();
	        }
	        OptionsGroups.Add(playerControlOptionGroup);
	    }

	    public List<PlayerControlValueTypeValue> GetDisplayPositions()
	    {
	        return GetValuesOfType("display_position");
	    }

        /// <summary>
        /// Collects the values of every value type with this exact name; two value types sharing a
        /// name have their values concatenated. Returns an empty list when ValueTypes is null. The
        /// items are the stored instances, not copies.
        /// </summary>
        private List<PlayerControlValueTypeValue> GetValuesOfType(string value)
        {
            var items = new List<PlayerControlValueTypeValue>();
            if (ValueTypes == null) {
                return items;
            }
            foreach (var valueType in ValueTypes) {
                if (string.Equals(valueType.Name, value, StringComparison.Ordinal))
                {
                    foreach (var valueTypeValue in valueType.Values) {
                        MapFrameDefDescription(valueTypeValue);
                        items.Add(valueTypeValue);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// A value whose name is not in the map keeps the description it was read with.
        /// </summary>
        private void MapFrameDefDescription(PlayerControlValueTypeValue playerControlValue)
	    {
	        if (!FrameDefDescriptionsMap.ContainsKey(playerControlValue.Name)) {
	            return;
	        }
            playerControlValue.Description = FrameDefDescriptionsMap[playerControlValue.Name];
	    }

	    /// <summary>
	    /// Treats a group with null Options as empty and skips option lists. When two groups both
	    /// hold an option named "x", the one in the earlier group is returned.
	    /// </summary>
	    public PlayerControlOption GetOption(string optionName)
	    {
	        if (OptionsGroups == null) {
	            return null;
	        }
	        return OptionsGroups
	            .SelectMany(group => group.Options ?? Enumerable.Empty<PlayerControlOptionItem>())
	            .OfType<PlayerControlOption>()
	            .FirstOrDefault(option => string.Equals(option.Name, optionName, StringComparison.Ordinal));
	    }

        public PlayerControlListItem GetTabPlayerControlListItemByName(string optionName)
        {
            // Returns null when no group has a "tabs" option list; otherwise the first list item
            // with this exact name.
            var optionList = GetOptionListByName("tabs");
            return optionList?.ListItems.Find(item => item != null && string.Equals(item.Name, optionName, StringComparison.Ordinal));
        }

        public PlayerOptionList GetOptionListByName(string name)
	    {
	        // Asks each group in order and returns the first group's match, so an earlier group
	        // shadows later ones with the same list name.
	        foreach (var group in OptionsGroups) {
	            var optionList = group.GetOptionListByName(name);
	            if (optionList != null) {
	                return optionList;
	            }
	        }
	        return null;
	    }

	    public PlayerControlOptionGroup GetOptionGroupByName(string name)
	    {
	        return OptionsGroups?.Find(group => string.Equals(group.Name, name, StringComparison.Ordinal));
	    }

	    public PlayerControlCustomListItem GetCustomListItemByName(PlayerOptionList tabslist, string name)
	    {
	        if (tabslist == null) {
	            return null;
	        }
	        // Gives null when there is no match or when the matching item is not a
	        // PlayerControlCustomListItem, because of the "as" cast.
	        return tabslist.ListItems.Find(item => string.Equals(item.Name, name, StringComparison.Ordinal)) as PlayerControlCustomListItem;
	    }

	    public PlayerControlOptionGroup GetCourseOptionGroup()
	    {
            return GetOptionGroupByName("courseOptions");
	    }

	    public List<PlayerControlValueTypeValue> GetCustomLinkValidGroups(out string DefaultGroup)
	    {
	        // The tab positions come from GetValuesOfType, so their descriptions are already
	        // mapped.
	        var groups = GetTabPositions();
	        var tabsOptionList = GetOptionListByName("tabs");
	        var customLinkTab = GetCustomListItemByName(tabsOptionList, "customlink");
	        DefaultGroup = string.Empty;
            if (customLinkTab != null) {
	            DefaultGroup = customLinkTab.DefaultGroup;
                // ValidGroups is a '|'-separated list of tab position names. For example,
                // "linkleft|sidebar" with tab positions linkleft, linkright and sidebar returns
                // linkleft and sidebar, in tab_position order.
                var options = customLinkTab.ValidGroups.Split('|');
	            return groups.FindAll(tabpos => Array.IndexOf(options, tabpos.Name) != -1);
	        }
	        // No "customlink" tab gives an empty list, and DefaultGroup stays empty.
	        return new List<PlayerControlValueTypeValue>();
	    }

	    public PlayerControlOption EnsureCourseOption(string optionName)
	    {
	        var optionGroup = GetOrAddOptionGroup("courseOptions");
            // Creates the group's list before the lookup, so the Add below cannot meet a null list
            // even for a newly created group.
            optionGroup.Options ??= new List<PlayerControlOptionItem>();
	        var option = optionGroup.GetOptionByName(optionName);
	        if (option == null) {
	            optionGroup.Options.Add(option = new PlayerControlOption() { Name = optionName });
	        }
	        return option;
	    }

	    public PlayerControlOptionGroup GetOrAddOptionGroup(string name)
	    {
	        var optionGroup = GetOptionGroupByName(name);
	        if (optionGroup == null) {
	            optionGroup = new PlayerControlOptionGroup() { Name = name };
                AddOptionGroup(optionGroup);
	        } 
            return optionGroup;
	    }

        /// <summary>
        /// Resolves "bylanguage" to "right" for a right-to-left language and to "left" otherwise.
        /// When the output is combined into one folder, "bylanguage" is passed through unchanged.
        /// Every other value, such as "left", is returned as is.
        /// </summary>
        public static string GetSidebarPosition(PlayerControlOption playerControlOption, ILanguage language, bool isCombinedIntoOneFolder)
        {

            if (playerControlOption.Value == "bylanguage") {
                if (isCombinedIntoOneFolder)
                {
                    return "bylanguage";
                }
                return language.IsRightToLeft ? "right" : "left";
            }
            return playerControlOption.Value;
        }

        public List<PlayerControlValueTypeValue> GetTabPositions()
        {
            return GetValuesOfType("tab_position");
        }

        public List<PlayerControlValueTypeValue> GetTimeFormat()
        {
            return GetValuesOfType("time_format");
        }

        public List<PlayerControlValueTypeValue> GetAutoOnOptions()
        {
            return GetValuesOfType("auto_on_options");
        }

        public List<PlayerControlValueTypeValue> GetNavFlow()
        {
            return GetValuesOfType("nav_flow");
        }
    }
}
