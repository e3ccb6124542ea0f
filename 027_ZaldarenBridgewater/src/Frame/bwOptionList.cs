/*
 * A named option whose content is an ordered list of bwOptionListItem entries, written as listitem
 * elements under listitems. The list is created in the constructor, so AddListItem appends
 * directly and returns the item for further setup.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwOptionList : bwOptionBase
    {
        public const string XML_NODE_NAME = "optionlist";

        private List<bwOptionListItem> m_lItems;
        
        public bwOptionList()
        {
            m_lItems = new List<bwOptionListItem>();
        }

        /// <summary>
        /// Chaining to this() creates the item list before the inherited name field is set.
        /// </summary>
        public bwOptionList(string strName) : this()
        {
            m_strName = strName;
        }

        public bwOptionListItem AddListItem(bwOptionListItem oListItem)
        {
            this.m_lItems.Add(oListItem);

            return oListItem;
        }

        /// <summary>
        /// Builds the item from name, value and group in that order. For example, ("Red", "1", "g")
        /// gives an item named Red with value 1 in group g.
        /// </summary>
        public bwOptionListItem AddListItem(string strName, string strValue, string strGroup)
        {
            return this.AddListItem(new bwOptionListItem(strName, strValue, strGroup));
        }

        [XmlArray("listitems")]
        [XmlArrayItem(typeof(bwOptionListItem), ElementName = "listitem")]
        public List<bwOptionListItem> OptionListItems
        {
            set { m_lItems = value; }
            get { return m_lItems; }
        }

    }
}
