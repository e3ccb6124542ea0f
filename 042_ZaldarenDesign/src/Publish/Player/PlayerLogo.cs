/*
 * Player logo image whose asset name and media-library consumer name come from resources. Two
 * logos compare equal when they point to the same asset.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player
{
    using Resources = Zaldaren.Design.Properties.Resources;

    [Serializable]
    [XmlRoot("logo")]
    public sealed class PlayerLogo : PlayerImageBase
    {
        public PlayerLogo()
            : base(Resources.LogoAssetName, Resources.PlayerLogoMediaLibraryConsumerName)
        {

        }
        public PlayerLogo(PlayerLogo other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {

        }

        /// <summary>
        /// Restores state from serialization data through SetObjectData instead of the base
        /// constructors.
        /// </summary>
        private PlayerLogo(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// Two PlayerLogo instances compare equal when their AssetGuid matches, and the hash uses
        /// AssetGuid.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // Two logos with no asset, both with Guid.Empty, also compare equal.
            return obj is PlayerLogo other && other.AssetGuid == this.AssetGuid;
        }

        public override int GetHashCode()
        {
            return this.AssetGuid.GetHashCode();
        }

        /// <summary>
        /// True only when an asset is assigned, meaning AssetGuid is not Guid.Empty.
        /// </summary>
        public override bool HasImage => this.AssetGuid != Guid.Empty;
    }
}
