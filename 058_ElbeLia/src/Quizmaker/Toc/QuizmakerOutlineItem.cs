/*
 * Adapter that presents a single slide as a player outline item and as a TOC slide entry. The
 * display members (id, expand state, text, per-language text, grouping and sub-items) all delegate
 * to the slide viewed as an outline item. Additional embed characters are fetched once at
 * construction. Serialization, cloning, disposal, ownership and versioning members throw
 * NotSupportedException, event accessors ignore handlers, and unassigned properties return their
 * defaults. In practice only the display members are usable.
 */
using Zaldaren;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;

namespace ElbeLia.Quizmaker.Toc;

internal sealed class QuizmakerOutlineItem : InfiniteLifetimeMarshalByRefObject, IPlayerOutlineItem, IPlayerOutlineSlideDrawItem, ITocSlideDrawEntry, ITocSlideEntry
{
    private readonly ISlide slide;
    /// <summary>
    /// Filled once in the constructor. GetAdditionalEmbedChars hands back this stored list rather
    /// than asking the slide again.
    /// </summary>
    private readonly IList<string> additionalEmbedChars;

    /// <summary>
    /// This is null when the slide does not implement IPlayerOutlineItem. In that case every
    /// delegating member below throws a NullReferenceException when read.
    /// </summary>
    private IPlayerOutlineItem SlideOutlineItem => this.slide as IPlayerOutlineItem;

    public QuizmakerOutlineItem(ISlide slide, string customText)
    {
        this.slide = slide;
        this.additionalEmbedChars = slide.GetAdditionalEmbedChars();
    }

    public string Id => this.SlideOutlineItem.Id;

    public bool Expand => this.SlideOutlineItem.Expand;

    public string Text => this.SlideOutlineItem.Text;

    string IPlayerOutlineItem.TextForLanguage(ILanguage language)
    {
        return this.SlideOutlineItem.TextForLanguage(language);
    }

    /// <summary>
    /// Returns exactly what the explicit TextForLanguage implementation returns: the slide's text
    /// for that language.
    /// </summary>
    public string GetNameForLanguage(ILanguage language)
    {
        return this.SlideOutlineItem.TextForLanguage(language);
    }

    public bool IsGroup => this.SlideOutlineItem.IsGroup;

    public IPlayerOutline SubItems => this.SlideOutlineItem.SubItems;

    /// <summary>
    /// Always the enum's default value, whatever the slide is.
    /// </summary>
    public PlayerLinkType PlayerLinkType => default(PlayerLinkType);

    public IPlayerSlideDraw SlideDraw { get; }

    public bool ShowSlideDrawContent => true;

    public IList<string> GetAdditionalEmbedChars()
    {
        return this.additionalEmbedChars;
    }

    #region ISerializable interface members
    /// <summary>
    /// Throws, so the item cannot be binary-serialized. Clone, XML writing and reading, and
    /// deserialization callbacks throw in the same way.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region ICloneable interface members
    public object Clone()
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IXElementCreator interface members
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IXSerializable interface members
    public void ReadXElement(XElement element, IXContext context)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IDeserializationCallback interface members
    public void OnDeserialization(object sender)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IDisposable interface members
    /// <summary>
    /// Dispose throws too, so a using block or owner cleanup that disposes this item will raise
    /// NotSupportedException.
    /// </summary>
    public void Dispose()
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IUndoable interface members
    /// <summary>
    /// Get-only auto-properties that no constructor sets keep their defaults: null references,
    /// Guid.Empty, zero and false.
    /// </summary>
    public Zaldaren.Undo.IUndoManager UndoManager { get; }
    #endregion

    #region ICollectionItem interface members
    public Guid Guid { get; set; }

    public Zaldaren.Collections.Generic.IThreadSafeList Owner { get; set; }

    public string UniqueKey { get; }

    /// <summary>
    /// These add and remove accessors discard the handler, so subscribers to Removed, Disposing and
    /// the change events below are never called.
    /// </summary>
    public event EventHandler Removed { add { } remove { } }

    public event EventHandler Disposing { add { } remove { } }

    public Guid VersionGuid { get; }

    public int Version { get; }

    public bool IsDisposing { get; }

    public bool IsDisposed { get; }

    public object? SyncRoot { get; }

    public event Zaldaren.Collections.GuidChangedEventHandler? GuidChanged
    {
        add
        {
        }

        remove
        {
        }
    }

    public event Zaldaren.Collections.OwnerChangeEventHandler? OwnerChanging
    {
        add
        {
        }

        remove
        {
        }
    }

    public event Zaldaren.Collections.OwnerChangeEventHandler? OwnerChanged
    {
        add
        {
        }

        remove
        {
        }
    }

    /// <summary>
    /// Every ownership, versioning and key method throws, so this item cannot be placed in an
    /// owning collection that relies on them.
    /// </summary>
    public void SetVersion(Guid id)
    {
        throw new NotSupportedException();
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new NotSupportedException();
    }

    public void NotifyOwnerChanging(Zaldaren.Collections.OwnerChangeReason reason = default)
    {
        throw new NotSupportedException();
    }

    public void NotifyOwnerChanged(Zaldaren.Collections.OwnerChangeReason reason = default)
    {
        throw new NotSupportedException();
    }

    public void NotifyAdded()
    {
        throw new NotSupportedException();
    }

    public void NotifyRemoved()
    {
        throw new NotSupportedException();
    }

    public string GetAbsoluteKey(object context)
    {
        throw new NotSupportedException();
    }

    public string GetRelativeKey(Zaldaren.Collections.ICollectionItem oTarget, object context)
    {
        throw new NotSupportedException();
    }

    public void SetOwnerInternal(Zaldaren.Collections.Generic.IThreadSafeList newOwner)
    {
        throw new NotSupportedException();
    }

    public XElement CreateXElement(IXWriter writer)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region ITocEntry interface members
    /// <summary>
    /// The settable TOC properties are plain storage and are not derived from the slide. For
    /// example, ReferenceGuid stays Guid.Empty unless a caller assigns it.
    /// </summary>
    public ITableOfContents TableOfContents { get; set; }

    public ITocEntries Entries { get; set; }

    public Guid ReferenceGuid { get; set; }

    public string Name { get; set; }

    public int Index { get; set; }

    public bool IsExpanded { get; set; }

    /// <summary>
    /// NameOverridden, Hidden and IsValid have no setters and are never assigned, so they always
    /// read false.
    /// </summary>
    public bool NameOverridden { get; }

    public Guid CorrelationGuid { get; set; }

    public bool Hidden { get; }

    public bool IsValid { get; }

    public Zaldaren.Design.Localization.Properties.LocalizedString LocalizedNameString { get; }

    /// <summary>
    /// Throws, so this entry cannot take part in matching against other TOC entries.
    /// </summary>
    public bool MatchesEntry(ITocEntry entry)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region ITocSlideEntry interface members
    /// <summary>
    /// A separate get-only property that is never assigned, so it reads null. The wrapped slide is
    /// reached only through the delegating outline members.
    /// </summary>
    public ISlide Slide { get; }
    #endregion

    #region ITranslatable interface members
    /// <summary>
    /// Reading TranslationsPath throws.
    /// </summary>
    public Zaldaren.Globalization.HumanTranslationReview.TranslationsPath TranslationsPath => throw new NotSupportedException();
    #endregion
}
