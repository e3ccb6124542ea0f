/*
 * Reads metadata off CropType members by reflection: file name, maximum thumbnail dimension, and
 * the Description text used as a file name suffix. Each finds the field named by the value's
 * ToString and takes the first matching attribute; First throws if the member lacks one.
 */
using System.ComponentModel;
using System.Linq;

namespace Zaldaren.ThreeSixty.Model
{
    public static class CropTypeExtensions
    {
        public static string GetFileName(this CropType cropType)
        {
            // A value that is not a named member, such as a cast integer, has no field of that
            // name, so GetField returns null and the chain throws.
            return cropType.GetType().GetField(cropType.ToString()).GetCustomAttributes(typeof (FileNameAttribute), false).OfType<FileNameAttribute>().First().FileName;
        }

        public static int GetMaxThumbnailDimension(this CropType cropType)
        {
            return cropType.GetType().GetField(cropType.ToString()).GetCustomAttributes(typeof(MaxThumbnailDimensionAttribute), false).OfType<MaxThumbnailDimensionAttribute>().First().Dimension;
        }

        public static string GetFileNameSuffix(this CropType cropType)
        {
            return cropType.GetType().GetField(cropType.ToString()).GetCustomAttributes(typeof (DescriptionAttribute), false).OfType<DescriptionAttribute>().First().Description;
        }
    }
}
