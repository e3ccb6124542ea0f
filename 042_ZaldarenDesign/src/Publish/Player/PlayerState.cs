/*
 * Holds one player's settings (name, guid, context, flags, type, size, font and a list of
 * component names) and stores them as tab-indented UTF-8 XML under a `<state>` root through
 * XmlSerializer. SaveToFile writes the XML and LoadFromFile reads it back, and each stamps the
 * path it used into Filename. Filename is excluded from the XML, so it is known only after one of
 * those calls. LoadFromFile reports every failure by returning null. SaveToFile lets serializer
 * and I/O exceptions propagate.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Collections;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Design.Publish.Player;

[XmlRoot("state")]
[Serializable]
public sealed class PlayerState
{
    #region Private Fields

    private string name = string.Empty;
    private Guid guid = Guid.Empty;
    /// <summary>
    /// Context, flags and type start at -1 and keep that value when an XML file omits their
    /// attribute, because the parameterless constructor runs before the attributes are applied.
    /// </summary>
    private int context = -1;
    private int flags = -1;
    private int type = -1;
    private int width;
    private int height;
    private string fontname = Fonts.DefaultFont;
    private StringList components;
    private string filename = string.Empty;

    #endregion Private Fields

    #region Public Constructors

    public PlayerState()
    {
        components = new StringList();
        // The list is created once here and never replaced, since Components has no setter;
        // AddComponents adds into this same instance.
        components.IgnoreCase = true;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Kept out of the XML, so a loaded file does not carry its own path; it is filled in by
    /// SaveToFile and LoadFromFile.
    /// </summary>
    [XmlIgnore]
    public string Filename
    {
        get { return filename; }
        set { filename = value; }
    }

    [XmlAttribute("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    [XmlAttribute("g")]
    public Guid Guid
    {
        get { return guid; }
        set { guid = value; }
    }

    [XmlAttribute("context")]
    public int Context
    {
        get { return context; }
        set { context = value; }
    }

    [XmlAttribute("flags")]
    public int Flags
    {
        get { return flags; }
        set { flags = value; }
    }

    [XmlAttribute("type")]
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    [XmlAttribute("w")]
    public int Width
    {
        get { return width; }
        set { width = value; }
    }

    [XmlAttribute("h")]
    public int Height
    {
        get { return height; }
        set { height = value; }
    }

    [XmlAttribute("fontname")]
    public string FontName
    {
        get { return fontname; }
        set { fontname = value; }
    }

    /// <summary>
    /// Written as a `&lt;components&gt;` element with one `&lt;component&gt;` child per entry.
    /// </summary>
    [XmlArray("components")]
    [XmlArrayItem("component")]
    public StringList Components
    {
        get { return components; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// The parameter shadows the field, which is why the target is reached through the Components
    /// property. Entries are handed to Add one by one in enumeration order. A null argument fails
    /// at GetEnumerator before anything is added.
    /// </summary>
    public void AddComponents(StringList components)
    {
        var componentEnumerator = components.GetEnumerator();
        while (componentEnumerator.MoveNext())
        {
            string component = componentEnumerator.Current;
            Components.Add(component);
        }
    }

    /// <summary>
    /// Save it to a file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    public bool SaveToFile(string fileName)
    {
        // Resetting the attributes to Normal clears a read-only flag, so the writer below can
        // overwrite an existing file.
        if (System.IO.File.Exists(fileName))
            System.IO.File.SetAttributes(fileName, System.IO.FileAttributes.Normal);

        XmlSerializerFactory sFactory = new XmlSerializerFactory();
        XmlSerializer serializer = sFactory.CreateSerializer(typeof (PlayerState));
        // Constructing the writer from a path creates the file or truncates an existing one.
        using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(fileName, System.Text.Encoding.UTF8))
        {
            writer.Indentation = 1;
            writer.IndentChar = '\t';
            writer.Formatting = System.Xml.Formatting.Indented;

            serializer.Serialize(writer, this);
            writer.Flush();

            // record who we are
            Filename = fileName;
            // Reaching this line means Serialize did not throw. If it does throw, the exception
            // leaves the method and Filename keeps its previous value.
            return System.IO.File.Exists(fileName);
        }
    }

    /// <summary>
    /// Load a configuration from file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    public static PlayerState LoadFromFile(string fileName)
    {
        // make sure it exists first
        if (!System.IO.File.Exists(fileName))
            return null;

        // A fresh serializer is built on each call; no state is shared between loads.
        XmlSerializerFactory sFactory = new XmlSerializerFactory();
        XmlSerializer serializer = sFactory.CreateSerializer(typeof (PlayerState));
        using (System.IO.StreamReader reader = new System.IO.StreamReader(fileName))
        using (System.Xml.XmlTextReader xreader = new System.Xml.XmlTextReader(reader))
        {
            // CanDeserialize checks that the root element matches `<state>`; any other root skips
            // straight to the final null.
            if (serializer.CanDeserialize(xreader))
            {
                try
                {
                    // this intentionally returns null if it cannot read the file
                    PlayerState temp = (PlayerState)serializer.Deserialize(xreader);
                    // The path is recorded only on success, so a caller can reopen or resave the
                    // same file.
                    if (temp != null) temp.Filename = fileName;
                    return temp;
                }
                catch { }
            }
        }

        // something went wrong
        return null;
    }

    #endregion Public Methods
}
