using System;
using System.ComponentModel.Design;
using System.Security;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common.Drawing;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  /// <summary>
  /// Data record for an embedded web content object on a slide, written out as the "html5data"
  /// element.
  /// </summary>
  public sealed class bwHtml5Data : bwInfiniteLifetimeMarshalByRefObject
  {
    #region Constants ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "html5data";

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    /// <summary>
    /// Required for xml serializer
    /// </summary>
    public bwHtml5Data()
    {
    }

    /// <summary>
    /// Creates a new bwHtml5Data object.
    /// </summary>
    public bwHtml5Data(string url, int xpos, int ypos, int width, int height, int borderWidth = 0)
    {
      Url         = url;
      XPos        = xpos;
      YPos        = ypos;
      Width       = width;
      Height      = height;
      BorderWidth = borderWidth;
    }

    #endregion

    #region Public Properties ----------------------------------------------------------------------------------------

    /// <summary>
    /// Gets/Sets the url for the html content.
    /// This will be in the bundles if packaged, or a file path if on desktop.
    /// </summary>
    [XmlAttribute("url")]
    public string Url { get; set; }

    /// <summary>
    /// Gets/Sets the position of the html emebedded object.
    /// </summary>
    [XmlAttribute("xpos")]
    public int XPos { get; set; }

    /// <summary>
    /// Gets/Sets the position of the html emebedded object.
    /// </summary>
    [XmlAttribute("ypos")]
    public int YPos { get; set; }

    /// <summary>
    /// Gets/Sets the width of the html emebedded object.
    /// </summary>
    [XmlAttribute("width")]
    public int Width
    {
      // A negative stored width is reported as its magnitude, so a flipped size still serializes
      // as positive; for example -320 reads back as 320.
      get { return Math.Abs(width); }
      set { width = value; }
    }

    /// <summary>
    /// Gets/Sets the height of the html emebedded object.
    /// </summary>
    [XmlAttribute("height")]
    public int Height
    {
      // Same as Width: a stored -240 reads back as 240.
      get { return Math.Abs(height); }
      set { height = value; }
    }

    /// <summary>
    /// Gets/Sets the border width.
    /// </summary>
    [XmlAttribute("strokewidth")]
    [JsonProperty(PropertyName = "strokewidth")]
    public int BorderWidth { get; set; }

    /// <summary>
    /// Gets/Sets the mask.
    /// </summary>
    [XmlAttribute("mask")]
    public string Mask { get; set; }

    #endregion

    #region Private Properties ---------------------------------------------------------------------------------------

    /// <summary>
    /// Raw values keep their sign; only the getters drop it.
    /// </summary>
    private int width;
    private int height;

    #endregion
  }
}
