/*
 * Describes a player's closed-caption look (font, size, placement, colours, shadow and a sample
 * text from resources) as one set of named values. GetJson serializes that set as a JSON object
 * for the preview, and AddCcOptions adds the same values as a "ccOptions" group to a
 * bwControlOptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    internal static class ClosedCaptionsOptionsPreviewJsonGenerator
    {
        internal static string GetJson(IPlayerData playerData)
        {
            // The dictionary becomes one JSON object whose seven keys match those used by
            // AddCcOptions.
            return JsonSerializer.Serialize(GetProperties(playerData));
        }

        /// <summary>
        /// Each value is turned into a string with ToString, so helper results become their string
        /// form inside the option group.
        /// </summary>
        internal static void AddCcOptions(bwControlOptions controlOptions, IPlayerData playerData)
        {
            var properties = GetProperties(playerData);

            // Create a group "ccOptions" and add each item as an option
            controlOptions.OptionGroups.Add(new bwOptionGroup("ccOptions")
            {
                Options = properties
                    .Select(p => new bwOption(p.Key, p.Value.ToString()))
                    .Cast<bwOptionBase>()
                    .ToList()
            });
        }

        /// <summary>
        /// Colours pass through ClosedCaptionsColorHelper.ToHexString, and placement and text
        /// shadow through their helpers' GetPlayerObject.
        /// </summary>
        static Dictionary<string, object> GetProperties(IPlayerData playerData)
        {
            return new Dictionary<string, object>
            {
                { "font", playerData.ClosedCaptionsFontName },
                { "size", playerData.CaptionFontScalingPercentage },
                { "placement", ClosedCaptionsPlacementHelper.GetPlayerObject(playerData.ClosedCaptionsPlacement) },
                { "backgroundColor", ClosedCaptionsColorHelper.ToHexString(playerData.ClosedCaptionsBackgroundColor) },
                { "color", ClosedCaptionsColorHelper.ToHexString(playerData.ClosedCaptionsForegroundColor) },
                { "text", Zaldaren.Design.Properties.Resources.ClosedCaptionsPreviewText },
                { "textShadow", ClosedCaptionsTextShadowHelper.GetPlayerObject(playerData.ClosedCaptionsTextShadow) }
            };
        }
    }
}
