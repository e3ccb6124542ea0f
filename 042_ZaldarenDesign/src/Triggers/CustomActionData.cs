/*
 * Holds one trigger action's data: an enum name, a string, a Guid and a bool. These four values
 * are persisted three ways: XmlSerializer through the XmlAttribute properties, CreateXElement and
 * ReadXElement with shorter attribute names, and GetObjectData and SetObjectData, which the undo
 * history's Save and Restore also use. The Guid, StringData and BoolData setters mark the current
 * project dirty when the value actually changes. The constructors, ReadXElement, SetObjectData and
 * ReplaceGuidFast write the fields directly and never mark it dirty.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Design.Triggers;

/// <summary>
///   An instance of a custom action (trigger action).
/// </summary>
[Serializable]
[XmlRoot("customActionData")]
public sealed class CustomActionData : ICustomActionData, IXElementCreator, IHistoryData, ISerializable, IIdentifierOwner
{
    #region Fields

    private bool booldata;

    private Guid guid = Guid.Empty;

    /// <summary>
    /// These empty-string defaults, together with Guid.Empty and false, make a parameterless
    /// instance satisfy IsEmpty.
    /// </summary>
    private string enumName = string.Empty;

    private string stringdata = string.Empty;

    #endregion

    #region Constructors

    /// <summary>
    ///   Empty constructor for XmlSerializer.
    /// </summary>
    public CustomActionData()
    {
        // intentionally empty
    }

    public CustomActionData(Guid guid, string enumName)
    {
        this.guid = guid;
        this.enumName = enumName;
    }

    public CustomActionData(Guid guid, string enumName, string stringData)
    {
        this.guid = guid;
        this.enumName = enumName;
        stringdata = stringData;
    }

    /// <summary>
    /// Copies all four fields, guid included, so the copy refers to the same identifier as the
    /// source.
    /// </summary>
    public CustomActionData(CustomActionData other, CopyOptions copyOptions)
    {
        enumName = other.enumName;
        stringdata = other.stringdata;
        guid = other.guid;
        booldata = other.booldata;
    }

    public CustomActionData(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Gets or sets the guid.
    /// </summary>
    [XmlAttribute("guid")]
    public Guid Guid
    {
        get
        {
            return guid;
        }
        set
        {
            // The comparison happens before the assignment, so only a real change marks
            // ProjectFile.Current dirty. With no current project, the value is still stored.
            var changed = guid != value;
            guid = value;
            if (changed && ProjectFile.Current != null) ProjectFile.Current.MakeDirty(false);
        }
    }

    /// <summary>
    /// The action enum string.
    /// </summary>
    [XmlAttribute("enumName")]
    public string EnumName
    {
        get
        {
            return enumName;
        }
        set
        {
            enumName = value;
        }
    }

    [XmlAttribute("stringdata")]
    public string StringData
    {
        get
        {
            return stringdata;
        }
        set
        {
            var changed = stringdata != value;
            stringdata = value;
            if (changed && ProjectFile.Current != null) ProjectFile.Current.MakeDirty(false);
        }
    }

    [XmlAttribute("booldata")]
    public bool BoolData
    {
        get
        {
            return booldata;
        }
        set
        {
            var changed = booldata != value;
            booldata = value;
            if (changed && ProjectFile.Current != null) ProjectFile.Current.MakeDirty(false);
        }
    }

    /// <summary>
    /// True only when all four fields hold their defaults. A null string, which ReadXElement leaves
    /// when an attribute is missing, is not equal to string.Empty, so such an instance is not
    /// empty.
    /// </summary>
    public bool IsEmpty => EnumName == string.Empty && StringData == string.Empty && Guid == Guid.Empty && BoolData == false;

    #endregion

    #region Explicit Interface Methods

    /// <summary>
    ///   Return the state information.
    /// </summary>
    /// <returns></returns>
    IHistoryState IHistoryData.Save()
    {
        return History.HistoryState.FromISerializable(this, true, false);
    }

    /// <summary>
    ///   Restore the previous state.
    /// </summary>
    /// <param name="state"></param>
    void IHistoryData.Restore(IHistoryState state)
    {
        // The history state becomes the context's additional data, and its SerializationInfo goes
        // through SetObjectData, so a restore writes the fields directly and does not mark the
        // project dirty.
        var context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        // The attribute names here are data, g and bool, not the stringdata, guid and booldata
        // names that XmlSerializer uses. ReadXElement must read the same names this method writes.
        return new XElement(name, new XAttribute("enumName", enumName), new XAttribute("data", stringdata),
            new XAttribute("g", guid), new XAttribute("bool", booldata)
        );
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // The string casts give null for a missing attribute, while the Guid and bool casts throw
        // ArgumentNullException, so g and bool must be present.
        enumName = (string)xelement.Attribute("enumName");
        stringdata = (string)xelement.Attribute("data");
        guid = (Guid)xelement.Attribute("g");
        booldata = (bool)xelement.Attribute("bool");
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    ///   Used to reflect and hydrate serialized data.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    private CustomActionData(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    /// <summary>
    ///   Sets the object data from serialized data.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Each string and bool read passes the current field value as its third argument, while
        // guid passes Guid.Empty. The keys must match the four that GetObjectData writes.
        enumName = Serialization.GetString(info, "enumName", enumName);
        stringdata = Serialization.GetString(info, "stringdata", stringdata);
        guid = Serialization.GetValue(info, "guid", Guid.Empty);
        booldata = Serialization.GetBoolean(info, "booldata", booldata);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("enumName", enumName);
        info.AddValue("guid", guid);
        info.AddValue("stringdata", stringdata);
        info.AddValue("booldata", booldata);
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Replaces the identifier only on an exact match and writes the field directly, so no dirty
    /// marking happens here.
    /// </summary>
    public void ReplaceGuidFast(Guid oldguid, Guid newguid)
    {
        if (guid == oldguid)
        {
            guid = newguid;
        }
    }

    #endregion

    IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
    {
        get
        {
            // Yields exactly one pair, this instance's guid with itself as owner, even when guid
            // is Guid.Empty.
            yield return (guid, this);
        }
    }
}
