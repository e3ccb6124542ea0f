/*
 * Converts LevelRestriction values to and from the names given by their XmlEnum attributes. The
 * default is Locked.
 */
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player
{
	public static class LevelRestrictionHelper
	{
        public static LevelRestriction DefaultLevelRestriction => LevelRestriction.Locked;

        /// <summary>
        /// The name is passed straight to EnumHelper, with no fallback for an empty or null name.
        /// </summary>
        public static LevelRestriction FromString(string name)
        {
            return EnumHelper.FromString<LevelRestriction, XmlEnumAttribute>(name);
        }

        /// <param name="value"></param>
        public static string GetString(LevelRestriction value)
        {
            return EnumHelper.GetString<LevelRestriction, XmlEnumAttribute>(value);
        }
	}
}
