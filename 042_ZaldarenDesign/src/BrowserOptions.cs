using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Options for browser windows.
/// </summary>
[Serializable]
[XmlRoot("browseroptions")]
public sealed class BrowserOptions
    : IBrowserOptions, ICloneable, ISerializable
{
    /// <summary>
    /// Used for new instances and by Clear, so both start from the same 800x600 custom size.
    /// </summary>
    private static readonly Size DefaultBrowserWindowSize = new(800, 600);

    private BrowserWindowType action = BrowserWindowType.New;

    private BrowserControls browserControls;

    private Size customwindowsize = DefaultBrowserWindowSize;

    private BrowserWindowSize windowSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserOptions"/> class.
    /// </summary>
    public BrowserOptions()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserOptions"/> class by copying another.
    /// </summary>
    /// <param name="other">The other instance to copy from.</param>
    /// <param name="copyOptions">The copy options.</param>
    public BrowserOptions(BrowserOptions other, CopyOptions copyOptions)
    {
        // CopyOptions is ignored; every field is a value type, so a member copy is a full copy.
        action = other.action;
        browserControls = other.browserControls;
        windowSize = other.windowSize;
        customwindowsize = other.customwindowsize;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserOptions"/> class from an XML element.
    /// </summary>
    /// <param name="xelement">The XML element.</param>
    /// <param name="context">The deserialization context.</param>
    public BrowserOptions(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    /// <summary>
    /// Gets or sets the browser window type.
    /// </summary>
    [XmlAttribute("action")]
    public BrowserWindowType Action
    {
        get => action;
        set => action = value;
    }

    BrowserWindowType IBrowserOptions.BrowserWindowType => Action;

    /// <summary>
    /// Gets or sets the browser controls.
    /// </summary>
    [XmlAttribute("browserControls")]
    public BrowserControls BrowserControls
    {
        get => browserControls;
        set => browserControls = value;
    }

    /// <summary>
    /// Gets or sets the window size.
    /// </summary>
    [XmlAttribute("windowSize")]
    public BrowserWindowSize WindowSize
    {
        get => windowSize;
        set => windowSize = value;
    }

    BrowserWindowSize IBrowserOptions.BrowserWindowSize => WindowSize;

    /// <summary>
    /// Gets or sets the custom window size.
    /// </summary>
    [XmlIgnore]
    public Size CustomWindowSize
    {
        get => customwindowsize;
        set => customwindowsize = value;
    }

    /// <summary>
    /// Gets or sets the custom window size as XML.
    /// </summary>
    [XmlAttribute("customwindowsize")]
    public string XMLCustomWindowSize
    {
        // The format is "WIDTHxHEIGHT", for example 800x600 gives "800x600".
        get => $"{CustomWindowSize.Width}x{CustomWindowSize.Height}";
        set
        {
            // A part that does not parse keeps the current width or height, so "x480" turns
            // 800x600 into 800x480. A value without an "x" throws on parts[1].
            var parts = value.Split('x');
            if (!int.TryParse(parts[0], out var width))
            {
                width = customwindowsize.Width;
            }

            if (!int.TryParse(parts[1], out var height))
            {
                height = customwindowsize.Height;
            }

            customwindowsize = new Size(width, height);
        }
    }


    /// <summary>
    /// Clears the browser options.
    /// </summary>
    internal void Clear()
    {
        Action = BrowserWindowType.New;
        BrowserControls = BrowserControls.NoControls;
        WindowSize = BrowserWindowSize.Default;
        CustomWindowSize = DefaultBrowserWindowSize;
    }

    /// <summary>
    /// Creates a clone of this instance.
    /// </summary>
    /// <returns>The cloned object.</returns>
    public object Clone()
    {
        return ObjectCloner.Clone(this, null, CopyOptions.ProjectCopy);
    }


    /// <summary>
    /// Creates a deep clone of the specified browser options.
    /// </summary>
    /// <param name="browserOptions">The browser options to clone.</param>
    /// <returns>The cloned object.</returns>
    public object DeepClone(IBrowserOptions browserOptions)
    {
        return ObjectCloner.Clone(browserOptions, null, CopyOptions.ProjectCopy);
    }


    // Deserialization constructor.
    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserOptions"/> class from serialization info.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The streaming context.</param>
    public BrowserOptions(SerializationInfo info, StreamingContext context)
    {
        action = (BrowserWindowType)info.GetValue("action", typeof(BrowserWindowType));

        browserControls = (BrowserControls)info.GetValue("browserControls", typeof(BrowserControls));
        windowSize = (BrowserWindowSize)info.GetValue("windowSize", typeof(BrowserWindowSize));

        // Existing slide masters can hold old values here, so they are converted.
        if (browserControls == BrowserControls.Default)
        {
            browserControls = BrowserControls.Default;
        }

        customwindowsize = (Size)info.GetValue("customwindowsize", typeof(Size));
    }

    /// <summary>
    /// Serializes the browser options to an XML element.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="name">The element name.</param>
    /// <returns>The XML element.</returns>
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        // The XML names here ("ctrls", "wndSz", "custWndSz") differ from the XmlAttribute names
        // and the binary keys, so each format must keep its own names.
        return new XElement(name,
            EnumValue.ToXAttribute("action", action),
            EnumValue.ToXAttribute("ctrls", browserControls),
            EnumValue.ToXAttribute("wndSz", windowSize),
            customwindowsize.CreateXElement("custWndSz"));
    }

    /// <summary>
    /// Deserializes the browser options from an XML element.
    /// </summary>
    /// <param name="xelement">The XML element.</param>
    /// <param name="context">The deserialization context.</param>
    public void ReadXElement(XElement xelement, IXContext context)
    {
        action = xelement.Attribute<BrowserWindowType>("action");
        browserControls = xelement.Attribute<BrowserControls>("ctrls");
        windowSize = xelement.Attribute<BrowserWindowSize>("wndSz");
        customwindowsize = xelement.Element("custWndSz").ToSize();
    }

    /// <summary>
    /// Gets the object data for serialization.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The streaming context.</param>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("action", action);
        info.AddValue("browserControls", browserControls);
        info.AddValue("windowSize", windowSize);
        info.AddValue("customwindowsize", customwindowsize);
    }
}
