/*
 * One entry of an object's item list. Each entry is a full bwObjectData, so it can carry its own
 * payloads, grid position and nested items, plus an item data string and an optional background.
 */
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwListItemData : bwObjectData
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "item";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwListItemData()
    {
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    [XmlAttribute("itemdata")]
    [JsonProperty(PropertyName = "itemdata")]
    public string ItemData
    {
      get
      {
        return m_strItemData;
      }
      set
      {
        m_strItemData = value;
      }
    }

    /// <summary>
    /// Written as a "background" element only when set; the XML serializer skips a null element.
    /// </summary>
    [XmlElement("background")]
    public bwBackground Background
    {
      get
      {
        return m_bgBackground;
      }
      set
      {
        m_bgBackground = value;
      }
    }

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------

    private bwBackground m_bgBackground;
    /// <summary>
    /// Defaults to an empty string rather than null, so ItemData reads as "" until it is set.
    /// </summary>
    private string m_strItemData = "";

    #endregion
  }
}
