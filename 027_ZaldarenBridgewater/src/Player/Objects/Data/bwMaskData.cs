/*
 * A mask shape placed at an x/y position. The vector outline is kept in MaskVectorData and written
 * as a "vectordata" element in XML and "vectorData" in JSON. The position goes out as xpos and
 * ypos attributes.
 */
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwMaskData : bwInfiniteLifetimeMarshalByRefObject
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "mask";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwMaskData()
    {
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    /// <summary>
    /// Position values are stored as given, with no range checks. The parameterless constructor
    /// leaves both coordinates at zero and the vector data null.
    /// </summary>
    [XmlAttribute("xpos")]
    public int XPos
    {
      get
      {
        return m_nXPos;
      }
      set
      {
        m_nXPos = value;
      }
    }

    [XmlAttribute("ypos")]
    public int YPos
    {
      get
      {
        return m_nYPos;
      }
      set
      {
        m_nYPos = value;
      }
    }

    /// <summary>
    /// The vector data of the mask.  Made public to support the xml
    /// serializer
    /// </summary>
    [XmlElement("vectordata")]
    [JsonProperty(PropertyName = "vectorData")]
    public bwVectorData MaskVectorData
    {
      get
      {
        return m_oMaskData;
      }
      set
      {
        m_oMaskData = value;
      }
    }

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------

    /// <summary>
    /// Null until it is set or read from the "vectordata" element.
    /// </summary>
    private bwVectorData m_oMaskData;
    private int m_nXPos;
    private int m_nYPos;

    #endregion
  }
}
