/*
 * Table-of-contents entry for a slide draw. It reuses TocSlideEntry's lookup of the slide by its
 * Guid and adds a flag for showing the draw's content. The flag is written to the XML attribute
 * "show", to the binary serialization key "showSlideDrawContent", and carried over by the copy
 * constructor. The entry always reports itself as a group.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

[Serializable]
public sealed class TocSlideDrawEntry : TocSlideEntry, IPlayerOutlineSlideDrawItem, ITocSlideDrawEntry
{
    #region Consts

    internal new const string LocalName = "tocSlideDrawEntry";

    #endregion

    private bool showSlideDrawContent;

    protected override XName XName => LocalName;

    #region Constructors

    /// <summary>
    /// The slide draw is cast to ISlide so that the base can store its Guid; an object that does
    /// not implement ISlide throws InvalidCastException here.
    /// </summary>
    public TocSlideDrawEntry(IPlayerSlideDraw slide)
        : base((ISlide)slide)
    {
    }

    public TocSlideDrawEntry(TocSlideDrawEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        showSlideDrawContent = other.showSlideDrawContent;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TocSlideDrawEntry"/> class.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    public TocSlideDrawEntry(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    #endregion

    #region IXSerializable Members

    /// <summary>
    /// Creates the x element.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <returns>XElement.</returns>
    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        // This attribute name must match the one ReadXElement reads back.
        element.Add(new XAttribute("show", showSlideDrawContent));
        return element;
    }

    /// <summary>
    /// Reads the x element.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit bool conversion throws if the "show" attribute is missing or does not parse
        // as a boolean.
        showSlideDrawContent = (bool)xelement.Attribute("show");
    }

    #endregion

    #region Serialization

    private TocSlideDrawEntry(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        // This key must match the one SetObjectData checks when the entry is deserialized.
        info.AddValue("showSlideDrawContent", showSlideDrawContent);
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry,
        System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        // The base gets each entry first and returns true when it consumed it; only entries it did
        // not consume are tried as the flag.
        if (base.SetObjectData(entry, c, context)) return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "showSlideDrawContent", ref showSlideDrawContent))
            return true;

        return false;
    }

    #endregion

    #region Properties

    public bool ShowSlideDrawContent
    {
        get => showSlideDrawContent;
        set => showSlideDrawContent = value;
    }

    public override bool IsGroup => true;
    /// <summary>
    /// The slide is resolved again on every read and is null when no slide with the Guid exists; a
    /// resolved slide that is not an IPlayerSlideDraw makes the cast throw.
    /// </summary>
    public IPlayerSlideDraw SlideDraw => (IPlayerSlideDraw)Slide;

    #endregion

    #region Methods

    public override string ToString()
    {
        return
            $"\"tocSlideDrawEntry\": {{ \"name\": \"{Name}\", \"hidden\": \"{Hidden}\", \"showSlideDrawContent\": \"{ShowSlideDrawContent}\", \"entries\": {Entries} }}";
    }

    public System.Collections.Generic.IList<string> GetAdditionalEmbedChars()
    {
        // Returns an empty list instead of throwing when the referenced slide cannot be found in
        // the current project.
        if (Slide is null) return new System.Collections.Generic.List<string>();
        return Slide.GetAdditionalEmbedChars();
    }

    #endregion
}
