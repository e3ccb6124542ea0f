/*
 * Serializable action that sets the volume of a referenced media object, held as a bwValueRef plus
 * an integer volume. The constructor caps the requested volume at 100 and then remaps three step
 * values before storing it. The Volume setter, which deserialization uses, stores its value
 * untouched. Equality and hashing use both the reference and the volume.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Newtonsoft.Json;


namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    /// <summary>
    /// Summary description for bwActSetVolume.
    /// </summary>
    public sealed class bwActSetVolume : bwAction
    {
        public const string XML_NODE_NAME = "set_volume";
        private bwValueRef m_oObjRef;
        /// <summary>
        /// The volume used when the parameterless constructor runs and no volume attribute is read.
        /// </summary>
        private int m_nVolume = 80;

        public bwActSetVolume()
            : base()
        {

        }

        public bwActSetVolume(string strObjectRef,
                              int nVolume,
                              eValueType type = eValueType.str)
            : base()
        {
            // The cap runs before the remap, so 150 becomes 100 and stays there, while negative
            // values pass through unchanged.
            nVolume = Math.Min(nVolume, 100);//volume can't be greater than 100

            // handle the legacy volume control - up/down buttons
            // adjust the volume: 25=50, 50=75, 75=100
            switch (nVolume)
            {
                case 25:
                    nVolume = 50;
                    break;

                case 50:
                    nVolume = 75;
                    break;

                case 75:
                    nVolume = 100;
                    break;
            }

            // Values other than 25, 50 and 75 are kept as they are, so 80 stays 80 and 100 stays
            // 100.
            m_nVolume = nVolume;
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        [XmlAttribute("volume")]
        public int Volume
        {
            get { return m_nVolume; }
            set { m_nVolume = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActSetVolume;
            if (objOther == null)
                return false;

            var bEqual = ((ObjectRef == objOther.ObjectRef) && (Volume == objOther.Volume));

            return bEqual;
        }

        public override int GetHashCode()
        {
            return (ObjectRef.GetHashCode() ^ Volume.GetHashCode());
        }

    }
}
