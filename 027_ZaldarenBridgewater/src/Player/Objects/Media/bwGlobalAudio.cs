/*
 * Pairs a global audio id with a bwAsset, and writes only the id and the asset's index to XML.
 * ShouldSerializeAsset returning false keeps the asset object itself out of the output. The Asset
 * getter creates an audio asset on first read if none was set, so AssetId can always read an
 * Index. The assetId attribute is skipped when that index is -1, and its setter ignores any value
 * it is given.
 */
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.Media
{
    public sealed class bwGlobalAudio : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "audio";

        private bwAsset asset;

        private string m_strId = "";

        public bwGlobalAudio()
        { }

        public bwGlobalAudio(string strId, bwAsset asset)
        {
            m_strId = strId;
            this.asset = asset;
        }

        [XmlAttribute("id")]
        public string Id
        {
            get
            {
                return m_strId;
            }
            set
            {
                m_strId = value;
            }
        }

        public bool ShouldSerializeAsset()
        {
            return false;
        }

        public bwAsset Asset
        {
            get
            {
                // Assigning inside the coalesce stores the new asset, so later reads return that
                // same instance.
                return asset ?? (asset = new bwAsset(bwAssetType.Audio, (string)null));
            }
            set
            {
                asset = value;
            }
        }

        public bool ShouldSerializeAssetId()
        {
            // For example, an index of -1 returns false, and XmlSerializer then leaves the assetId
            // attribute out.
            return !(Asset.Index == -1);
        }

        [XmlAttribute("assetId")]
        public int AssetId
        {
            get
            {
                return Asset.Index;
            }
            set
            {
            }
        }
    }
}
