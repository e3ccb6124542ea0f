/*
 * Stores a start/end pair and moves it between objects, XML elements and ISerializable-based
 * serialization. XML uses "start" and "end" attributes, ISerializable uses keys named after the
 * properties, and a copy constructor duplicates both fields. No constructor or setter checks that
 * start is at most end.
 */
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Video.Encoding;

[Serializable]
public sealed class VideoTimeSlice : IVideoTimeSlice, IXElementCreator, ISerializable
{
    private int end;
    private int start;

    public VideoTimeSlice()
    {
        start = 0;
        end = 0;
    }

    public VideoTimeSlice(int start, int end)
    {
        this.start = start;
        this.end = end;
    }

    public VideoTimeSlice(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    /// <summary>
    /// Used by the formatter when deserializing; the nameof keys must match those written in
    /// GetObjectData.
    /// </summary>
    private VideoTimeSlice(SerializationInfo info, StreamingContext context)
    {
        Start = Serialization.GetInt32(info, nameof(Start), 0);
        End = Serialization.GetInt32(info, nameof(End), 0);
    }

    public VideoTimeSlice(VideoTimeSlice other, CopyOptions copyOptions)
    {
        start = other.start;
        end = other.end;
    }

    #region IVideoTimeSlice Members

    public int Start
    {
        get => start;
        set => start = value;
    }

    public int End
    {
        get => end;
        set => end = value;
    }

    #endregion

    #region IXElementCreator Members

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute("start", Start),
            new XAttribute("end", End));
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // The explicit int conversion throws ArgumentNullException when the attribute is missing,
        // since the ! only silences the compiler, and FormatException for non-integer text.
        Start = (int)xelement.Attribute("start")!;
        End = (int)xelement.Attribute("end")!;
    }

    #endregion

    #region ISerializable Members

    /// <inheritdoc />
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(nameof(Start), Start);
        info.AddValue(nameof(End), End);
    }

    #endregion

    #region Methods

    public override string ToString()
    {
        return $"start={Start}, end={End}";
    }

    #endregion

    public bool ContentEquals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Exact runtime types must match, and the class is sealed, so only another VideoTimeSlice
        // can compare equal.
        if (GetType() != obj.GetType())
        {
            return false;
        }

        // Example: (0,100) against (0,100) returns true, while (0,100) against (10,100) passes the
        // End check and fails on Start.
        var o = (IVideoTimeSlice)obj;

        if (!End.Equals(o.End))
        {
            return false;
        }

        if (!Start.Equals(o.Start))
        {
            return false;
        }

        return true;
    }
}
