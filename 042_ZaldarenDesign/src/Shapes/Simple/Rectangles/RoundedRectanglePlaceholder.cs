/*
 * A rounded rectangle that acts as a placeholder. Its overridable default text properties (font
 * name, size, style, capitalization, color, alignment, direction, shadow) and DefaultZoom are read
 * and written through a PlaceholderDefaults object, while the explicit IPlaceholderBaseProperties
 * members return the inherited base-class values. The defaults object is built in the
 * parameterless constructor, cloned by the copy constructor, or loaded from the "defaults" XML
 * element or serialization entry. After XML reading and binary deserialization, this shape is
 * assigned back as its BaseProperties. IPlaceholder.CreateShape produces a plain rounded rectangle
 * linked to this placeholder.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class RoundedRectanglePlaceholder :
    RoundedRectangleShape,
    IPlaceholder,
    IPlaceholderProperties,
    IPlaceholderBaseProperties
{

    /// <summary>
    /// XML element name returned by XName; it differs from the "roundRect" name used by
    /// RoundedRectangleShape.
    /// </summary>
    public const string LocalName = "roundRectPh";

    /// <summary>
    /// Backs Defaults and is replaced by ReadXElement and by the serialization constructor. Only
    /// ManifestFeatureNames checks it for null; every other member dereferences it directly.
    /// </summary>
    PlaceholderDefaults defaults;

    protected override XName XName => LocalName;

    public IPlaceholderDefaults Defaults => defaults;

    public override ISet<string> ManifestFeatureNames
    {
        get
        {
            // Adds the defaults' feature names to the set returned by the base getter, or returns
            // that set unchanged when defaults is null.
            ISet<string> manifestFeatureNames = base.ManifestFeatureNames;
            if (defaults != null)
                manifestFeatureNames.UnionWith(defaults.ManifestFeatureNames);
            return manifestFeatureNames;
        }
    }

    public override void OnBeginLivePreview()
    {
        // The base preview starts before the defaults, and EndLivePreview ends them in the same
        // order.
        base.OnBeginLivePreview();
        Defaults.BeginLivePreview();
    }

    public override void EndLivePreview()
    {
        base.EndLivePreview();
        Defaults.EndLivePreview();
    }

    protected override bool UseThemeTextStyleFactory => true;

    PlaceholderDefaults CreateDefaults() => new(this);

    public RoundedRectanglePlaceholder() => defaults = CreateDefaults();

    /// <summary>
    /// Clones the other placeholder's defaults under the same copy options.
    /// </summary>
    public RoundedRectanglePlaceholder(
        RoundedRectanglePlaceholder other,
        CopyOptions copyOptions)

        : base(other, copyOptions) => defaults = ObjectCloner.CloneMember(
            other.defaults,
            copyOptions,
            null);

    RoundedRectanglePlaceholder(
        SerializationInfo info,
        StreamingContext context)

        : base(info, context)
    {
        // Reads the entry that GetObjectData writes under "defaults". The link back to this shape
        // is set later in OnDeserialization.
        defaults = (PlaceholderDefaults)info.GetValue(
            "defaults",
            typeof(PlaceholderDefaults));
    }

    public RoundedRectanglePlaceholder(
        XElement xelement,
        IXContext context)

        : base(xelement, context)
    {
        
    }

    public override bool DefaultWrapText => true;

    // We Preserve Guid
    //: placeholders can have animations etc. which use the Guid
    // of the placeholder. Also we want to be able to
    // rearrange the shapes, so it remains useful to see the
    // placeholders afterwards.

    protected override bool PreserveGuid => true;

    /// <summary>
    /// Defaults is typed as IPlaceholderDefaults, so this property and the overrides below cast it
    /// to IPlaceholderProperties at run time to reach these members.
    /// </summary>
    public bool DefaultZoom
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultZoom; }
        set { ((IPlaceholderProperties)Defaults).DefaultZoom= value; }
    }

    /// <summary>
    /// Null when this shape has no Placeholder.
    /// </summary>
    public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults =>
        Placeholder?.Defaults.ExplicitDefaults;

    /// <summary>
    /// These overrides go to the defaults object, whereas the IPlaceholderBaseProperties
    /// implementations further down return the base-class values. The same property name can
    /// therefore give different results through the class than through that interface.
    /// </summary>
    public override string DefaultFontName
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultFontName; }
        set { ((IPlaceholderProperties)Defaults).DefaultFontName = value; }
    }

    public bool IsLayoutPlaceholder => Slide is IBaseLayout;

    public override float GetDefaultFontSize() => ((IPlaceholderProperties)Defaults).GetDefaultFontSize();

    public override void SetDefaultFontSize(float scaledFontSize)
    {
        ((IPlaceholderProperties)Defaults).SetDefaultFontSize(scaledFontSize);
    }

    /// <summary>
    /// Unlike the neighbouring members, this calls IPlaceholderDefaults directly, without the cast.
    /// </summary>
    public override void ScaleDefaultFontSize(float scale) =>
        Defaults.ScaleDefaultFontSize(scale);

    public override FontStyle DefaultFontStyle
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultFontStyle; }
        set { ((IPlaceholderProperties)Defaults).DefaultFontStyle = value; }
    }

    public override CapitalizationType DefaultCapitalizationType
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultCapitalizationType; }
        set { ((IPlaceholderProperties)Defaults).DefaultCapitalizationType = value; }
    }

    public override ThemeColor DefaultForeColor
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultForeColor; }
        set { ((IPlaceholderProperties)Defaults).DefaultForeColor = value; }
    }

    public override VerticalAlign DefaultVerticalAlign
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultVerticalAlign; }
        set { ((IPlaceholderProperties)Defaults).DefaultVerticalAlign = value; }
    }

    public override HorizontalAlign DefaultHorizontalAlign
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign; }
        set { ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign = value; }
    }

    public override TextDirection DefaultTextDirection
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultTextDirection; }
        set { ((IPlaceholderProperties)Defaults).DefaultTextDirection = value; }
    }

    public override bool DefaultTextShadow
    {
        get { return ((IPlaceholderProperties)Defaults).DefaultTextShadow; }
        set { ((IPlaceholderProperties)Defaults).DefaultTextShadow = value; }
    }

    /// <summary>
    /// These explicit implementations bypass the overrides above and expose this shape's inherited
    /// values to code that holds it as IPlaceholderBaseProperties.
    /// </summary>
    string IPlaceholderBaseProperties.DefaultFontName => base.DefaultFontName;

    FontStyle IPlaceholderBaseProperties.DefaultFontStyle => base.DefaultFontStyle;

    CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType => base.DefaultCapitalizationType;

    ThemeColor IPlaceholderBaseProperties.DefaultForeColor => base.DefaultForeColor;

    VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign => base.DefaultVerticalAlign;

    HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign => base.DefaultHorizontalAlign;

    TextDirection IPlaceholderBaseProperties.DefaultTextDirection => base.DefaultTextDirection;

    bool IPlaceholderBaseProperties.DefaultTextShadow => base.DefaultTextShadow;

    void IPlaceholderBaseProperties.AddHistory(string transactionName) =>
        AddHistory(transactionName);

    float IPlaceholderBaseProperties.GetDefaultFontSize() => base.GetDefaultFontSize();

    void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale) =>
        base.ScaleDefaultFontSize(scale);

    /// <summary>
    /// After the base call, the text, the defaults and the appearance are reset in that order, so
    /// earlier settings do not carry over to the new placeholder.
    /// </summary>
    public override void SetPlaceholder(IPlaceholder placeHolder)
    {
        base.SetPlaceholder(placeHolder);
        ResetText();
        Defaults.Reset();
        Appearance.Reset();
    }

    IShape IPlaceholder.CreateShape(ISlideBase slide)
    {
        // Uses the given slide, or this placeholder's slide when the argument is null.
        var shape = ShapeFactory.Create<RoundedRectangleShape>(slide ?? Slide);
        shape.PlaceholderType = PlaceholderType;
        shape.Placeholder = this;
        shape.Location = Location;
        // Size, location and placeholder location are all marked as not user-defined.
        shape.UserDefinedSize = false;
        shape.UserDefinedLocation = false;
        shape.UserPlaceholderLocation = false;
        // The appearance is copied from the placeholder and then reset on the new shape. The
        // renderer is cloned for the new shape rather than shared.
        shape.Appearance.CopyFrom(Appearance);
        shape.Appearance.Reset();
        shape.Renderer = Renderer.Clone(shape);
        return shape;
    }

    protected override Type LayerType => typeof(RoundedRectanglePlaceholderLayer);

    public override XElement CreateXElement(IXWriter writer)
    {
        var xe = base.CreateXElement(writer);
        // Appends the defaults as a "defaults" child element, which ReadXElement reads back.
        xe.Add(defaults.CreateXElement(writer, "defaults"));
        return xe;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Replaces the defaults with ones read from the "defaults" child, then points them back at
        // this shape.
        defaults = new PlaceholderDefaults(xelement.Element("defaults"), context);
        defaults.BaseProperties = this;
    }

    public override void GetObjectData(
        SerializationInfo info,
        StreamingContext context)
    {
        base.GetObjectData(info, context);
        // This key must match the one read by the serialization constructor.
        info.AddValue("defaults", defaults);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // Restores the defaults' BaseProperties link, which the serialization constructor does not
        // set.
        defaults.BaseProperties = this;
    }
}
