/*
 * Holds the paragraph-level settings of a text style, such as margins, alignment, tab stops,
 * numbering and spacing, together with a base span style for character settings. Every paragraph
 * setting is nullable, and null means the value is not set at this level. The object can be built
 * fresh for an owning TextStyle, copied from another instance, or read from XML. It is written to
 * XML through CreateXElement and read back through ReadXElement. For undo history it is saved and
 * restored through the same keys that GetObjectData writes and SetObjectData reads.
 */
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.Converters;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.Generic;

namespace Zaldaren.Design.TextStyles.Model;

[System.Serializable]
internal sealed class TextStyleBlockStyle : ITextStyleBlockStyle, IXSerializable, IHistoryData, System.Runtime.Serialization.ISerializable
{
    /// <summary>
    /// The owning style, kept in step with BaseSpanStyle.TextStyle whenever it is set through the
    /// TextStyle property.
    /// </summary>
    private TextStyle textStyle;
    /// <summary>
    /// Null means no custom tab stops are set. When it is assigned through the setter, it holds a
    /// list of its own.
    /// </summary>
    private List<float> customTabStops;

    #region - Properties - 

    /// <summary>
    /// Should not be null if these style properties are at the text style level.  If this is at the slide level, or stored in TextRange value AddInfo, then this can be null.
    /// </summary>
    public TextStyleSpanStyle BaseSpanStyle { get; private set; }

    #region Paragraph Style

    /// <summary>
    /// All paragraph properties in this region use null for "not set here". CreateXElement skips
    /// null values and ReadXElement turns a missing attribute back into null.
    /// </summary>
    public FlowDirection? FlowDirection { get; set; }

    public float? LeadingMargin { get; set; }

    public float? TrailingMargin { get; set; }

    public float? FirstLineMargin { get; set; }

    public TextAlign? Justification { get; set; }

    public float? DefaultTabStop { get; set; }

    public IEnumerable<float> CustomTabStops 
    {
        get { return customTabStops; }
        // ToList copies the sequence, so later changes to the caller's collection do not reach
        // this style; null stays null.
        internal set { customTabStops = value != null ? value.ToList() : null; }
    }

    public int? ItemNumber { get; set; }

    public int? IndentLevel { get; set; }

    public LineSpacingRule? LineSpacingRule { get; set; }

    public float? LineSpacing { get; set; }

    public float? IndentSize { get; set; }

    public float? SpacingBefore { get; set; }

    public float? SpacingAfter { get; set; }

    #endregion Paragraph Style

    public bool IsEmpty
    {
        get
        {
            // BaseSpanStyle is dereferenced without a check, so it must be non-null here. An empty
            // but non-null CustomTabStops list makes the style count as not empty.
            return BaseSpanStyle.IsEmpty &&
                   FlowDirection == null &&
                   LeadingMargin == null &&
                   TrailingMargin == null &&
                   FirstLineMargin == null &&
                   Justification == null &&
                   DefaultTabStop == null &&
                   CustomTabStops == null &&
                   ItemNumber == null &&
                   IndentLevel == null &&
                   LineSpacingRule == null &&
                   LineSpacing == null &&
                   IndentSize == null &&
                   SpacingBefore == null &&
                   SpacingAfter == null;
        }
    }

    /// <summary>
    /// Text Style that contains this block style.
    /// </summary>
    internal TextStyle TextStyle
    {
        get { return this.textStyle; }
        set
        {
            this.textStyle = value;
            // Passes the owner down so the span style and the block style always point to the same
            // TextStyle.
            this.BaseSpanStyle.TextStyle = value;
        }
    }

    /// <summary>
    /// Explicit interface member that exposes the concrete span style as its interface type.
    /// </summary>
    ITextStyleSpanStyle ITextStyleBlockStyle.BaseSpanStyle => BaseSpanStyle;

    #endregion Properties

    #region - Constructors –

    public TextStyleBlockStyle(TextStyle textStyle)
    {
        this.textStyle = textStyle;
        // Gives the base span style the same owner at construction, so the owners agree from the
        // start.
        this.BaseSpanStyle = new TextStyleSpanStyle(textStyle);
    }

