/*
 * Forms the common base for assets in a history-tracked collection. It holds the asset type and
 * display name, plus links to the owning assets and collection, which are set through internal
 * setters. The type and name are stored as XML attributes and, in the legacy format, as
 * SerializationInfo entries. When a legacy Guid changes, the owning collection reindexes the
 * asset. Disposing the asset detaches it from that collection before base cleanup runs.
 */
using System.Collections.Generic;
using Zaldaren.DataModel.History;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Zaldaren.Caching;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using static Zaldaren.Runtime.Serialization.Serialization;
using System;

namespace Zaldaren.Design;

[Serializable]
internal abstract class BaseAsset : HistoryCollectionItem, INotifyPropertyChanged
{
    private Zaldaren.Enums.AssetType assetType;
    private string displayName = string.Empty;
    private IAssets assets;
    private AssetCollection owningCollection;

    protected BaseAsset()
    {
    }

    protected BaseAsset(BaseAsset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        assetType = other.assetType;
        displayName = other.displayName;
    }

    protected BaseAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public IAssets Assets => assets;

    /// <summary>
    /// An asset not yet attached to an IAssets falls back to the current project file.
    /// </summary>
    public IProjectFile ProjectFile => Assets == null ? Zaldaren.Design.ProjectFile.Current : Assets.ProjectFile;

    internal AssetCollection OwningCollection => owningCollection;

    /// <summary>
    /// Null when there is no project file, no project or no cache.
    /// </summary>
    protected IProjectResourceCache Cache => ProjectFile?.Project?.Cache;

    /// <summary>
    /// Fix for old Captions - display name 
    /// </summary>
    protected virtual string CorrectLegacyDisplayName(string legacyDisplayName, IList<IShape> captionableShapes)
    {
        // The pattern matches names beginning with Guid-shaped text, braced or bare, or beginning
        // with 22 letters, digits, '+' or '/'. Only the start is checked, so any name with such a
        // prefix becomes empty.
        if (Regex.IsMatch(legacyDisplayName, @"^([0-9a-f]{8}-?[0-9a-f]{4}-?[1-5][0-9a-f]{3}-?[0-9a-f]{4}-?[0-9a-f]{12}|\{[0-9a-f]{8}-?[0-9a-f]{4}-?[1-5][0-9a-f]{3}-?[0-9a-f]{4}-?[0-9a-f]{12}\}|[A-Za-z0-9+\/]{22})", RegexOptions.IgnoreCase))
        {
            return string.Empty;
        }

        // For example, "Closed Captions Editor (English)" yields "English". Names that match
        // neither pattern are returned unchanged.
        var m = Regex.Match(legacyDisplayName, @"^(?:Closed Captions Editor \()(.+)\)$");

        if (m.Success && m.Groups.Count == 2)
        {
            return m.Groups[1].Value;
        }

        return legacyDisplayName;
    }

    #region IAsset Members

    public Zaldaren.Enums.AssetType AssetType
    {
        get => assetType;
        set
        {
            // Raises PropertyChanged only on an actual change, so assigning the current type is
            // silent.
            if (assetType != value)
            {
                assetType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Unlike AssetType, setting the display name raises no PropertyChanged.
    /// </summary>
    public virtual string DisplayName
    {
        get => displayName;
        set => displayName = value;
    }

    /// <summary>
    /// Defaults to the base UniqueKey, so subclasses that do not override it share that key as
    /// their stream name.
    /// </summary>
    public virtual string StreamName => UniqueKey;

    public virtual bool IsMissing => false;

    #endregion

    /// <summary>
    /// Plain assignment with no notification. The code that adds or removes the asset must keep
    /// this link in step.
    /// </summary>
    internal void SetAssetsInternal(IAssets value)
    {
        assets = value;
    }

    internal void SetOwningCollectionInternal(AssetCollection value)
    {
        owningCollection = value;
    }

    protected override void DisposeManagedResources()
    {
        // Detaches the asset from its owning collection before base cleanup, so the collection no
        // longer lists a disposed item.
        OwningCollection?.Remove(this as IAsset);
        base.DisposeManagedResources();
    }

    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        var type = this.AssetType;
        // Timelines are written as slides only when the writer has a language set. Reading back
        // then yields Slide, not Timeline.
        if (this.AssetType == Enums.AssetType.Timeline && writer.Language != null)
        {
            type = Enums.AssetType.Slide;
        }

        xelement.Add(new XAttribute("type", type),
            new XAttribute("displayName", this.displayName ?? string.Empty));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        this.assetType = xelement.Attribute<Enums.AssetType>("type");
        // The explicit string conversion yields null when the attribute is missing, and
        // CreateXElement then writes it back as empty.
        this.displayName = (string)xelement.Attribute("displayName");
    }

    #endregion

    #region Legacy Serialization

    protected BaseAsset(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("assettype", this.assetType);
        info.AddValue("displayname", this.displayName);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Captures the Guid before the base reads the entry. If the entry changed it, the owning
        // collection reindexes this asset under the new Guid.
        Guid guid = Guid;
        if (base.SetObjectData(entry, c, context))
        {
            if (guid != Guid)
            {
                if (OwningCollection != null)
                {
                    OwningCollection.ReindexAssetGuid((IAsset)this);
                }
            }
            return true;
        }

        object id;
        string str1 = null;
        // Each entry carries one key. Display name is tried first, then asset type.
        if (entry.GetString(c, "displayname", ref str1))
        {
            this.displayName = str1;
        }
        else if ((id = entry.GetValue("assettype")) != null)
        {
            // Unboxes the stored value straight to the enum type.
            this.assetType = (Zaldaren.Enums.AssetType)id;
        }
        else
            return false;
        // False for keys neither the base nor this class recognised.
        return true;
    }

    #endregion

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the caller's name, so the AssetType setter reports "AssetType".
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
