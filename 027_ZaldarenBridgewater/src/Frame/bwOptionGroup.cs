/*
 * Names a group of option entries. One ordered list can mix bwOption and bwOptionList items,
 * written as option or optionlist elements under options. The list is created in the constructor,
 * so the Add methods append without a null check. If null is assigned through Options, the next
 * Add call throws NullReferenceException.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwOptionGroup : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "optiongroup";

        private string m_strName = "";
        private List<bwOptionBase> m_lOptions;

        public bwOptionGroup()
        {
            // Creating the list here means a new group always has an empty, non-null Options list.
            this.m_lOptions = new List<bwOptionBase>();
        }

        /// <summary>
        /// Chaining to this() makes sure the list exists before the name is set.
        /// </summary>
        public bwOptionGroup(string strName)
            : this()
        {
            m_strName = strName;
        }

        /// <summary>
        /// Both kinds of entry share one list, so their relative order of addition is the order
        /// they are written in.
        /// </summary>
        public bwOption AddOption(bwOption oOption)
        {
            this.m_lOptions.Add(oOption);
            return oOption;
        }

        public bwOption AddOption(string strName, string strValue) {
            return this.AddOption(new bwOption(strName, strValue));
        }

        public bwOptionList AddOptionList(bwOptionList oOption)
        {
            this.m_lOptions.Add(oOption);
            return oOption;
        }

        /// <summary>
        /// Adds an empty list with only a name. Items are added afterwards through the returned
        /// bwOptionList.
        /// </summary>
        public bwOptionList AddOptionList(string strName)
        {
            return this.AddOptionList(new bwOptionList(strName));
        }

        [XmlAttribute("name")]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }

        /// <summary>
        /// The two item mappings let XmlSerializer pick the element name from each entry's runtime
        /// type.
        /// </summary>
        [XmlArray("options")]
        [XmlArrayItem(typeof(bwOption), ElementName = "option")]
        [XmlArrayItem(typeof(bwOptionList), ElementName = "optionlist")]
        public List<bwOptionBase> Options
        {
            set { m_lOptions = value; }
            get { return m_lOptions; }
        }
    }
}
