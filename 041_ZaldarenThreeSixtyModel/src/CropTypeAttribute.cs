/*
 * Tags an enum field with a CropType; AllowMultiple lets one field carry several tags, and each
 * value is fixed at construction.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    internal sealed class CropTypeAttribute : Attribute
    {
        private readonly CropType cropType;

        public CropType CropType
        {
            get { return cropType; }
        }

        public CropTypeAttribute(CropType cropType)
        {
            this.cropType = cropType;
        }
    }
}
