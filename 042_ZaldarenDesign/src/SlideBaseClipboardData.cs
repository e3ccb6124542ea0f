using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Represents a base class for clipboard data containing slides with support for serialization and management in the
/// Zaldaren Design framework.
/// </summary>
/// <remarks>SlideBaseClipboardData<T> provides a common foundation for exchanging slide content through the clipboard.
/// Derived classes should implement the CreateSlideInstance method to provide type-specific slide instantiation. This
/// class manages XML serialization, clipboard integration, and extra data handling.</remarks>
/// <typeparam name="T">The type of slide object managed by the clipboard data, which must implement ISlideBase.</typeparam>
[Serializable]
public abstract class SlideBaseClipboardData<T> : ClipboardDataBase, ISlideBaseClipboardData<T>
    where T : class, ISlideBase
{
    /// <summary>
    /// Key of the additional slide property that stores the slide's size at the time it was copied.
    /// </summary>
    public const string OldSizeProp = "oldsize";

    /// <summary>
    /// Key of the additional slide property that stores the unique identifier of the project the slide was copied from.
    /// </summary>
    public const string OldProjGuidProp = "oldprojguid";

    /// <summary>
    /// False for slides passed in by the copying constructor, which stay owned by the caller; set
    /// only after deserialization.
    /// </summary>
    private bool disposeSlides;

    /// <summary>
    /// Defines constant values used throughout the XML serialization and deserialization of the clipboard data.
    /// These constants serve as XML element names and attribute identifiers.
    /// </summary>
    /// <remarks>This static class encapsulates format-specific string literals to ensure consistency across
    /// serialization operations and prevent hard-coded values from being scattered throughout the codebase.</remarks>
    private static class SerializationConstants
    {
        /// <summary>
        /// XML element name used to identify custom text style elements in the serialized output.
        /// </summary>
        public const string CustomTextStyle = "customTextStyle";
        /// <summary>
        /// XML attribute name used to uniquely identify a custom text style element in the serialized output.
        /// </summary>
        public const string CustomTextStyleGuid = "customTextStyleGuid";
        /// <summary>
        /// XML element name used to identify custom text styles in the serialized output.
        /// </summary>
        public const string CustomTextStyles = "customTextStyles";
        /// <summary>
        /// XML element name used to identify slides in the serialized output.
        /// </summary>
        public const string Slides = "slides";
    }

    /// <summary>
    /// Gets the list of slides included in the clipboard data.
    /// </summary>
    /// <remarks>The returned list provides direct access to the underlying slides. Modifying the list may
    /// affect the underlying instance.</remarks>
    public List<T> Slides { get; private set; }

    /// <summary>
    /// Gets a collection of custom text styles, keyed by the unique identifier of the slide they belong to.
    /// </summary>
    /// <remarks>Each key in the dictionary is the unique identifier (GUID) of a slide, and the associated value
    /// is the collection of custom text styles of that slide.</remarks>
    public IDictionary<Guid, IEnumerable<ITextStyle>> CustomTextStyles { get; } = new Dictionary<Guid, IEnumerable<ITextStyle>>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SlideBaseClipboardData{T}"/> class for the specified project and
    /// slides.
    /// </summary>
    /// <param name="project">The project associated with the slides and clipboard data. Must not be null.</param>
    /// <param name="slides">The collection of slides to include in the clipboard data. Cannot be null.</param>
    /// <param name="createNewVariables">true to create new variables for the clipboard data instead of reusing existing ones; otherwise, false.</param>
    protected SlideBaseClipboardData(IProject project, IEnumerable<T> slides, bool createNewVariables = false)
        : base(project, createNewVariables)
    {
        // The list is copied, so later changes to the caller's sequence do not alter what is
        // placed on the clipboard.
        Slides = slides.ToList();
        // Runs before anything else reads the slides, so every slide carries its size and source
        // project id when it is serialized below.
        GetExtraData(((IIdentifiable)project).Guid);

        // A set, so a feature named by several slides or masters is listed once.
        var features = new HashSet<string>();
        var templates = new List<IMasterSlide>();
        foreach (var slide in Slides)
        {
            AddCustomTextStyles(slide);
            features.UnionWith(slide.ManifestFeatureNames);
            foreach (var template in GetMasterSlides(slide))
            {
                // Several slides commonly share one layout master; each master contributes its
                // features and assets only once.
                if (templates.Contains(template))
                {
                    continue;
                }
                features.UnionWith(template.ManifestFeatureNames);
                templates.Add(template);
            }
        }
        // The union of the slides' and their masters' features, so a pasting project can check it
        // supports everything the copied content needs.
        ManifestFeatureNames = features;

        // Master assets and variables are gathered before those of the slides, and only when at
        // least one master was found.
        if (templates.Count > 0)
        {
            // Only masters that can supply project data take part; others are skipped without
            // error.
            var withAssets = templates
                .OfType<IClipboardProjectDataProvider>()
                .ToList();

            ProjectData.Assets.GetAssets(project, withAssets);
            ProjectData.Variables.GetVariables(project, withAssets);
        }

        // Slides that do not provide project data are still copied, but contribute no assets,
        // variables, masters or extra data.
        var result = Slides.OfType<IClipboardProjectDataProvider>().ToList();
        ProjectData.Assets.GetAssets(project, result);
        ProjectData.Variables.GetVariables(project, result);
        ProjectData.MasterSlides.GetMasterSlides(project, result);
        ProjectData.ExtraData.GetExtraData(project, result);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SlideBaseClipboardData{T}"/> class using the specified XML
    /// representation.
    /// </summary>
    /// <param name="xml">The XML string that defines the slide data to be loaded.</param>
    protected SlideBaseClipboardData(string xml)
       : base(xml)
    {
    }

    /// <summary>
    /// Releases the managed resources used by the current instance.
    /// </summary>
    /// <remarks>Slides are disposed only when they were created by deserialization.</remarks>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        // Slides handed in by the caller are never disposed here, because they remain live in the
        // source project.
        if (disposeSlides)
        {
            foreach (var slide in Slides)
            {
                slide.Dispose();
            }
        }
    }

    /// <summary>
    /// Handles actions that occur after the current object is deserialized.
    /// </summary>
    /// <remarks>Marks the slides as owned by this instance so that they are disposed with it.</remarks>
    /// <param name="sender">The source of the deserialization event.</param>
    public override void OnDeserialization(object sender)
    {
        // Deserialized slides exist only inside this instance, so this instance takes ownership
        // and disposes them.
        disposeSlides = true;
    }

    /// <summary>
    /// Creates an XElement that represents the current object using the specified XML writer and optional XML element
    /// name.
    /// </summary>
    /// <param name="writer">The XML writer used to generate the XML representation of the object.</param>
    /// <param name="name">An optional XML element name to use for the root element. If null, the default name is determined by the
    /// implementation.</param>
    /// <returns>An XElement instance representing the current object.</returns>
    public override XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        var element = base.CreateXElement(writer, name);

        // An empty slide list writes no slides element; reading treats a missing element as no
        // slides.
        if (Slides.Any())
        {
            var slidesNode = new XElement(SerializationConstants.Slides);
            foreach (var slide in Slides)
            {
                slidesNode.Add(((IXElementCreator)slide).CreateXElement(writer, null));
            }
            element.Add(slidesNode);
        }

        // The custom styles element is likewise omitted when empty, and reading skips it when
        // absent.
        if (CustomTextStyles.Any())
        {
            var customTSNode = new XElement(SerializationConstants.CustomTextStyles);
            foreach (var kv in CustomTextStyles)
            {
                // Each group keeps its slide's id as an attribute so the styles can be matched
                // back to that slide after reading.
                var styleNode = new XElement(SerializationConstants.CustomTextStyle, new XAttribute(SerializationConstants.CustomTextStyleGuid, kv.Key));
                foreach (var style in kv.Value)
                {
                    styleNode.Add(((IXElementCreator)style).CreateXElement(writer, null));
                }
                customTSNode.Add(styleNode);
            }
            element.Add(customTSNode);
        }

        return element;
    }

    /// <summary>
    /// Initializes the instance by reading data from the specified XML element using the provided context.
    /// </summary>
    /// <param name="element">The XML element that contains the data to be read.</param>
    /// <param name="context">The context used to resolve references and services during deserialization.</param>
    public override void ReadXElement(XElement element, IXContext context)
    {
        base.ReadXElement(element, context);

        // Deserialization does not run the copying constructor, so the list may still be unset
        // here.
        if (Slides == null)
        {
            Slides = new List<T>();
        }

        var slidesNode = element.Element(SerializationConstants.Slides);
        if (slidesNode != null)
        {
            // Slides are recreated in document order, so the pasted order matches the copied
            // order.
            Slides.AddRange(slidesNode.Elements().Select(xElement => CreateSlideInstance(xElement, context)));
        }

        var customTSNode = element.Element(SerializationConstants.CustomTextStyles);
        if (customTSNode != null)
        {
            foreach (var item in customTSNode.Elements())
            {
                // Each group must carry the id attribute; the explicit Guid cast throws if it is
                // missing. Two groups with the same id make Add throw.
                CustomTextStyles.Add(
                    (Guid)item.Attribute(SerializationConstants.CustomTextStyleGuid)!, 
                    item.Elements()
                    .Select(context.Create<ITextStyle>)
                    .ToList());
            }
        }
    }

    /// <summary>
    /// Creates a new instance of a slide using the specified XML element and deserialization context.
    /// </summary>
    /// <param name="element">The XML element that contains the serialized slide data.</param>
    /// <param name="context">The context used to control the deserialization process and provide access to type information.</param>
    /// <returns>A new instance of type <typeparamref name="T"/> populated with data from the specified XML element.</returns>
    protected abstract T CreateSlideInstance(XElement element, IXContext context);

    /// <summary>
    /// Retrieves the collection of master slides associated with the specified slide.
    /// </summary>
    /// <remarks>Override this method in derived classes to change how master slides are determined for a
    /// given slide. If no master slides are found, return an empty list rather than null.</remarks>
    /// <param name="slide">The slide for which to obtain the associated master slides. Cannot be null.</param>
    /// <returns>A list of master slides linked to the specified slide. Returns an empty list if the slide has no layout.</returns>
    protected virtual IList<IMasterSlide> GetMasterSlides(T slide)
    {
        // The layout is resolved in the slide's own project, since the copy is built while the
        // source project is still open.
        var layout = ((ISlideBase)slide).GetLayoutCore(((ISlideBase)slide).Project);
        // Yields at most one master, the one of the slide's layout, and never null, so callers can
        // enumerate the result directly.
        return layout is null ? new List<IMasterSlide>() : new List<IMasterSlide>(){ ((ISlideBase)layout).MasterSlide };
    }

    /// <summary>
    /// Stores additional properties for each slide, including the previous size and project GUID.
    /// </summary>
    /// <param name="projectGuid">The unique identifier of the project to associate with each slide. This value is stored in the slide's additional properties.</param>
    private void GetExtraData(Guid projectGuid)
    {
        foreach (var slide in Slides)
        {
            // Records the size at copy time, so code handling a paste can compare it with the size
            // of the target project.
            slide.AdditionalProperties[OldSizeProp] = slide.Size;
            slide.AdditionalProperties[OldProjGuidProp] = projectGuid;
        }
    }

    /// <summary>
    /// Adds custom text styles from the specified slide base to the collection.
    /// </summary>
    /// <remarks>If the slide base contains at least one custom text style, they are added to the collection
    /// using the slide's GUID as the key.</remarks>
    /// <param name="slideBase">The slide base containing text styles to evaluate and potentially add as custom text styles.</param>
    private void AddCustomTextStyles(ISlideBase slideBase)
    {
        // Only custom styles are collected; built-in styles are assumed to exist in any target
        // project.
        var styles = slideBase.TextStyles.Where(style => style.Type.IsCustom()).ToList();
        // A slide without custom styles gets no entry, so the dictionary never holds an empty
        // collection.
        if (styles.Any())
        {
            // Keyed by slide id; copying the same slide twice in one call makes Add throw on the
            // duplicate key.
            CustomTextStyles.Add(((ICollectionItem)slideBase).Guid, styles);
        }
    }
}
