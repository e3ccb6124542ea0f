using System;
using System.Windows.Forms;

namespace Zaldaren.Common.Video.Encoding
{
    /// <summary> Class for converting one datatype to another </summary>
    class TypeToUIConverter
    {
        /// <summary>
        /// Fill a particular combo with all possible choices from a given Enum
        /// </summary>
        /// <param name="combo">ComboBox to fill</param>
        /// <param name="myEnum">Enum containing values</param>
        /// <param name="excludeItems">Descriptions to leave out of the combo</param>
        public static void FillComboWithEnum(ComboBox combo, Type myEnum, string excludeItems)
        {
            combo.Items.Clear();

            //Get a string collection containing all the possible values
            //of the Enum stated
            String[] types = Enum.GetNames(myEnum);

            String strItem;

            //Iterate through this collection, outputting it to the combo
            for (int i = 0; i <= types.GetUpperBound(0); i++)
            {
                //Get all possible values of this Enum and then
                //convert these to their description values
                strItem = TypeToUIConverter.GetDescription((Enum)Enum.Parse(myEnum, types[i]));

                // excludeItems is matched as a substring, so any description found anywhere inside
                // it is left out, not just exact whole entries.
                if (String.IsNullOrEmpty(excludeItems) || !excludeItems.Contains(strItem))
                {
                    combo.Items.Add(strItem);
                }


            }
        }

        /// <summary>
        /// Method to get the description for a Enum Type.  This assumes that the Enum has a
        /// Description attribute.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetDescription(Enum value)
        {
            // value must be a named member of its Enum; for an undefined or combined value there
            // is no field of that name and the next line fails.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                // Members without a Description attribute show their member name instead.
                return value.ToString();
            }
        }

        /// <summary>
        /// Method to convert the description back to the Enum.
        /// </summary>
        /// <param name="enumType"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static Enum GetValue(Type enumType, String description)
        {
            //Get a string collection containing all the possible values
            //of the Enum stated
            String[] types = Enum.GetNames(enumType);

            String strItem;

            //Iterate through this collection, looking for the matching description
            for (int i = 0; i <= types.GetUpperBound(0); i++)
            {
                //Get all possible values of this Enum and then
                //convert these to their description values
                strItem = TypeToUIConverter.GetDescription((Enum)Enum.Parse(enumType, types[i]));
                // Match is exact and case-sensitive; if two members share a description, the first
                // name returned by Enum.GetNames wins.
                if (strItem == description)
                {
                    return (Enum)Enum.Parse(enumType, types[i]);
                }
            }

            // No member has this description, so callers must handle a null result.
            return null;
        }

        public static string TimeToString(float timeMilliseconds, float durationMilliseconds, bool truncateMilliseconds)
        {
            string timeString = string.Empty;

            // Each part is the whole count of that unit with larger units removed, e.g. 3725400 ms
            // gives 1 h, 2 min, 5 s and 400 ms, shown as hundredths "40".
            long seconds = (long)(timeMilliseconds / 1000) % 60;
            long minutes = (long)(timeMilliseconds / (1000 * 60)) % 60;
            // Hours wrap at 24, so positions of a day or more lose whole days.
            long hours = (long)(timeMilliseconds / (1000 * 60 * 60)) % 24;

            //float free miliSeconds
            long miliSeconds = (long)decimal.Remainder((long)timeMilliseconds, 1000);
            //2 decimial points worth of precision
            miliSeconds /= 10;

            //check the video length so we know how to display video (hh:mm:ss)
            long durationHours = (long)(durationMilliseconds / (1000 * 60 * 60)) % 24;
            // The display format depends on the clip duration, not on the position, so every
            // position in one clip uses the same format.
            long durationMinutes = (long)(durationMilliseconds / (1000 * 60)) % 60;

            //without double rounding to .9+s is displayed as .0
            long totalSeconds = (long)Math.Round(timeMilliseconds / 1000) % 60;

            //duration is at least 1 hour
            if (durationHours > 0)
            {
                // Hours are not zero-padded, e.g. "1:02:05".
                timeString = string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds);
            }
            //duration is more than a minute
            else if (durationMinutes > 0)
            {
                if (truncateMilliseconds)
                {
                    // totalSeconds is rounded rather than truncated, so 5960 ms shows as 6 s
                    // instead of 5.
                    timeString = string.Format("{0:00}:{1:00}", (long)Math.Round(timeMilliseconds / 1000) / 60 % 60, totalSeconds);
                }
                else
                {
                    timeString = string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, miliSeconds);
                }
            }
            else
            {
                // Clips under a minute show only seconds and hundredths, e.g. "05.40".
                timeString = string.Format("{0:00}.{1:00}", seconds, miliSeconds);
            }

            return timeString;
        }
    }
}
