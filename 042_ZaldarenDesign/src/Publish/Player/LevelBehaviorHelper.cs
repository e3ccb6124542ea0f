/*
 * Converts LevelBehavior values to and from the names given by their XmlEnum attributes. The
 * default is Sequential.
 */
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player
{
	public static class LevelBehaviorHelper
	{
        public static LevelBehavior DefaultLevelBehavior => LevelBehavior.Sequential;

        /// <summary>
        /// The name goes straight to EnumHelper, with no empty-name fallback as in MenuFlowHelper.
        /// </summary>
        public static LevelBehavior FromString(string name)
        {
            return EnumHelper.FromString<LevelBehavior, XmlEnumAttribute>(name);
        }

        /// <param name="value"></param>
        public static string GetString(LevelBehavior value)
        {
            return EnumHelper.GetString<LevelBehavior, XmlEnumAttribute>(value);
        }
	}
}
