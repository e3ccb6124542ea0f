using System;
using System.ComponentModel;

namespace Dalretro.Audio
{
    /// <summary>
    /// The DriverDetails structure describes the features of an ACM driver.
    /// </summary>
    [Description("The DriverDetails structure describes the features of an ACM driver.")]
    public struct DriverDetails : IComparable
    {
        /// <summary>
        /// Version of the ACM for which this driver was compiled.  The
        /// version number is a hexadecimal number in the format
        /// 0xAABBCCCC, where AA is the major version number, BB is the
        /// minor version number, and CCCC is the build number.  The
        /// version parts (major, minor, and build) should be displayed
        /// as decimal numbers.
        /// </summary>
        [Description("Version of the ACM for which this driver was compiled. The version number is a hexadecimal number in the format 0xAABBCCCC, where AA is the major version number, BB is the minor version number, and CCCC is the build number. The version parts (major, minor, and build) should be displayed as decimal numbers.")]
        public Int32 Acm;
        /// <summary>
        /// Version of the driver.
        /// </summary>
        [Description("Version of the driver.")]
        public string DriverVersion;
        /// <summary>
        /// Support flags for the driver.
        /// </summary>
        [Description("Support flags for the driver.")]
        public Int32 Support;
        /// <summary>
        /// Number of unique format tags supported by this driver.
        /// </summary>
        [Description("Number of unique format tags supported by this driver.")]
        public Int32 FormatTags;
        /// <summary>
        /// Number of unique filter tags supported by this driver.
        /// </summary>
        [Description("Number of unique filter tags supported by this driver.")]
        public Int32 FilterTags;
        /// <summary>
        /// Handle to a custom icon for this driver. This member can be 0.
        /// </summary>
        [Description("Handle to a custom icon for this driver. This member can be 0.")]
        public IntPtr Icon;
        /// <summary>
        /// String that describes the short name of the driver.
        /// </summary>
        [Description("String that describes the short name of the driver.")]
        public string ShortName;
        /// <summary>
        /// String that describes the full name of the driver.
        /// </summary>
        [Description("String that describes the full name of the driver.")]
        public string LongName;
        /// <summary>
        /// String that provides copyright information for the driver.
        /// </summary>
        [Description("String that provides copyright information for the driver.")]
        public string Copyright;
        /// <summary>
        /// String that provides special licensing information for the driver.
        /// </summary>
        [Description("String that provides special licensing information for the driver.")]
        public string Licensing;
        /// <summary>
        /// String that provides special feature information for the driver.
        /// </summary>
        [Description("String that provides special feature information for the driver.")]
        public string Features;
        /// <summary>
        /// This field has no Description attribute. It is ignored by CompareTo and ToString.
        /// </summary>
        public IntPtr Driver;

        #region IComparable Members

        /// <summary>
        /// Ordering uses ShortName only, with ordinal, case-sensitive comparison, so uppercase
        /// names sort before lowercase ones.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is DriverDetails)
            {
                DriverDetails dd = (DriverDetails)obj;

                // A null ShortName sorts before any non-null name. Two drivers with the same
                // ShortName compare as equal.
                return string.Compare(this.ShortName, dd.ShortName, StringComparison.Ordinal);
            }
            else
            {

                // An object that is not a DriverDetails, including null, compares as equal rather
                // than throwing.
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// This is what lists show. It is null when ShortName is null.
        /// </summary>
        public override string ToString()
        {
            // For the Acm field, 0x03320000 is displayed as major 3, minor 50, build 0.
            return ShortName;
        }
    }
}
