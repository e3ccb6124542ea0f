/*
 * Converts a rich-edit paragraph's tab stops into pixel positions. It returns an empty array when
 * mask bit 0x10 is unset, when the tab array is null or empty, or when any tab value has one of
 * its top eight bits set.
 */
using System;
using Zaldaren.Runtime.InteropServices;
using RectangleI = System.Drawing.Rectangle;

namespace Zaldaren.Text
{
    public static class RichTextTabStopCalculator
    {
        public static int[] CalculateTabStops(PARAFORMAT2 paraFormat)
        {
            if ((0x10 & (int)paraFormat.dwMask) == 0 || paraFormat.rgxTabs == null || paraFormat.rgxTabs.Length < 1)
                return new int[0];
            int[] tabStops = new int[paraFormat.cTabCount];
            for (int index = 0; index < paraFormat.cTabCount; index++)
            {
                if (Has8HighestBitsSet(paraFormat.rgxTabs[index]))
                    return new int[0];
                // Each tab value is converted from twips to pixels and truncated to an int.
                tabStops[index] = (int)Zaldaren.Drawing.DeviceIndependentUnit.Convert(paraFormat.rgxTabs[index]).FromTwips().ToPixels();
            }
            return tabStops;
        }

        private static bool Has8HighestBitsSet(int tabStopValue)
        {
            // The mask is (2^8 - 1) shifted left 24, which selects bits 24 to 31.
            return (tabStopValue & (int)(((long)Math.Pow(2, 8) - 1) << 24)) != 0;
        }




    }
}