    /// <summary>
    /// Custom tab stops are copied into a list of the copy's own. The TextStyle
    /// owner is not set and stays null until it is assigned.
    /// </summary>
    public TextStyleBlockStyle(TextStyleBlockStyle other, CopyOptions copyOptions)
    {
        // The span style is cloned through ObjectCloner rather than shared, so editing the copy's
        // character settings leaves the source unchanged.
        this.BaseSpanStyle = ObjectCloner.CloneMember(other.BaseSpanStyle, copyOptions);
        this.FlowDirection = other.FlowDirection;
        this.Justification = other.Justification;
        this.LineSpacingRule = other.LineSpacingRule;
        this.LeadingMargin = other.LeadingMargin;
        this.TrailingMargin = other.TrailingMargin;
        this.FirstLineMargin = other.FirstLineMargin;
        this.DefaultTabStop = other.DefaultTabStop;
        // Goes through the internal setter, which copies the tab stops into a new list instead of
        // sharing the source's list.
        this.CustomTabStops = other.CustomTabStops;

        this.LineSpacing = other.LineSpacing;
        this.IndentSize = other.IndentSize;
        this.SpacingBefore = other.SpacingBefore;
        this.SpacingAfter = other.SpacingAfter;

        this.ItemNumber = other.ItemNumber;
        this.IndentLevel = other.IndentLevel;
    }

    public TextStyleBlockStyle(XElement element, IXContext context, TextStyle textStyle)
    {
        // The TextStyle is still null while reading, so the base span style is built without an
        // owner at first.
        this.ReadXElement(element, context);
        // Assigned after reading, because the setter needs BaseSpanStyle, which ReadXElement
        // creates, and it then passes the owner into it.
        this.TextStyle = textStyle;
    }

    #endregion Constructors

    #region - Serialization -

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(name);
        // The base span style is always written as a child element, even when it has no settings,
        // and ReadXElement always reads it back.
        element.Add(this.BaseSpanStyle.CreateXElement(writer, "baseSpStl"));
        if (FlowDirection != null)
            element.Add(EnumValue.ToXAttribute("flowDir", FlowDirection.Value));

        if (LeadingMargin != null)
            element.Add(new XAttribute("lMarg", LeadingMargin.Value));
        if (TrailingMargin != null)
            element.Add(new XAttribute("tMarg", TrailingMargin.Value));
        if (FirstLineMargin != null)
            element.Add(new XAttribute("flMarg", FirstLineMargin.Value));
        if (Justification != null)
            element.Add(EnumValue.ToXAttribute("just", Justification.Value));
        if (DefaultTabStop != null)
            element.Add(new XAttribute("defTab", DefaultTabStop.Value));
        if (customTabStops != null)
            element.Add(customTabStops.CreateXElement("custTabS", ts => new XElement("ts", ts)));

        if (ItemNumber != null)
            element.Add(new XAttribute("itemN", ItemNumber.Value));
        if (IndentLevel != null)
            element.Add(new XAttribute("indentLev", IndentLevel.Value));
        if (LineSpacingRule != null)
            element.Add(EnumValue.ToXAttribute("lsRule", LineSpacingRule.Value));
        if (LineSpacing != null)
            element.Add(new XAttribute("lineSp", LineSpacing.Value));
        if (IndentSize != null)
            element.Add(new XAttribute("indentSz", IndentSize.Value));
        if (SpacingBefore != null)
            element.Add(new XAttribute("spacBef", SpacingBefore.Value));
        if (SpacingAfter != null)
            element.Add(new XAttribute("spacAft", SpacingAfter.Value));

        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        // The base span style is rebuilt from its child element and gets the current TextStyle,
        // which is null when this is called from the XML constructor.
        this.BaseSpanStyle = new TextStyleSpanStyle(element.Element("baseSpStl"), context, this.TextStyle);

        // Each value is read only when its attribute exists, and is otherwise reset to null, so
        // reading fully replaces any earlier state.
        FlowDirection = element.HasAttribute("flowDir") ? element.Attribute<FlowDirection>("flowDir") : (FlowDirection?)null;

