using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Media
{
    /// <summary>
    /// Bridgewater invisible audio object.  Generally used for background sound.
    /// </summary>
    public sealed class bwAudio : bwObject
    {
        public const string XML_NODE_NAME = "audio";

        #region Declarations
        
        private bwAssetBase asset;
        #endregion

        public bwAudio()
        {
        }

        public bwAudio(string strId)
        {
            m_strId = strId;
        }

        #region Data

        /// <summary>
        /// The asset itself is never serialized; only AssetId is.
        /// </summary>
        public bool ShouldSerializeAsset()
        {
            return false;
        }

        [XmlIgnore, JsonIgnore]
        public bwAssetBase Asset
        {
            get
            {
                // Reading the property creates an empty audio asset on first access.
                return asset ?? (asset = new bwAsset(bwAssetType.Audio, null));
            }
            set
            {
                asset = value;
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Return a boolean indicating if the event is supported on the object.
        /// </summary>
        /// <param name="evt">Event to be checked</param>
        /// <returns>Boolean indicating if event is supported.</returns>
        public override bool IsEventSupported(bwEvent evt)
        {
            bool bSupported = base.IsEventSupported(evt);

            if (!bSupported)
                bSupported = (evt.GetType() == typeof(bwEvtMediaComplete));

            return bSupported;
        }

        #endregion //Events

        /// <summary>
        /// Add this object as an asset to the slide map.
        /// </summary>
        /// <param name="slideRef">Slide ref to associate the asset with.</param>
        public void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            //only add the asset if it's presnet on the audio element
            if (ShouldSerializeAssetId() && asset != null)
            {
                slideRef.AddSlideAsset(Asset);
            }
        }

        public bool ShouldSerializeAssetId()
        {
            // The field is checked rather than the property, so an audio object without an asset
            // does not get an empty one added to the library.
            if (asset != null && AssetId != asset.Index)
            {
                bwAssetLib assetLib = bwContent.AssetLib;

                if (assetLib != null)
                {
                    asset = assetLib.AddAsset(Asset);
                    AssetId = asset.Index;
                }
            }
            return true;
        }

        [XmlAttribute("assetId")]
        public int AssetId { get; set; }
    }
}
