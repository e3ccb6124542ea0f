/*
 * Converts MenuFlow values to and from their XmlEnum names. A null or empty name gives None.
 */
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player
{
	public static class MenuFlowHelper
	{
        public static MenuFlow DefaultMenuFlow => MenuFlow.None;

        public static MenuFlow FromString(string name)
        {
            // A null or empty name never reaches EnumHelper; it returns the default None instead.
            if (!string.IsNullOrEmpty(name))
            {
                return EnumHelper.FromString<MenuFlow, XmlEnumAttribute>(name);
            }
            return DefaultMenuFlow;
        }

        /// <param name="value"></param>
        public static string GetString(MenuFlow value)
        {
            return EnumHelper.GetString<MenuFlow, XmlEnumAttribute>(value);
        }
	}
}
