/*
 * Image payload for a slide object. It holds the image's id, its url or data uri, its size, alt
 * and LMS text, mobile variants and mask, and ties them to an asset record. Asset creates the
 * asset on first use, and FullAsset resolves it when it is a localized reference.
 * ShouldSerializeAssetId, which AddSlideMapAsset also calls, registers the asset with
 * bwContent.AssetLib as a side effect. When path references are on, serializing moves the mask
 * into bwContent.MaskLib and leaves only MaskRef in the output.
 */
using System;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Mobile;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwImageData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "imagedata";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwImageData()
    {
      
    }

    /// <summary>
    /// Builds an image from an embedded data uri. Url keeps its empty default and Id stays null.
    /// </summary>
    public bwImageData(string dataUri, int nWidth, int nHeight, string strAltText)
    {
      m_strDataUri = dataUri;
      m_nWidth     = nWidth;
      m_nHeight    = nHeight;
      m_strAltText = strAltText;
    }

    /// <summary>
    /// Builds an image from a url. The type defaults to normal, and DataUri and AltText stay null.
    /// </summary>
    public bwImageData(string strId, string strUrl, int nWidth, int nHeight, eImageDataType eDataType = eImageDataType.normal)
    {
      m_strId     = strId;
      m_strUrl    = strUrl;
      m_nWidth    = nWidth;
      m_nHeight   = nHeight;
      m_eType     = eDataType;
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    /// <summary>
    /// Returning false keeps Asset out of the serialized output, so the asset is written only as
    /// its index through AssetId.
    /// </summary>
    public bool ShouldSerializeAsset()
    {
      return false;
    }

    [XmlIgnore]
    [JsonIgnore]
    public bwAssetBase Asset
    {
      get
      {
        // The first read creates an Image-type bwAsset, so this never returns null. Reading
        // FullAsset or either mobile offset also creates one.
        return asset ?? (asset = new bwAsset(bwAssetType.Image, null));
      }
      set
      {
        asset = value;
      }
    }

    [XmlIgnore]
    [JsonIgnore]
    public bwAsset FullAsset
    {
      get
      {
        // A bwAsset comes back as is. A bwLanguageAssetReference yields the asset it points at,
        // which may itself be null. Any other bwAssetBase yields null.
        switch (this.Asset)
        {
          case bwAsset bwAsset:
            return bwAsset;
          case bwLanguageAssetReference assetReference:
            return assetReference.Asset;
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// The serializers call this before writing AssetId, and AddSlideMapAsset calls it too. When an
    /// asset exists and its index differs from AssetId, the asset is added to the library, and both
    /// the field and AssetId take the library's result. For example, AssetId 0 with asset.Index 7
    /// is rewritten to whatever index AddAsset returns. It always returns true, so AssetId is
    /// always written.
    /// </summary>
    public bool ShouldSerializeAssetId()
    {
      if (asset != null && AssetId != asset.Index)
      {
        var assetLib = bwContent.AssetLib;

        // AssetLib will be null when comparing files.
        if (assetLib != null)
        {
          // The library may hand back a different instance from the one passed in, so the field is
          // replaced rather than kept.
          asset = assetLib.AddAsset(Asset);
          AssetId = asset.Index;
        }
      }

      return true;
    }

    [XmlAttribute("assetId")]
    public int AssetId { get; set; }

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

    /// <summary>
    /// Gets/Sets the url for the image (it will either be a data uri or a url for binary image files). DataAssets will check to ensure that the image file exists. Also used by mobile vector assets.
    /// </summary>
    [XmlAttribute("url")]
    public string Url
    {
      get
      {
        return m_strUrl;
      }
      set
      {
        m_strUrl = value;
      }
    }

    /// <summary>
    /// Gets/Sets the data uri containing the base64 encoded image.  These are used for localized and skin variablized flash assets.
    /// </summary>
    [XmlIgnore]
    [JsonProperty(PropertyName = "dataUri")]
    public string DataUri
    {
      get
      {
        return m_strDataUri;
      }
      set
      {
        m_strDataUri = value;
      }
    }

    /// <summary>
    /// Gets/Sets the type of the image asset.
    /// </summary>
    [XmlAttribute("type")]
    [JsonProperty(PropertyName = "type")]
    public eImageDataType DataType
    {
      get
      {
        return m_eType;
      }
      set
      {
        m_eType = value;
      }
    }

    public object SerializeAsAltText()
    {
      return JsonUtils.EncodeVarText(AltText);
    }

    /// <summary>
    /// This is written to XML only, as an attribute. JSON gets the encoded form through JsonAltText
    /// instead.
    /// </summary>
    [XmlAttribute("alttext")]
    [JsonIgnore]
    public string AltText
    {
      get
      {
        return m_strAltText;
      }
      set
      {
        m_strAltText = value;
      }
    }

    /// <summary>
    /// Json serialized version of the AltText getter for text with meta data, only serialized if AltText is defined and no AltTextRef is available.
    /// </summary>
    [XmlIgnore]
    [JsonProperty(PropertyName = "altText")]
    public string JsonAltText
    {
      get
      {
        // Serialize only if AltTextRef is not set
        return AltTextRef == null ? JsonUtils.EncodeVarText(AltText) : null;
      }
    }

    [XmlAttribute("lmstext")]
    [JsonProperty( "lmstext" )]
    public string LMSText
    {
      get
      {
        return m_strLMSText;
      }
      set
      {
        m_strLMSText = value;
      }
    }

    [JsonProperty(PropertyName = "altTextOverridesText")]
    public bool AltTextOverridesText
    {
      get { return m_altTextOverridesText; }
      set { m_altTextOverridesText = value; }
    }

    /// <summary>
    /// The flag is written only when true, so false is the implied value on read.
    /// </summary>
    public bool ShouldSerializeAltTextOverridesText()
    {
      return AltTextOverridesText;
    }

    /// <summary>
    /// Gets/Sets the reference to the localized alt text.
    /// </summary>
    [XmlElement("altTextL10nRef")]
    [JsonProperty(PropertyName = "altTextL10nRef")]
    public bwLanguageTextReference AltTextRef { get; set; }

    [XmlAttribute("width")]
    public int Width
    {
      get
      {
        return m_nWidth;
      }
      set
      {
        m_nWidth = value;
      }
    }

    [XmlAttribute("height")]
    public int Height
    {
      get
      {
        return m_nHeight;
      }
      set
      {
        m_nHeight = value;
      }
    }

    /// <summary>
    /// Gets/Sets the alternate image for the image asset.
    /// This would be used when exporting to mobile devices.
    /// </summary>
    [XmlAttribute("altimage")]
    [JsonProperty(PropertyName = "altimage")]
    public string AltImage
    {
      get
      {
        return m_strAltImage;
      }
      set
      {
        m_strAltImage = value;
      }
    }

    [XmlAttribute("mobileimage")]
    public string MobileImage
    {
      get
      {
        return m_strMobileImage;
      }
      set
      {
        m_strMobileImage = value;
      }
    }

    /// <summary>
    /// The offset is stored on the resolved asset, not on this object, so image data sharing one
    /// asset instance share the offset. Both get and set go through FullAsset.
    /// </summary>
    [XmlAttribute("mobiledx")]
    [JsonProperty(PropertyName = "mobiledx")]
    public int MobileXOffset
    {
      get
      {
        return FullAsset.MobileXOffset;
      }
      set
      {
        FullAsset.MobileXOffset = value;
      }
    }

    [XmlAttribute("mobiledy")]
    [JsonProperty(PropertyName = "mobiledy")]
    public int MobileYOffset
    {
      get
      {
        return FullAsset.MobileYOffset;
      }
      set
      {
        FullAsset.MobileYOffset = value;
      }
    }

    /// <summary>
    /// This acts only when bwContent.SerializeContentWithPathReferences is set; otherwise the
    /// inline mask is always written. With the flag on and a non-empty Mask, the AltImage and Mask
    /// pair is added to bwContent.MaskLib, and the returned item's index becomes MaskRef: index 3
    /// gives "3". Mask is then written only while MaskRef is still null. So an object that already
    /// carries a MaskRef drops its inline mask even when nothing is registered on this pass.
    /// </summary>
    public bool ShouldSerializeMask()
    {
      if (bwContent.SerializeContentWithPathReferences)
      {
        string altImage = this.AltImage;
        string mask = this.Mask;
        if (!string.IsNullOrEmpty( mask ))
        {
          bwMaskLib maskLib = bwContent.MaskLib;
          if (maskLib != null )
          {
            var item = maskLib.AddMask( altImage, mask );
            // Invariant culture keeps the index as plain digits whatever the current locale.
            m_oMaskRef = item.Index.ToString( CultureInfo.InvariantCulture );
          }
        }
        return m_oMaskRef == null;
      }
      return true;
    }

    [XmlAttribute("mask")]
    public string Mask { get; set; }

    [XmlAttribute("maskref")]
    [JsonProperty("maskref")]
    public string MaskRef
    {
      get { return m_oMaskRef; }
      set { m_oMaskRef = value; }
    }

    /// <summary>
    /// Vector-data images are skipped. Reading FullAsset creates the asset if needed.
    /// ShouldSerializeAssetId always returns true and is called here for its side effect of
    /// registering the asset and syncing AssetId before the asset is added to the slide map.
    /// </summary>
    public void AddSlideMapAsset(bwSlideMapRef slideRef)
    {
      if (FullAsset.ImageType != eImageDataType.vectordata && ShouldSerializeAssetId())
      {
        slideRef.AddSlideAsset(Asset);
      }
    }

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------
    
    private string m_strAltText;
    private string m_strLMSText;
    private string m_strId;
    /// <summary>
    /// Starts as an empty string rather than null, so Url reads as "" until it is set.
    /// </summary>
    private string m_strUrl = "";
    private bwAssetBase asset;
    private int m_nWidth;
    private int m_nHeight;
    private eImageDataType m_eType;
    private string m_strAltImage;
    private string m_strMobileImage;
    /// <summary>
    /// Holds the mask library index as text. It is filled by ShouldSerializeMask or by
    /// deserialization through MaskRef.
    /// </summary>
    private string m_oMaskRef;
    private string m_strDataUri;
    private bool m_altTextOverridesText = false;

    #endregion
  }
}
