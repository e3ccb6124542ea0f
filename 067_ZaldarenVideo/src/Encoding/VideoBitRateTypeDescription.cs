using Zaldaren.Video.Properties;
using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling video bit rate types.
    /// </summary>
    public static class VideoBitRateTypeDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="VideoBitRateType"/>.
        /// </summary>
        /// <param name="videoBitRateType">The video bit rate type.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(VideoBitRateType videoBitRateType)
        {
            // Only the four named members have text. Any other value, such as an integer cast to
            // this enum, throws.
            switch (videoBitRateType)
            {
                case VideoBitRateType.None:
                    return Properties.Resources.None;
                case VideoBitRateType.Constant:
                    return Properties.Resources.VideoBitRateTypeCbr;
                case VideoBitRateType.VariableOnePass:
                    return Properties.Resources.VideoBitRateTypeVbr1;
                case VideoBitRateType.VariableTwoPasses:
                    return Properties.Resources.VideoBitRateTypeVbr2;
                default:
                    throw new ArgumentOutOfRangeException("videoBitRateType");
            }
        }
        #endregion
    }
}
