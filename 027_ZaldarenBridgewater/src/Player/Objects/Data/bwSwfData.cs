/*
 * Data for an embedded swf object: alt and LMS text plus an asset that is created on first use.
 * ShouldSerializeAssetId registers the asset with bwContent.AssetLib as a side effect, and the
 * asset is written only as its AssetId.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwSwfData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "swfdata";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwSwfData()
    {
    }

    /// <summary>
    /// Because a parameterless constructor also exists, new bwSwfData() binds to that one and
    /// leaves both texts null. This overload runs only when at least one argument is passed.
    /// </summary>
    public bwSwfData(string strAltText = "", string strLMSText = "")
    {
      m_strAltText = strAltText;
      m_strLMSText = strLMSText;
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    /// <summary>
    /// Asset carries no ignore attributes here, so returning false is what keeps it out of the
    /// serialized output.
    /// </summary>
    public bool ShouldSerializeAsset()
    {
      return false;
    }

    public bwAsset Asset
    {
      get
      {
        // The first read creates an Swf-type bwAsset, so the getter never returns null.
        return asset ?? (asset = new bwAsset(bwAssetType.Swf, null));
      }
      set
      {
        asset = value;
      }
    }

    public bool ShouldSerializeAssetId()
    {
      if (asset != null && AssetId != asset.Index)
      {
        var assetLib = bwContent.AssetLib;

        // AssetLib will be null when comparing files.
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

    [XmlAttribute("alttext")]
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

    /// <summary>
    /// The check always passes; it is called first to register the asset and sync AssetId. If no
    /// asset exists yet, nothing is registered, and the getter then creates a fresh asset that goes
    /// to the slide map unregistered.
    /// </summary>
    public void AddSlideMapAsset(bwSlideMapRef slideRef)
    {
      if (ShouldSerializeAssetId())
      {
        slideRef.AddSlideAsset(Asset);
      }
    }

    #endregion

    #region Private Attributes ---------------------------------------------------------------------------------------    

    private string m_strAltText;
    private string m_strLMSText;
    private bwAsset asset;

    #endregion
  }
}
