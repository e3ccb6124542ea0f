/*
 * Converts the tab stops of a PARAFORMAT2 into pixel positions, returning an empty array when the
 * mask lacks tab stops or the list is null or empty.
 */
using System;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text.RichText
{
    public static class RichTextTabStopCalculator
    {
        public static int[] CalculateTabStops(PARAFORMAT2 paraFormat)
        {
            if ((paraFormat.dwMask & ParaFormatMask.TabStops) == 0 || paraFormat.rgxTabs == null || paraFormat.rgxTabs.Length < 1)
            {
                return Array.Empty<int>();
            }

            var tabStops = new int[paraFormat.cTabCount];
            for (var i = 0; i < paraFormat.cTabCount; i++)
            {
                // A single value with any bit set in its top byte discards the whole list, not
                // only that stop.
                if (Has8HighestBitsSet(paraFormat.rgxTabs[i]))
                {
                    return Array.Empty<int>();
                }

                // Values are twips and are truncated to whole pixels.
                tabStops[i] = (int)DeviceIndependentUnit.Convert(paraFormat.rgxTabs[i]).FromTwips().ToPixels();
            }

            return tabStops;
        }

        private static bool Has8HighestBitsSet(int tabStopValue) => (tabStopValue & 0xFF000000) != 0;
    }
}
