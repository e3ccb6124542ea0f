/*
 * Maps each SeekMode value, Automatically, Yes or No, to its localized description; any other
 * value, such as a cast integer, falls out of the switch and throws ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class SeekModeInfo
    {
        public static String GetDescription(this SeekMode seekMode)
        {
            switch (seekMode)
            {
                case Zaldaren.DataModel.Enums.SeekMode.Automatically:
                    return Resources.SeekModeAutomatically;

                case Zaldaren.DataModel.Enums.SeekMode.Yes:
                    return Resources.SeekModeYes;

                case Zaldaren.DataModel.Enums.SeekMode.No:
                    return Resources.SeekModeNo;
            }
            throw new ArgumentOutOfRangeException("seekMode");
        }
    }
}
