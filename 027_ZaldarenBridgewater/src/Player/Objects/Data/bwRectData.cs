/*
 * A rectangle with optional alt and LMS text, used as an object's rectangle and as a link's hot
 * area. Each text is left out of the serialized form only when it is exactly empty. The alt text
 * reaches JSON in encoded form through JsonAltText rather than through the raw property.
 */
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Accessibility;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwRectData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "rectdata";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwRectData()
    {
    }

    /// <summary>
    /// The text parameters default to empty strings, so rectangles built here omit both texts when
    /// they have none.
    /// </summary>
    public bwRectData(int nXPos, int nYPos, int nWidth, int nHeight, string strAltText = "", string strLMSText = "")
    {
      m_nXPos = nXPos;
      m_nYPos = nYPos;
      m_nWidth = nWidth;
      m_nHeight = nHeight;
      m_strAltText = strAltText;
      m_strLMSText = strLMSText;
    }
    /// <summary>
    /// Left and Top become XPos and YPos; Width and Height are copied as they are.
    /// </summary>
    public bwRectData(System.Drawing.Rectangle rectangle, string strAltText = "", string strLMSText = "") : this(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height, strAltText, strLMSText) {
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    /// <summary>
    /// Only string.Empty suppresses the value. Null is not equal to string.Empty, so a rectangle
    /// from the parameterless constructor returns true here.
    /// </summary>
    public bool ShouldSerializeAltText() { return m_strAltText != string.Empty; }
    /// <summary>
    /// Json.NET consults this for the "altText" key, so the JSON and XML forms follow the same
    /// emptiness rule.
    /// </summary>
    public bool ShouldSerializeJsonAltText() { return m_strAltText != string.Empty; }
    public object SerializeAsAltText()
    {
      return JsonUtils.EncodeVarText(AltText);
    }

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

    [XmlIgnore]
    [JsonProperty(PropertyName = "altText")]
    public string JsonAltText
    {
      get
      {
        return JsonUtils.EncodeVarText(AltText);
      }
    }

    public bool ShouldSerializeLMSText() { return m_strLMSText != string.Empty; }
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

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------

    /// <summary>
    /// Null after the parameterless constructor; the other constructors default it to an empty
    /// string.
    /// </summary>
    private string m_strAltText;
    private string m_strLMSText;
    private int m_nXPos;
    private int m_nYPos;
    private int m_nWidth;
    private int m_nHeight;

    #endregion
  }
}
