/*
 * Holds one named group of player options read from an "optiongroup" XML element. Its Options list
 * mixes plain options and option lists, told apart by the element names "option" and "optionlist".
 * Each lookup filters by runtime type and matches names ordinally, so an option and an option list
 * can share a name without clashing. Options can stay null until the first add, because AddOption
 * and GetOrAddOption create the list lazily.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
	[XmlRoot("optiongroup")]
	[XmlType("optiongroup")]
	public sealed class PlayerControlOptionGroup
	{
		[XmlAttribute("name")]
		public string Name { get; set; }
		[XmlAttribute("description")]
		public string Description { get; set; }
		[XmlArray("options")]
		[XmlArrayItem(typeof(PlayerControlOption), ElementName = "option")]
		[XmlArrayItem(typeof(PlayerOptionList), ElementName = "optionlist")]
		public List<PlayerControlOptionItem> Options { get; set; }

        /// <summary>
        /// Filters Options down to the option lists, so it is empty if Options is null; the result is
        /// a new list, and adding to it does not change Options.
        /// </summary>
        [XmlIgnore]
        public List<PlayerOptionList> OptionLists {
            get {
                var lists = new List<PlayerOptionList>();
                if (Options == null) {
                    return lists;
                }
                foreach (var option in Options) {
                    if (option is PlayerOptionList) {
                        lists.Add(option as PlayerOptionList);
                    }
                }
                return lists;
            }
        }

		public PlayerControlOptionGroup ()
		{
	
		}

		/// <summary>
		/// Reads other's members directly, so other must not be null; Options is cloned through
		/// CloneMember rather than shared.
		/// </summary>
		public PlayerControlOptionGroup (PlayerControlOptionGroup other, CopyOptions copyOptions)
		{
			Name = other.Name;
			Description = other.Description;
		    Options = other.Options.CloneMember(copyOptions);
		}

	    public PlayerOptionList GetOptionListByName(string name)
	    {
	        // Like GetOptionByName this returns null when the Options list is null. Names match
	        // ordinally, so case matters.
	        return Options?.Find(option => option is PlayerOptionList && string.Equals(option.Name, name, StringComparison.Ordinal)) as PlayerOptionList;
	    }

        public PlayerControlOption GetOptionByName(string name)
        {
            // Returns the first PlayerControlOption whose name matches exactly; a PlayerOptionList
            // with the same name is skipped. Returns null when Options is null or nothing matches.
            return Options?.Find(option => option is PlayerControlOption && string.Equals(option.Name, name, StringComparison.Ordinal)) as PlayerControlOption;
        }

	    public PlayerControlOption GetOrAddOption(string optionName)
	    {
	        // On a miss a new option with only Name set is appended, so later calls with the same
	        // name return that same instance.
	        var option = GetOptionByName(optionName);
	        if (option == null) {
	            option = new PlayerControlOption(){Name = optionName};
	            AddOption(option);
	        } 
            return option;
        }

	    public void AddOption(PlayerControlOptionItem playerControlOption)
	    {
	       // Creating the list here lets a group deserialized without an "options" element still
	       // accept options.
	       if (Options == null) {
               Options = new List<PlayerControlOptionItem>();
            }
            Options.Add(playerControlOption);
        }
	}
}
