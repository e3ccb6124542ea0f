/*
 * Models a single timeline marker with an id, an optional name, a committed Time and a separate
 * PaintTime. Editing moves PaintTime, and CommitChanges later copies it into Time. Every
 * construction and load path leaves PaintTime equal to Time, so a new or freshly loaded marker has
 * no pending change. The marker is saved in two forms: binary entries keyed by
 * BinarySerializationConstants and XML attributes keyed by SerializationConstants, and the two use
 * different keys for time ("time" and "t"). CompareTo sorts markers by PaintTime.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Properties;
using Zaldaren.Translation;
using System;

namespace Zaldaren.Timeline.Model;

using Resources = Zaldaren.Timeline.Properties.Resources;
/// <summary>
/// Timeline marker.
/// </summary>
[Serializable]
public class TimelineCuePoint : HistoryCollectionItem, IComparable, ITimelineCuePoint
{
    /// <summary>
    /// The time the marker is drawn at; it differs from time only while an edit is still
    /// uncommitted.
    /// </summary>
    private int paintTime;
    private int time;

    #region BinarySerializationConstants

    private static class BinarySerializationConstants
    {
        /// <summary>Time.</summary>
        public const string Time = "time";

        /// <summary>Id.</summary>
        public const string Id = "id";

        /// <summary>Name.</summary>
        public const string Name = "name";
    }

    #endregion

    #region SerializationConstants

    private static class SerializationConstants
    {
        /// <summary>Time.</summary>
        public const string Time = "t";

        /// <summary>Id.</summary>
        public const string Id = "id";

        /// <summary>Name.</summary>
        public const string Name = "name";
    }

    #endregion

    #region Properties API

    /// <summary>
    /// Cue point identifier.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Cue point name.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>Visual Display Time.</summary>
    public virtual int PaintTime
    {
        get { return paintTime; }
        set { paintTime = value; }
    }

    /// <summary>
    /// Gets and sets the time scoped to the current language.
    /// </summary>
    public virtual int Time
    {
        get { return time; }
        set { time = value; }
    }

    /// <summary>
    /// Here the language is ignored and Time is returned; overrides can return a time for each
    /// language, and CreateXElement writes whatever this method returns for the writer's language.
    /// </summary>
    public virtual int GetTimeForLanguage(ILanguage language)
    {
        return Time;
    }

    public virtual void ResetTimeForLanguage(ILanguage language)
    {
    }

    /// <summary>
    /// Always reports CuePoint, and any value assigned is discarded.
    /// </summary>
    public TimelineCuePointType TimelineCuePointType
    {
        get { return TimelineCuePointType.CuePoint;}
        set { }
    }

    public Guid TimelineCuePointOwner
    {
        get { return Guid.Empty;}
    }

    /// <summary>
    /// True when PaintTime is a whole multiple of interval, for example 1500 with an interval of
    /// 500; an interval of zero throws DivideByZeroException.
    /// </summary>
    public bool IsAligned(int interval)
    {
        return PaintTime % interval == 0;
    }

    #endregion

    #region Serialization API

    /// <inheritdoc />
    protected TimelineCuePoint(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <inheritdoc />
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(BinarySerializationConstants.Time, Time);
        info.AddValue(BinarySerializationConstants.Id, Id);
        info.AddValue(BinarySerializationConstants.Name, Name);
    }

    /// <summary>
    /// Binary loading fills only time through SetObjectData, so paintTime is copied from it here
    /// once the object graph is complete.
    /// </summary>
    public override void OnDeserialization(object? sender)
    {
        base.OnDeserialization(sender);
        paintTime = time;
    }

    #endregion

    #region IEditable Members

    public bool PreviewCommitChanges()
    {
        return PaintTime != Time;
    }

    /// <summary>
    /// Returns whether anything changed, so callers such as the collection can combine the results
    /// of many commits.
    /// </summary>
    public virtual bool CommitChanges()
    {
        if (PaintTime != Time)
        {
            Time = PaintTime;
            return true;
        }

        return false;
    }

    #endregion

    public TimelineCuePoint(XElement element, IXContext context) : base(element, context)
    {
    }

    /// <summary>Name of the XML element.</summary>
    protected override XName XName => "marker";

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);

        // A null Name gives a null item, which XElement.Add skips, so the name attribute is left
        // out and reads back as null.
        element.Add(new XAttribute(SerializationConstants.Time, GetTimeForLanguage(writer.Language)),
            new XAttribute(SerializationConstants.Id, Id), Name == null ? null : new XAttribute(SerializationConstants.Name, Name));

        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Time is read here and paintTime is set to match it, so after an XML load no change is
        // pending. A missing attribute makes these casts throw.
        time = (int)xelement.Attribute(SerializationConstants.Time)!;
        paintTime = time;
        Id = (int)xelement.Attribute(SerializationConstants.Id)!;
        Name = (string)xelement.Attribute(SerializationConstants.Name)!;
    }

    /// <summary>
    /// Each binary entry is offered first to the base class, then checked against the time, id and
    /// name keys in that order; returning true marks the entry as handled.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        // Writes straight into the time field by reference, so the virtual Time setter is not
        // called.
        if (Serialization.GetInt32(entry, c, BinarySerializationConstants.Time, ref time))
        {
            return true;
        }

        if (Serialization.TryGetInt32(entry, c, BinarySerializationConstants.Id, out var id))
        {
            Id = id;
            return true;
        }

        if (Serialization.TryGetString(entry, c, BinarySerializationConstants.Name, out var name))
        {
            Name = name;
            return true;
        }

        return false;
    }

    public TimelineCuePoint(int time, int id, string? name)
    {
        this.time = time;
        Id = id;
        Name = name;
        this.paintTime = time;
    }

    public TimelineCuePoint(TimelineCuePoint other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        time = other.time;
        Id = other.Id;
        Name = other.Name;
        paintTime = other.paintTime;
    }

    public int CompareTo(object? obj)
    {
        // Compares this point's PaintTime with the other point's PaintTime, like with like.
        return PaintTime.CompareTo(((ITimelineCuePoint)obj!).PaintTime);
    }

    public override string ToString()
    {
        // Shows Id and Time in seconds; for example, a Time of 2500 is formatted as 2.5.
        return string.Format(Resources.MarkerDisplayText, Id, Time / 1000F);
    }
}
