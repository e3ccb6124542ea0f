/*
 * Packs shapes for a clipboard transfer. The constructor first stamps the source shapes'
 * AdditionalProperties with the slide location, slide size, designed slide size and, where needed,
 * the layer rotation. It also gathers manifest feature names, referenced text styles and text base
 * formats, and takes the theme colors hash and root slide GUID from the first shape. Only then
 * does it replace the list with clones and collect project data from those clones. CreateXElement
 * and ReadXElement round-trip this state through XML. OnDeserialization marks the instance as
 * pasting, which keeps DisposeManagedResources from disposing the shapes.
 */
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.History;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public sealed class ShapeClipboardData : ClipboardDataBase, IShapeClipboardData
{
    /// <summary>
    /// The XML clipboard format for this type, obtained through a version-specific helper with the
    /// "xml" suffix.
    /// </summary>
    public static readonly System.Windows.Forms.DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(ShapeClipboardData), "xml");

    public override XName XName => LocalName;

    public const string LocalName = "shapeClipboardData";


    private static class SerializationConstants
    {
        public const string ThemeColorsHash = "themeColorsHash";
        public const string IsPasting = "isPasting";
        public const string IsCutting = "isCutting";
        public const string IsDuplicateTimeManagerOperation = "isDuplicateTimeManagerOperation";
        public const string Shapes = "shapes";
        public const string TextStyles = "textStyles";
        public const string TextBaseFormats = "textBaseFormats";
        public const string SourceRootSlideGuid = "sourceRootSlideGuid";
        public const string TextBaseFormatGuid = "textBaseFormatGuid";
    }


    /// <summary>
    /// Keys that the constructor writes into each shape's AdditionalProperties.
    /// </summary>
    public const string ActualRotationProp = "actualrotation";
    public const string SlideLocationProp = "slideloc";
    public const string OldSlideSizeProp = "oldsize";
    public const string OldDesignedSlideSizeProp = "oldDesignedSlideSizeProp";

    /// <summary>
    /// Keyed by the GUIDs of the shapes passed to the constructor, collected before cloning, or by
    /// the GUIDs read back in ReadXElement.
    /// </summary>
    IDictionary<Guid, ITextBaseFormat> textBaseFormats;

    public int ThemeColorsHash { get; set; }

    public List<IShape> Shapes { get; private set; }

    public bool IsPasting { get; set; }

    public bool IsCutting { get; set; }

    public bool IsDuplicateTimeManagerOperation { get; set; }

    public IEnumerable<ITextStyle> TextStyles { get; private set; }

    public Guid SourceRootSlideGuid { get; private set; }

    public ShapeClipboardData(IProject project, IEnumerable<IShape> shapes) : base(project, false)
    {
        // Copying into a new list lets the cloning step below replace Shapes without touching the
        // caller's collection.
        this.Shapes = new List<IShape>(shapes);
        AddSlideLocations(this.Shapes);
        AddSlideSizes(this.Shapes);
        AddDesignedSlideSizes(this.Shapes);
        AddRotations();
        AddManifestFeatureNames();
        AddTextStyles();
        AddITextBaseFormats();

        // With no shapes, ThemeColorsHash stays 0 and SourceRootSlideGuid stays empty.
        if (this.Shapes.Count > 0)
        {
            ThemeColorsHash = this.Shapes[0].Slide.ThemeColors.GetHashCode();
            SourceRootSlideGuid = this.Shapes[0].Slide.RootSlide.Guid;
        }

        // From here on Shapes holds the clones, which this object owns. A null clone result
        // becomes an empty list.
        this.Shapes = ObjectCloner.Clone(this.Shapes, CopyOptions.ShapeCopyOptions) ?? new List<IShape>();
        // Pasting is false here, so disposing this instance disposes the clones.
        IsPasting = false;

        // Assets, variables and extra data are gathered from every clone that implements
        // IClipboardProjectDataProvider.
        var dataProviders = this.Shapes.OfType<IClipboardProjectDataProvider>().ToList();
        ProjectData.Assets.GetAssets(project, dataProviders);
        ProjectData.Variables.GetVariables(project, dataProviders);
        ProjectData.ExtraData.GetExtraData(project, dataProviders);
    }

    public ShapeClipboardData(string xml) : base(xml)
    {
    }

    /// <summary>
    /// Disposes and clears the shapes unless the instance is marked as pasting, in which case the
    /// shapes are left as they are.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        if (IsPasting)
        {
            return;
        }

        foreach (var shape in this.Shapes)
        {
            shape.Dispose();
        }

        this.Shapes.Clear();
    }

    #region IDeserializationCallback ...

    public override void OnDeserialization(object sender)
    {
        // A deserialized instance is treated as a paste, so its shapes survive Dispose.
        IsPasting = true;
    }

    #endregion

    /// <summary>
    /// Returns null when no format was recorded for the given GUID.
    /// </summary>
    public ITextBaseFormat GetTextBaseFormat(Guid sourceShapeGuid)
    {
        return textBaseFormats.TryGetValue(sourceShapeGuid, out var textBaseFormat)
            ? textBaseFormat
            : null;
    }

    /// <summary>
    /// Reads back what <see cref="CreateXElement"/> writes: the flags, the shapes, the text styles
    /// and the text base formats keyed by their source shape.
    /// </summary>
    public override void ReadXElement(XElement element, IXContext context)
    {
        base.ReadXElement(element, context);
        // Each missing attribute falls back to 0, false or Guid.Empty.
        ThemeColorsHash = (int?)element.Attribute(SerializationConstants.ThemeColorsHash) ?? 0;
        IsPasting = (bool?)element.Attribute(SerializationConstants.IsPasting) ?? false;
        IsCutting = (bool?)element.Attribute(SerializationConstants.IsCutting) ?? false;
        IsDuplicateTimeManagerOperation = (bool?)element.Attribute(SerializationConstants.IsDuplicateTimeManagerOperation) ?? false;
        SourceRootSlideGuid = (Guid?)element.Attribute(SerializationConstants.SourceRootSlideGuid) ?? Guid.Empty;
        Shapes = element.Element(SerializationConstants.Shapes)?.Elements().Select(shape => context.CreateShape(shape)).ToList() ?? new List<IShape>();
        TextStyles = element.Element(SerializationConstants.TextStyles)?.Elements().Select(context.Create<ITextStyle>).ToList() ?? new List<ITextStyle>();
        // Each format element must carry a textBaseFormatGuid attribute, and ToDictionary throws
        // on a duplicate key.
        textBaseFormats = element.Element(SerializationConstants.TextBaseFormats)?.Elements().ToDictionary(
            format => (Guid)format.Attribute(SerializationConstants.TextBaseFormatGuid),
            format => (ITextBaseFormat)new ClipboardTextBaseFormat(format, context)) ?? new Dictionary<Guid, ITextBaseFormat>();
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        // Attributes are always written, but each child element is written only when it has
        // content. ReadXElement mirrors this by defaulting missing children to empty collections.
        var e = base.CreateXElement(writer, name);

        e.Add
        (
            new XAttribute(SerializationConstants.ThemeColorsHash, this.ThemeColorsHash),
            new XAttribute(SerializationConstants.IsPasting, this.IsPasting),
            new XAttribute(SerializationConstants.IsCutting, this.IsCutting),
            new XAttribute(SerializationConstants.IsDuplicateTimeManagerOperation, this.IsDuplicateTimeManagerOperation),
            new XAttribute(SerializationConstants.SourceRootSlideGuid, this.SourceRootSlideGuid)
        );

        if (this.Shapes.Any())
        {
            var shapes = new XElement(SerializationConstants.Shapes);
            foreach (var shape in this.Shapes)
            {
                // Each shape is written under the same name the caller passed, which may be null.
                shapes.Add(shape.CreateXElement(writer, name));
            }
            e.Add(shapes);
        }

        if (this.TextStyles.Any())
        {
            var textStyles = new XElement(SerializationConstants.TextStyles);
            foreach (var textStyle in this.TextStyles)
            {
                // Text styles fall back to "textStyle" when the caller passes no name.
                textStyles.Add(textStyle.CreateXElement(writer, name ?? "textStyle"));
            }
            e.Add(textStyles);
        }

        if (textBaseFormats.Any())
        {
            var textBaseFormatsElement = new XElement(SerializationConstants.TextBaseFormats);
            foreach (var textBaseFormat in textBaseFormats)
            {
                // Entries of any other type are skipped.
                if (textBaseFormat.Value is not ClipboardTextBaseFormat clipboardTextBaseFormat)
                {
                    continue;
                }
                var element = clipboardTextBaseFormat.CreateXElement(writer, name);
                // The key is stored as an attribute so that ReadXElement can rebuild the
                // dictionary.
                element.Add(new XAttribute(SerializationConstants.TextBaseFormatGuid, textBaseFormat.Key));
                textBaseFormatsElement.Add(element);
            }
            e.Add(textBaseFormatsElement);
        }

        return e;
    }

    /// <summary>
    /// Collects every style the shapes' text refers to, plus each slide's default style, recursing
    /// into the shapes nested in each state. Missing styles are reported silently instead of
    /// thrown.
    /// </summary>
    void AddTextStyles()
    {
        // The set removes duplicates when several shapes share a style.
        var styles = new HashSet<ITextStyle>();
        void AddStyles(IShape shape)
        {
            var missingStyles = new HashSet<string>();
            foreach (string styleId in DocumentStateHelper.GetStyles(shape.Text))
            {
                var style = shape.Slide.TextStyles.GetTextStyle(new TextStyleRef(styleId));
                if (style != null)
                {
                    styles.Add(style);
                }
                else
                {
                    missingStyles.Add(styleId);
                }
            }

            if (missingStyles.Any())
            {
                // The report is sent without awaiting, so copying carries on whatever its outcome.
                ErrorReporter.SendSilentlyAsync(new Exception("Text style not found")
                {
                    Data =
                    {
                        ["ShapeType"] = shape.TypeNameWithoutId,
                        ["StyleId(s)"] = missingStyles.JoinNonEmpty(", ")
                    }
                }).Forget();
            }
            var defaultStyle = shape.Slide.TextStyles.DefaultStyle;
            if (defaultStyle != null)
            {
                styles.Add(defaultStyle);
            }
            else
            {
                ErrorReporter.SendSilentlyAsync(new Exception("Default text style not found")
                {
                    Data =
                    {
                        ["ShapeType"] = shape.TypeNameWithoutId
                    }
                }).Forget();
            }

            // Recursion covers each state's nested shapes, so their styles are carried along too.
            foreach (IShapeState state in shape.States)
            {
                foreach (var s in state.Shapes)
                {
                    AddStyles(s);
                }
            }
        }

        foreach (IShape shape in this.Shapes)
        {
            AddStyles(shape);
        }

        // When there are no shapes, TextStyles ends up as an empty set.
        TextStyles = styles;
    }

    void AddITextBaseFormats()
    {
        // Only the top-level shapes in the list are considered, and the first entry for each GUID
        // wins.
        textBaseFormats = new Dictionary<Guid, ITextBaseFormat>();
        foreach (var shape in this.Shapes)
        {
            if (shape is not ITextBaseFormat format)
            {
                continue;
            }
            if (textBaseFormats.ContainsKey(shape.Guid))
            {
                continue;
            }

            // Captures the source slide's theme colors and color scheme along with the format.
            textBaseFormats.Add(shape.Guid, new ClipboardTextBaseFormat(format, shape.Slide.ThemeColors, shape.Slide.ColorScheme));
        }
    }
    void AddManifestFeatureNames()
    {
        var manifestFeatureNames = new HashSet<string>();
        foreach (var shape in this.Shapes)
        {
            // UnionWith merges the names, so a feature shared by several shapes appears once.
            manifestFeatureNames.UnionWith(shape.ManifestFeatureNames);
        }
        ManifestFeatureNames = manifestFeatureNames;
    }


    /// <summary>
    /// A shape whose parent is not part of the copy stores its layer's ActualRotation. For example,
    /// a child copied without its group gets the value, while the same child copied with its group
    /// has any stale value removed.
    /// </summary>
    void AddRotations()
    {
        foreach (var shape in this.Shapes)
        {
            if (shape.HasParent && !this.Shapes.Contains(shape.Parent))
            {
                shape.AdditionalProperties[ActualRotationProp] = shape.Layer.ActualRotation;
            }
            else
            {
                shape.AdditionalProperties.Remove(ActualRotationProp);
            }
        }
    }
    static void AddSlideLocations(IEnumerable<IShape> shapes)
    {
        foreach (var shape in shapes)
        {
            var loc = shape.Slide.Location;
            // An empty location removes the key, so a value left from an earlier copy does not
            // persist.
            if (!loc.IsEmpty)
            {
                shape.AdditionalProperties[SlideLocationProp] = loc;
            }
            else
            {
                shape.AdditionalProperties.Remove(SlideLocationProp);
            }
        }
    }
    static void AddSlideSizes(IEnumerable<IShape> shapes)
    {
        foreach (var shape in shapes)
        {
            var size = shape.Slide.Size;
            // The same rule applies to sizes: an empty size removes the key.
            if (!size.IsEmpty)
            {
                shape.AdditionalProperties[OldSlideSizeProp] = size;
            }
            else
            {
                shape.AdditionalProperties.Remove(OldSlideSizeProp);
            }
        }
    }

    static void AddDesignedSlideSizes(IEnumerable<IShape> shapes)
    {
        foreach (var shape in shapes)
        {
            // Unlike the location and size, the designed slide size is always stored, even when
            // empty.
            shape.AdditionalProperties[OldDesignedSlideSizeProp] = shape.DesignedSlideSize;
        }
    }
}
