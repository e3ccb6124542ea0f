/*
 * Attaches volume levels to SoundVolume enum fields and reads them back by reflection.
 * GetSoundVolume looks up the field named after the value and returns its first
 * SoundVolumeAttribute, or null when the field has none.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.Design.Shapes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SoundVolumeAttribute:DescriptionAttribute
    {
        private readonly int level = 100;
        public int Level
        {
            get
            {
                return level;
            }
        }
        private readonly int levellow =100;
        public int LevelLow
        {
            get
            {
                return levellow;
            }
        }
        private readonly int levelhigh = 100;
        public int LevelHigh
        {
            get
            {
                return levelhigh;
            }
        }
        public SoundVolumeAttribute(int level, int levellow, int levelhigh):base(string.Empty)
        {
            this.level = level;
            this.levellow = levellow;
            this.levelhigh = levelhigh;
        }

        public static SoundVolumeAttribute GetSoundVolume(SoundVolume volume)
        {
            // A value with no named field, such as an unnamed number cast to SoundVolume, gives a
            // null field, and the next line then throws.
            var fi = volume.GetType().GetField(volume.ToString());
            var attributes = (SoundVolumeAttribute[])fi.GetCustomAttributes(typeof(SoundVolumeAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
