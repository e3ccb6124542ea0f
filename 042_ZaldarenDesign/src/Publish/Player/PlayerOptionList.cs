/*
 * XML-mapped option-list control item, written as an "optionlist" element. It holds string
 * attributes and a list of items, looked up by name and appended to through helper methods.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
    [XmlRoot("optionlist")]
    public sealed class PlayerOptionList : PlayerControlOptionItem
    {
        [XmlAttribute("description")]
        public string Description { get; set; }

        [XmlAttribute("ordered")]
        public string Ordered { get; set; }

        [XmlAttribute("grouptype")]
        public string GroupType { get; set; }

        /// <summary>
        /// Plain items serialize as "listitem" elements and custom items as "customlistitem"
        /// elements, both inside "listitems".
        /// </summary>
        [XmlArray("listitems")]
        [XmlArrayItem(typeof(PlayerControlListItem), ElementName = "listitem")]
        [XmlArrayItem(typeof(PlayerControlCustomListItem), ElementName = "customlistitem")]
        public List<PlayerControlListItem> ListItems { get; set; }

        public PlayerOptionList()
        {
        }
        /// <summary>
        /// String attributes are copied directly, while the item list is cloned through
        /// ObjectCloner according to copyOptions.
        /// </summary>
        public PlayerOptionList(PlayerOptionList other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.Description = other.Description;
            this.Ordered = other.Ordered;
            this.GroupType = other.GroupType;

            this.ListItems =
                ObjectCloner.CloneMember(other.ListItems, copyOptions, default(List<PlayerControlListItem>));
        }

        /// <summary>
        /// Matches Name ordinally, so case must match exactly. Returns the first match, or null
        /// when there is no list or no match.
        /// </summary>
        public PlayerControlListItem GetOption(string optionName)
        {
            return this.ListItems?.Find(option => string.Equals(option.Name, optionName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Creates the list on first use. Adding an item with a duplicate name is allowed, but
        /// GetOption will only ever find the first one.
        /// </summary>
        public void AddListItem(PlayerControlListItem playerControlListItem)
        {
            if (this.ListItems == null)
            {
                this.ListItems = new List<PlayerControlListItem>();
            }

            this.ListItems.Add(playerControlListItem);
        }
    }
}
