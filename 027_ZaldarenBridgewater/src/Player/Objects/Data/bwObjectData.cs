/*
 * Base data for a slide object. It holds optional payloads (text, image, 360 image, 3D object, 360
 * markers, swf, video, emf, rectangle, vector and HTML5), a grid position, span counts and a
 * nested item list. Items are bwListItemData, which are themselves bwObjectData, so the structure
 * can nest. The ShouldSerialize methods keep default values out of the output. FriendlyName picks
 * the first usable alt text across payloads, and AddSlideMapAsset walks the image, items, video
 * and 360 image to collect assets for a slide map.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public class bwObjectData : bwInfiniteLifetimeMarshalByRefObject
  {
    #region Public Methods -------------------------------------------------------------------------------------------

    public bwObjectData()
    {
    }

    #region AddItem

    /// <summary>
    /// Creates the list on first use, so ItemList stays null for objects that never get items.
    /// Duplicate and null items are appended as given.
    /// </summary>
    public void AddItem(bwListItemData item)
    {
      if (m_lItemList == null)
      {
        m_lItemList = new List<bwListItemData>();
      }

      m_lItemList.Add(item);
    }

    #endregion

    #region OffsetItems

    /// <summary>
    /// Shifts only the direct items' rectangles, not those of nested items, and leaves items
    /// without RectData untouched. For example, x 10 and y -5 move an item at (20, 30) to (30, 25).
    /// Nothing happens while the list is null.
    /// </summary>
    public void OffsetItems(int x, int y)
    {
      if (m_lItemList != null)
      {
        foreach (bwListItemData item in m_lItemList)
        {
          if (item.RectData != null)
          {
            item.RectData.XPos += x;
            item.RectData.YPos += y;
          }
        }
      }
    }    

    #endregion

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    [XmlAttribute("hotlinkid")]
    public string HotlinkId
    {
      get
      {
        return m_strHotlinkId;
      }
      set
      {
        m_strHotlinkId = value;
      }
    }

    /// <summary>
    /// Stores accessibility state information for this object.  Without this state information
    /// accessibility properties would have to be recalculated each time a new state was displayed.  
    /// This dramatically improves performance with keyboard accessibility.
    /// </summary>
    [XmlAttribute("accstate")]
    public int AccState
    {
      get
      {
        return m_nAccState;
      }
      set
      {
        m_nAccState = value;
      }
    }

    #region SpanItems Properties
    /// <summary>
    /// Spans of 0 and 1 are both left out, so a missing attribute reads back as 0.
    /// </summary>
    public bool ShouldSerializeRowSpan() { return (m_uRowSpan > 1); }
    /// <summary>
    /// The number of rows this item will span in the table when displayed in the player.
    /// </summary>
    [XmlAttribute("rowSpan")]
    public uint RowSpan
    {
      get
      {
        return m_uRowSpan;
      }
      set
      {
        m_uRowSpan = value;
      }
    }

    public bool ShouldSerializeColSpan() { return (m_uColSpan > 1); }
    /// <summary>
    /// The number of columns this item will span in the table when displayed in the player.
    /// </summary>
    [XmlAttribute("colSpan")]
    public uint ColSpan
    {
      get
      {
        return m_uColSpan;
      }
      set
      {
        m_uColSpan = value;
      }
    }

    /// <summary>
    /// Row and Col start at -1, meaning no position. Only zero or greater is written, so a missing
    /// attribute leaves -1.
    /// </summary>
    public bool ShouldSerializeRow() { return (m_iRow > -1); }
    /// <summary>
    /// The row the item is located at when displayed in the player.
    /// </summary>
    [XmlAttribute("row")]
    public int Row
    {
      get
      {
        return m_iRow;
      }
      set
      {
        m_iRow = value;
      }
    }

    public bool ShouldSerializeCol() { return (m_iCol > -1); }
    /// <summary>
    /// The column the item is located at when displayed in the player.
    /// </summary>
    [XmlAttribute("col")]
    public int Col
    {
      get
      {
        return m_iCol;
      }
      set
      {
        m_iCol = value;
      }
    }
    #endregion

    #region Data (v) Properties
    [XmlElement("textdata")]
    [JsonProperty(PropertyName = "textdata")]
    public bwTextData TextData
    {
      get
      {
        return m_oTextData;
      }
      set
      {
        m_oTextData = value;
      }
    }

    [XmlElement("imagedata")]
    [JsonProperty(PropertyName = "imagedata")]
    public bwImageData ImageData
    {
      get
      {
        return m_oImageData;
      }
      set
      {
        m_oImageData = value;
      }
    }

    /// <summary>
    /// Not part of the XML form. It travels only in JSON, as do the 3D object and the 360 markers.
    /// </summary>
    [XmlIgnore()]
    [JsonProperty(PropertyName = "threesixtyimagedata")]
    public bwThreeSixtyImageData ThreeSixtyImageData
    {
      get
      {
        return m_oThreeSixtyImageData;
      }
      set
      {
        m_oThreeSixtyImageData = value;
      }
    }

    /// <summary>
    /// The JSON key comes from bwThreeDObjectData.XML_NODE_NAME, so changing that constant renames
    /// the key.
    /// </summary>
    [XmlIgnore()]
    [JsonProperty(PropertyName = bwThreeDObjectData.XML_NODE_NAME)]
    public bwThreeDObjectData ThreeDObjectData
    {
      get { return m_oThreeDObjectData; }
      set { m_oThreeDObjectData = value; }
    }

    [XmlIgnore()]
    [JsonProperty( PropertyName = "markerdata" )]
    public bwThreeSixtyMediaMarker[] ThreeSixtyMediaMarkers
    {
      get { return m_arrThreeSixtyMediaMarkerData; }
      set { m_arrThreeSixtyMediaMarkerData = value; }
    }

    [XmlElement("swfdata")]
    [JsonProperty(PropertyName = "swfdata")]
    public bwSwfData SwfData
    {
      get
      {
        return m_oSwfData;
      }
      set
      {
        m_oSwfData = value;
      }
    }

    [XmlElement("videodata")]
    [JsonProperty(PropertyName = "videodata")]
    public bwVideoData VideoData
    {
      get
      {
        return m_oVideoData;
      }
      set
      {
        m_oVideoData = value;
      }
    }

    [XmlElement("emfdata")]
    public bwEmfData EmfData
    {
      get
      {
        return m_oEmfData;
      }
      set
      {
        m_oEmfData = value;
      }
    }

    [XmlElement("rectdata")]
    public bwRectData RectData
    {
      get
      {
        return m_oRectData;
      }
      set
      {
        m_oRectData = value;
      }
    }

    [XmlElement("vectordata")]
    public bwVectorData VectorData
    {
      get
      {
        return m_oVectorData;
      }
      set
      {
        m_oVectorData = value;
      }
    }

    /// <summary>
    /// The element name is bwHtml5Data.XML_NODE_NAME, "html5data", which is the same text as the
    /// JSON key.
    /// </summary>
    [XmlElement(bwHtml5Data.XML_NODE_NAME)]
    [JsonProperty(PropertyName = "html5data")]
    public bwHtml5Data Html5Data
    {
      get
      {
        return m_oHtml5Data;
      }
      set
      {
        m_oHtml5Data = value;
      }
    }

    /// <summary>
    /// An empty list is treated like a missing one, so it is not written.
    /// </summary>
    public bool ShouldSerializeItemList()
    {
      return m_lItemList != null && m_lItemList.Count > 0;
    }

    [XmlArray("itemlist")]
    [XmlArrayItem(typeof(bwListItemData), ElementName = "item")]
    [JsonProperty(PropertyName = "itemlist")]
    public List<bwListItemData> ItemList
    {
      get
      {
        return m_lItemList;
      }
      set
      {
        m_lItemList = value;
      }
    }

    /// <summary>
    /// Checks payloads in a fixed order (text, vector, video, swf, rect, image, emf) and keeps the
    /// first non-empty alt text. A later payload is consulted only while the name is still null or
    /// empty. With no payloads the result is string.Empty, but if the last payload consulted has a
    /// null alt text, null is returned.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string FriendlyName
    {
      get
      {
        string strName = string.Empty;

        if (TextData != null)
        {
          strName = TextData.AltText;
        }

        if (VectorData != null && string.IsNullOrEmpty(strName))
        {
          strName = VectorData.AltText;
        }

        if (VideoData != null && string.IsNullOrEmpty(strName))
        {
          strName = VideoData.AltText;
        }

        if (SwfData != null && string.IsNullOrEmpty(strName))
        {
          strName = SwfData.AltText;
        }

        if (RectData != null && string.IsNullOrEmpty(strName))
        {
          strName = RectData.AltText;
        }

        if (ImageData != null && string.IsNullOrEmpty(strName))
        {
          strName = ImageData.AltText;
        }

        if (EmfData != null && string.IsNullOrEmpty(strName))
        {
          strName = EmfData.AltText;
        }

        return strName;
      }
    }

    #endregion

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------
    
    private int m_nAccState;
    private uint m_uRowSpan;
    private uint m_uColSpan;
    private bwVectorData m_oVectorData;
    private bwTextData m_oTextData;
    private bwImageData m_oImageData;
    private bwThreeSixtyImageData m_oThreeSixtyImageData;
    private bwThreeDObjectData m_oThreeDObjectData;
    private bwThreeSixtyMediaMarker[] m_arrThreeSixtyMediaMarkerData;
    private bwSwfData m_oSwfData;
    private bwVideoData m_oVideoData;
    private bwEmfData m_oEmfData;
    private bwRectData m_oRectData;
    private bwHtml5Data m_oHtml5Data;
    /// <summary>
    /// Null until AddItem or the ItemList setter supplies a list.
    /// </summary>
    private List<bwListItemData> m_lItemList;
    private string m_strHotlinkId = "";
    /// <summary>
    /// -1 marks an object with no grid row or column.
    /// </summary>
    private int m_iRow = -1;
    private int m_iCol = -1;

    #endregion
    
    /// <summary>
    /// Derived classes may override this. The image, list items, video and 360 image are visited in
    /// that order, and each list item recurses through its own payloads and items. Text, swf,
    /// vector, emf and HTML5 payloads are not visited here.
    /// </summary>
    public virtual void AddSlideMapAsset(bwSlideMapRef slideRef)
    {
      if (ImageData != null)
      {
        ImageData.AddSlideMapAsset(slideRef);
      }

      if (ItemList != null)
      {
        foreach (var item in ItemList)
        {
          item.AddSlideMapAsset(slideRef);
        }
      }

      if (VideoData != null)
      {
        VideoData.AddSlideMapAsset(slideRef);
      }

      if (ThreeSixtyImageData != null)
      {
        ThreeSixtyImageData.AddSlideMapAsset(slideRef);
      }
    }
  }
}
