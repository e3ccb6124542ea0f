/*
 * Line compound styles. Each member except Custom carries a CompoundTypeAttribute with a label,
 * and every member but Simple also gives rising fractions from 0 to 1.
 */
using System.Xml.Serialization;
using CompoundTypeAttribute = Zaldaren.Enums.CompoundTypeAttribute;

namespace Zaldaren.DataModel.Enums
{
    public enum CompoundType
    {
        [XmlEnum("cstm")]
        Custom = 0,
        [XmlEnum("sng")]
        [CompoundTypeAttribute("Simple")]
        Simple = 1,
        /// <summary>
        /// The arrays have even lengths. Read as start/end pairs, Double {0, 1/3, 2/3, 1} gives two
        /// equal bands, and ThickThin {0, 0.6, 0.8, 1} gives a 60% band, then a 20% band.
        /// </summary>
        [CompoundTypeAttribute("Double", new float[] { 0f, 0.33333334f, 0.6666667f, 1f })]
        [XmlEnum("dbl")]
        Double = 2,
        [CompoundTypeAttribute("Thick Thin", new float[] { 0f, 0.6f, 0.8f, 1f })]
        [XmlEnum("thickThin")]
        ThickThin = 3,
        [CompoundTypeAttribute("Thin Thick", new float[] { 0f, 0.2f, 0.4f, 1f })]
        [XmlEnum("thinThick")]
        ThinThick = 4,
        [CompoundTypeAttribute("Triple", new float[] { 0f, 0.16666667f, 0.33333334f, 0.6666667f, 0.8333333f, 1f })]
        [XmlEnum("tri")]
        Triple = 5,
    }
}