        LeadingMargin = element.HasAttribute("lMarg") ? (float)element.Attribute("lMarg") : (float?)null;
        TrailingMargin = element.HasAttribute("tMarg") ? (float)element.Attribute("tMarg") : (float?)null;
        FirstLineMargin = element.HasAttribute("flMarg") ? (float)element.Attribute("flMarg") : (float?)null;
        Justification = element.HasAttribute("just") ? element.Attribute<TextAlign>("just") : (TextAlign?)null;
        DefaultTabStop = element.HasAttribute("defTab") ? (float)element.Attribute("defTab") : (float?)null;
        // Writes the field directly, skipping the copying setter, because the list is already
        // newly built from the XML.
        this.customTabStops = element.HasElement("custTabS") ? element.Element("custTabS").ToList<float>(ts => (float)ts) : null;

        ItemNumber = element.HasAttribute("itemN") ? (int)element.Attribute("itemN") : (int?)null;
        IndentLevel = element.HasAttribute("indentLev") ? (int)element.Attribute("indentLev") : (int?)null;
        LineSpacingRule = element.HasAttribute("lsRule") ? element.Attribute<LineSpacingRule>("lsRule") : (LineSpacingRule?)null;
        LineSpacing = element.HasAttribute("lineSp") ? (float)element.Attribute("lineSp") : (float?)null;
        IndentSize = element.HasAttribute("indentSz") ? (float)element.Attribute("indentSz") : (float?)null;
        SpacingBefore = element.HasAttribute("spacBef") ? (float)element.Attribute("spacBef") : (float?)null;
        SpacingAfter = element.HasAttribute("spacAft") ? (float)element.Attribute("spacAft") : (float?)null;
    }

    /// <summary>
    /// Stores each setting under a short key, and SetObjectData reads back the same keys. Custom
    /// tab stops and the owning TextStyle are not among the stored values.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        info.AddValue("bSS", this.BaseSpanStyle);
        info.AddValue("fD", this.FlowDirection);
        info.AddValue("lM", this.LeadingMargin);
        info.AddValue("tM", this.TrailingMargin);
        info.AddValue("fLM", this.FirstLineMargin);
        info.AddValue("j", this.Justification);
        info.AddValue("dTS", this.DefaultTabStop);
        info.AddValue("iN", this.ItemNumber);
        info.AddValue("iL", this.IndentLevel);
        info.AddValue("lSR", this.LineSpacingRule);
        info.AddValue("linS", this.LineSpacing);
        info.AddValue("iS", this.IndentSize);
        info.AddValue("sB", this.SpacingBefore);
        info.AddValue("sA", this.SpacingAfter);
    }

    // The special constructor is used to deserialize values.
    public TextStyleBlockStyle(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        this.SetObjectData(info, context);
    }

    private void SetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        // Replaces the base span style with the stored instance, so anything still holding the
        // previous span style object no longer sees this style's values.
        this.BaseSpanStyle = info.TryGetValue<TextStyleSpanStyle>("bSS");
        this.FlowDirection = info.TryGetValue<FlowDirection?>("fD");
        this.Justification = info.TryGetValue<TextAlign?>("j");
        this.LineSpacingRule = info. TryGetValue<Enums.LineSpacingRule?>("lSR");
        this.LeadingMargin = info.TryGetValue<float?>("lM");
        this.TrailingMargin = info.TryGetValue<float?>("tM");
        this.FirstLineMargin = info.TryGetValue<float?>("fLM");
        this.DefaultTabStop = info.TryGetValue<float?>("dTS");
        this.LineSpacing = info.TryGetValue<float?>("linS");
        this.IndentSize = info.TryGetValue<float?>("iS");
        this.SpacingBefore = info.TryGetValue<float?>("sB");
        this.SpacingAfter = info.TryGetValue<float?>("sA");

        this.ItemNumber = info.TryGetValue<int?>("iN");
        this.IndentLevel = info.TryGetValue<int?>("iL");
    }

    #endregion Serialization

    #region - Methods –

    /// <summary>
    /// Takes a history snapshot of this object through its ISerializable support, which goes
    /// through GetObjectData.
    /// </summary>
    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        // The history state is passed as the streaming context's additional data, so code that
        // runs during the restore can reach it.
        var context = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Other, state);
        // Restore goes through the same SetObjectData as deserialization, so every stored setting
        // is overwritten, including nulls.
        this.SetObjectData(state.Info, context);
    }

    #endregion Methods
}
