/*
 * Turns a player frame link into a "customlink" list entry for player options. The entry's value
 * is the link's Checked flag as a boolean string, and its group is the link's alignment.
 */
using System.Collections.Generic;
using System.Web;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    internal static class CustomLinkFactory
    {
        public const string PropertyNameCustomlink = "customlink";
        const string PropertyNameTitle = "title";
        const string PropertyNameData = "data";
        const string PropertyNameIgnoreSlideLock = "ignoreSlideLock";
        const string PropertyNameTranslationId = "translationId";
        
        /// <summary>
        /// Builds the full entry. The title is the HTML-encoded link argument, data holds the link
        /// Id, and ignoreSlideLock is a boolean string.
        /// </summary>
        public static bwOptionListItem CreateOptionListItem(PlayerFrameLink playerFrameLink, string link)
        {
            var item = new bwOptionListItem(PropertyNameCustomlink, BridgeWaterValueHelper.GetBooleanString(playerFrameLink.Checked), playerFrameLink.Alignment);
            item.AddProperty(PropertyNameTitle, HttpUtility.HtmlEncode(link) );
            item.AddProperty(PropertyNameData, playerFrameLink.Id);
            item.AddProperty(PropertyNameIgnoreSlideLock, BridgeWaterValueHelper.GetBooleanString(playerFrameLink.IgnoreSlideLock));

            if (Features.Localization.IsAvailable())
            {
                // The link Id is reused as the translation id, but only when localization is
                // available.
                item.AddProperty(PropertyNameTranslationId, playerFrameLink.Id);
            }

            return item;
        }

        /// <summary>
        /// Lighter form used by the control-options preview: its only property is the title, taken
        /// from the link's own Link and HTML-encoded.
        /// </summary>
        public static PlayerControlCustomListItem CreatePlayerListItem(PlayerFrameLink playerFrameLink)
        {
            return new PlayerControlCustomListItem
            {
                Name = PropertyNameCustomlink,
                Value = BridgeWaterValueHelper.GetBooleanString(playerFrameLink.Checked),
                Group = playerFrameLink.Alignment,
                Properties = new List<PlayerControlCustomListItemProperty>
                {
                    new PlayerControlCustomListItemProperty { Name = PropertyNameTitle, Value = HttpUtility.HtmlEncode(playerFrameLink.Link) }
                }
            };
        }
    }
}
