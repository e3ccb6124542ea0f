/*
 * Panel button shape that adds a theme background color and a border radius to the base shape's
 * state. Each property setter marks the shape dirty only when the value changes, and both values
 * travel through copying, XML and binary serialization. It exposes no child nodes and reuses the
 * backing slide's trigger actions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
public sealed class ThreeSixtyDegreeMediaPanelButton :
    Shape, IThreeSixtyDegreeMediaPanelButton
{
    internal const string LocalName = "threeSixtyDegMediaPanelButton";

    public override string PluralTriggerDescription
        => Resources.TheButtons;

    protected override XName XName => LocalName;

    protected override string DefaultTypeName => Resources.Button;

    /// <summary>
    /// Combines the parent's display name, which is null when there is no parent, with the type
    /// name minus its id.
    /// </summary>
    public override string DisplayName => string.Format(
        Resources.ThreeSixtyDegreeMediaButtonDisplayNameFormat, Parent?.DisplayName,
        TypeNameWithoutId);

    public string ButtonId => UniqueKey;

    private ThemeColor backgroundColor;

    public ThemeColor BackgroundColor
    {
        get => backgroundColor;
        set
        {
            // An equal assignment returns early, so a no-op set does not call MakeDirty.
            if (backgroundColor == value)
            {
                return;
            }

            backgroundColor = value;
            MakeDirty();
        }
    }

    private int borderRadius;

    public int BorderRadius
    {
        get => borderRadius;
        set
        {
            if (borderRadius == value)
            {
                return;
            }

            borderRadius = value;
            MakeDirty();
        }
    }

    public ThreeSixtyDegreeMediaPanelButton()
    {
    }

    /// <summary>
    /// Buttons have no child project nodes.
    /// </summary>
    public override IEnumerable<IProjectNode> GetNodes() => [];

    /// <summary>
    /// The background color is cloned with the given copy options, while the radius is copied as a
    /// plain int.
    /// </summary>
    public ThreeSixtyDegreeMediaPanelButton(
        ThreeSixtyDegreeMediaPanelButton other,
        CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        backgroundColor = other.BackgroundColor.CloneMember(copyOptions);
        borderRadius = other.borderRadius;
    }

    public ThreeSixtyDegreeMediaPanelButton(
        XElement xelement,
        IXContext context)
    : base(xelement, context)
    {
    }

    private ThreeSixtyDegreeMediaPanelButton(SerializationInfo info,
        StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Raises the name-changed notification with two empty strings.
    /// </summary>
    public void NotifyNameChanged()
    {
        NotifyNameChanged(string.Empty, string.Empty);
    }

    public LocalizedString LocalizedAltText => LocalizedAltTextString;

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);

        // An empty background color writes no element, while borderRadius is written every time,
        // including 0.
        if (!BackgroundColor.IsEmpty)
        {
            xelement.Add(BackgroundColor.CreateXElement(writer, "backgroundColor"));
        }
        xelement.Add(new XAttribute("borderRadius", borderRadius));

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // A missing element or attribute leaves the field at its current value, which is the
        // default for a freshly constructed button.
        if (xelement.HasElement("backgroundColor"))
        {
            backgroundColor = new(xelement.Element("backgroundColor"), context);
        }

        if (xelement.HasAttribute("borderRadius"))
        {
            borderRadius = (int)xelement.Attribute("borderRadius");
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // These names must match SerializationConstants, since SetObjectData matches incoming
        // entries by them.
        info.AddValue("backgroundColor", BackgroundColor);
        info.AddValue("borderRadius", borderRadius);
    }

    public override List<TriggerAction> GetSupportedActions() =>
        ThreeSixtyDegreeMediaBackingSlide.SupportedTriggerActions;

    private static class SerializationConstants
    {
        public const string BackgroundColor = "backgroundColor";
        public const string BorderRadius = "borderRadius";
    }

    /// <summary>
    /// Each entry named for a field of this class is stored and returns true; any other entry goes
    /// to the base shape.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry,
        IFormatterConverter c, StreamingContext context)
    {
        if (entry.GetValue(SerializationConstants.BackgroundColor,
            out ThemeColor bColor))
        {
            backgroundColor = bColor;
            return true;
        }

        if (entry.GetValue(SerializationConstants.BorderRadius, out int bRadius))
        {
            borderRadius = bRadius;
            return true;
        }

        return base.SetObjectData(entry, c, context);
    }
}
