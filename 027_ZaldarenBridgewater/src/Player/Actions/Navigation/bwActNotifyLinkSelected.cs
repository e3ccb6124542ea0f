/*
 * Serializable action carrying a single id, written as the id XML attribute, with equality and
 * hashing based on that id. It derives from bwAction directly rather than from bwActNavigation.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Player Action for NotifyLinkSelected, which has the player
	/// notify the parent HTML wrapper of a link selected.
	/// </summary>
	public sealed class bwActNotifyLinkSelected : bwAction
	{
        public const string XML_NODE_NAME = "notifylinkselected";
        /// <summary>
        /// Starts empty, so an element with no id attribute gives an empty id rather than null.
        /// </summary>
        private string m_strId = "";

		public bwActNotifyLinkSelected()
            : base()
		{
		}

        public bwActNotifyLinkSelected(string strId)
            : base()
		{
            m_strId = strId;
		}

        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActNotifyLinkSelected;
            if (objOther == null)
                return false;

            var bEqual = ((Id == objOther.Id));

            return bEqual;
        }

        public override int GetHashCode()
        {
            // Relies on Id being non-null.
            return (Id.GetHashCode());
        }
	}
}
