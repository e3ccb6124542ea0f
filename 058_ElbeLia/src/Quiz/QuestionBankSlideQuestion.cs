/*
 * Records one question slide's place in a question bank by the slide's Guid, with flags for
 * excluding it from the draw, including it in the shuffle, and a link type. Its four fields are
 * filled in four ways: from a slide at construction, by the copy constructor, by ReadXElement from
 * a "bankSld" element, or entry by entry through SetObjectData. CreateXElement and GetObjectData
 * write the same four fields back out.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using System;
using Zaldaren.History;
using Zaldaren.Enums;
using Zaldaren.Design;
namespace ElbeLia.Quiz;

[Serializable]
public sealed class QuestionBankSlideQuestion :
    HistoryCollectionItem,
    IQuestionBankSlideQuestion
{

    #region Fields

    bool exclude;
    bool include;
    GridListItemLinkType link;
    Guid slideguid;

    #endregion

    #region Constructors

    public QuestionBankSlideQuestion(ISlide questionSlide)
    {
        // Only the slide's Guid is kept, not the slide itself; the two flags start false and the
        // link starts at its enum default.
        slideguid = questionSlide.Guid;
    }

    public QuestionBankSlideQuestion(QuestionBankSlideQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        exclude = other.exclude;
        link = other.link;
        slideguid = other.slideguid;
        include = other.include;
    }

    /// <summary>
    /// The body sets no fields itself; they take values from XML only through ReadXElement.
    /// </summary>
    public QuestionBankSlideQuestion(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// These three setters store the value directly, with no change check and no AddHistory call,
    /// unlike the setters in QuestionDefaults.
    /// </summary>
    public bool ExcludeFromDraw
    {
        get => exclude;
        set => exclude = value;
    }

    public bool IncludeInShuffle
    {
        get => include;
        set => include = value;
    }

    public GridListItemLinkType Link
    {
        get => link;
        set => link = value;
    }

    /// <summary>
    /// Read-only: the Guid changes only through construction, ReadXElement or SetObjectData.
    /// </summary>
    public Guid SlideGuid => slideguid;
    #endregion

    #region Overrides

    protected override XName XName => "bankSld";

    #endregion

    #region IXSerializable Members

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(
             EnumValue.ToXAttribute("link", link),
             new XAttribute("exc", exclude),
             new XAttribute("sldG", slideguid),
              new XAttribute("inc", include)
        );
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Each attribute is cast with no fallback, so an element missing exc, sldG or inc makes
        // the cast throw rather than leave the field at its default.
        link = xelement.Attribute<GridListItemLinkType>("link");
        exclude = (bool)xelement.Attribute("exc");
        slideguid = (Guid)xelement.Attribute("sldG");
        include = (bool)xelement.Attribute("inc");
    }

    #endregion

    #region ISerializable Members

    private QuestionBankSlideQuestion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("exclude", exclude);
        info.AddValue("link", link);
        info.AddValue("slideguid", slideguid); ;
        info.AddValue("include", include);
    }

    /// <summary>
    /// Each entry is offered to the base first, then tried against link, exclude and slideguid in
    /// turn; the first match sets its field and returns true, and the include check's result is
    /// returned as-is.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        object oValue;

        if ((oValue = entry.GetValue("link")) != null)
        {
            link = (GridListItemLinkType)oValue;
            return true;
        }

        if (entry.GetBoolean(c, "exclude", ref exclude))
            return true;
        if (entry.GetGuid(c, "slideguid", ref slideguid))
            return true;
        return entry.GetBoolean(c, "include", ref include);
    }
    #endregion
}
