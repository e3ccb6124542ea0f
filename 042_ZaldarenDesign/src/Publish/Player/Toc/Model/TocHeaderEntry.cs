using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

/// <summary>
/// represents a Toc header
/// note: this inherits from TocEntry just so that it can be stored in the Toc tree view list
/// for a "ITocEntry"
/// </summary>
[Serializable]
public sealed class TocHeaderEntry : TocEntry, ITocHeaderEntry
{
    /// <summary>
    /// Hides the base LocalName so that headers are written and read as "tocHdrEntry", which the
    /// factory maps back to this type.
    /// </summary>
    internal new const string LocalName = "tocHdrEntry";

    protected override XName XName => LocalName;

    public override string Id => "_player." + CommonUtils.GetUniqueKey(Guid);

    /// <summary>
    /// A header's name always counts as overridden rather than taken from content.
    /// </summary>
    public override bool NameOverridden => true;

    /// <summary>
    /// default ctor for serialization
    /// </summary>
    public TocHeaderEntry()
    {
    }

    /// <summary>
    /// copy constructor
    /// </summary>
    public TocHeaderEntry(TocHeaderEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// define a new header entry
    /// </summary>
    public TocHeaderEntry(string name, LocalizedString localizedString)
        : base(name, localizedString)
    {
    }

    /// <summary>
    /// deserialization ctor
    /// </summary>
    public TocHeaderEntry(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    #region serialization related stuff

    private TocHeaderEntry(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        return base.SetObjectData(entry, c, context);
    }

    #endregion
#pragma warning restore SYSLIB0051 // Type or member is obsolete

    public override string ToString()
    {
        return $"\"tocHeaderEntry\": {{ \"name\": \"{Name}\", \"hidden\": \"{Hidden}\", \"entries\": {Entries} }}";
    }
}
