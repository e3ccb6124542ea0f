/*
 * Holds a clipboard snapshot of a 360-degree media marker. The first constructor deep-clones the
 * marker and its direct children, then gathers the project's assets, variables and extra data for
 * the marker. The second rebuilds a snapshot from XML through the base class. CreateXElement adds
 * the marker and any children to the base element under fixed element names.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

internal sealed class ThreeSixtyDegreeMediaClipboardData : ClipboardDataBase, IThreeSixtyDegreeMediaClipboardData
{
    internal static readonly System.Windows.Forms.DataFormats.Format XmlDataFormat =
        ClipboardEx.GetVersionSpecificDataFormat(typeof(ThreeSixtyDegreeMediaClipboardData), "xml");

    /// <summary>
    /// Gets the <see cref="IThreeSixtyDegreeMediaMarker"/> structure.
    /// </summary>
    /// <value>
    /// The structure.
    /// </value>
    public IThreeSixtyDegreeMediaMarker MarkerShape { get; private set; }

    /// <summary>
    /// Gets the list of child structures if any where copied
    /// </summary>
    /// <value>
    /// The list of child structures.
    /// </value>
    public List<IShape>? ChildShapes { get; private set; }

    public ThreeSixtyDegreeMediaClipboardData(IProject project, bool createNewVariables, IThreeSixtyDegreeMediaMarker markerShape)
    : base(project, createNewVariables)
    {
        // Cloning keeps later edits to the original marker out of the snapshot; the streaming
        // context carries this payload to the cloner.
        MarkerShape = ObjectCloner.Clone(markerShape,
            new StreamingContext(StreamingContextStates.Clone, this), CopyOptions.DeepCopy);

        // ChildShapes stays null for a marker without children.
        if (markerShape.HasChildren)
        {
            ChildShapes = [];
            foreach (var shape in markerShape.Children)
                ChildShapes.Add(ObjectCloner.Clone(shape,
                    new StreamingContext(StreamingContextStates.Clone, this), CopyOptions.DeepCopy)!);
        }

        // Only the cloned marker is passed as a provider; child shapes are not queried for project
        // data.
        var providers = new IClipboardProjectDataProvider[]
        {
            (IClipboardProjectDataProvider)MarkerShape
        };

        ProjectData.Assets.GetAssets(project, providers);
        ProjectData.Variables.GetVariables(project, providers);
        ProjectData.ExtraData.GetExtraData(project, providers);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ThreeSixtyDegreeMediaClipboardData" /> class.
    /// </summary>
    /// <param name="xml">The XML.</param>
    public ThreeSixtyDegreeMediaClipboardData(string xml)
    : base(xml)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var baseElement = base.CreateXElement(writer, name);

        // The marker's element is wrapped in a fixed-name element, and the same name argument is
        // passed on to it.
        baseElement.Add(new XElement(SerializationConstants.ThreeSixtyClipboardMarkerShape, MarkerShape.CreateXElement(writer,
            name)));

        // The children element is written only when at least one child exists, so an empty list
        // produces no element.
        if (ChildShapes is not null && ChildShapes.Any())
        {
            var childrenElement = new XElement(SerializationConstants.ThreeSixtyClipboardChildShapes);
            foreach (var child in ChildShapes)
                childrenElement.Add(child.CreateXElement(writer, name));

            baseElement.Add(childrenElement);
        }

        return baseElement;
    }

    /// <summary>
    /// Internal serialization constants
    /// </summary>
    private static class SerializationConstants
    {
        /// <summary>
        /// These names appear in the serialized XML; renaming them changes the clipboard format.
        /// </summary>
        public const string ThreeSixtyClipboardChildShapes = "threeSixtyClipboardChildShapes";
        public const string ThreeSixtyClipboardMarkerShape = "threeSixtyClipboardMarkerShape";
    }
}
