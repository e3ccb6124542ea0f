/*
 * Maps each PlayerLinkType value to the eLinkType stored in the PlayerLinkTypeAttribute on its
 * enum field, found through reflection.
 */
using System;
using Zaldaren.Bridgewater.Frame;

namespace Zaldaren.Player
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerLinkTypeAttribute : Attribute
    {
        private eLinkType LinkType { get; set; }

        // ReSharper disable once UnusedMember.Local
        internal PlayerLinkTypeAttribute(eLinkType linkType)
        {
            LinkType = linkType;
        }

        public static eLinkType GetLinkType(PlayerLinkType linkType)
        {
            var temp = (PlayerLinkTypeAttribute[])linkType
                .GetType()
                .GetField(linkType.ToString())
                .GetCustomAttributes(typeof(PlayerLinkTypeAttribute), false);
            // Only the first attribute is read; a value with no attribute makes this index fail.
            return temp[0].LinkType;
        }
    }
}
