/*
 * Base for clipboard payloads that carry a ClipboardProjectData and an optional set of manifest
 * feature names, written to and read from XML. One constructor builds the project data from a live
 * project; the other hands XML to the base class. ReadXElement rebuilds the project data from its
 * clipboardProjectData child, reads the feature names, and, when a reader context is given, hooks
 * OnDeserialization to the context's Deserialized event. Dispose runs DisposeManagedResources at
 * most once, and HasDataPresent checks the clipboard for any of five payload formats.
 */
using Zaldaren.Runtime.Serialization;
using JetBrains.Annotations;
using MessagePack;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Design;

public abstract class ClipboardDataBase : 
    XSerializableClipboardData, 
    IClipboardDataBase,
    IManifestFeatureData
{
    /// <summary>
    /// Root element name for CreateXElement; subclasses override it to write under their own name.
    /// </summary>
    public virtual XName XName => LocalName;

    public const string LocalName = "clipboardDataBase";

    private bool disposed;

    public ClipboardProjectData ProjectData { get; private set; }
    IClipboardProjectData IClipboardDataBase.ProjectData => ProjectData;

    /// <summary>
    /// Null unless a subclass sets it or ReadXElement finds the names element; when null or empty,
    /// CreateXElement writes no names element.
    /// </summary>
    public ISet<string> ManifestFeatureNames { get; protected set; }

    protected ClipboardDataBase(IProject project, bool createNewVariables)
    {
        ProjectData = new ClipboardProjectData(project, createNewVariables);
    }

    protected ClipboardDataBase(string xml) : base(xml)
    {
    }

    /// <summary>
    /// The base implementation disposes ProjectData, so an override that does not call it leaves
    /// the project data undisposed.
    /// </summary>
    protected virtual void DisposeManagedResources()
    {
	    ProjectData.Dispose();
    }

    public void Dispose()
    {
        // The flag makes later Dispose calls do nothing.
        if (!disposed)
        {
            DisposeManagedResources();
        }
        disposed = true;
    }

    public static bool HasDataPresent()
    {
        var dataObject = Windows.Forms.ClipboardEx.GetDataObject();
        // False when the clipboard has no data object; otherwise true if any one of the five
        // formats is present.
        return (dataObject != null) && 
               (dataObject.GetDataPresent(MasterSlideClipboardData.XmlDataFormat.Name) ||
               dataObject.GetDataPresent(LayoutClipboardData.XmlDataFormat.Name) ||
               dataObject.GetDataPresent(SceneClipboardData.XmlDataFormat.Name) ||
               dataObject.GetDataPresent(SlideClipboardData.XmlDataFormat.Name) ||
               dataObject.GetDataPresent(ShapeClipboardData.XmlDataFormat.Name));
    }

    /// <summary>
    /// Called once the data is read back from XML.
    /// </summary>
    public virtual void OnDeserialization(object sender)
    {
    }

    #region Serialization

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        // The root always uses the XName property, ignoring the name argument, and holds the
        // project data as its first child.
        var element =  new XElement(XName, ProjectData.CreateXElement(writer, null));
        if (ManifestFeatureNames?.Any() ?? false)
        {
            var manifestFeatureNamesElement = new XElement(SerializationConstants.ManifestFeatureNames);
            foreach (var featureName in ManifestFeatureNames)
            {
                manifestFeatureNamesElement.Add(
                    new XElement(SerializationConstants.ManifestFeatureName, featureName));
            }
            element.Add(manifestFeatureNamesElement);
        }
        return element;
    }

    public override void ReadXElement(XElement element, IXContext context)
    {
        // Data read back from XML owns what it holds: the subclasses take it over once the whole
        // element is read.
        if (context != null)
        {
            // A handler is added on each call made with a context, so OnDeserialization runs once
            // per call when the context raises Deserialized.
            context.Deserialized += (sender, _) => OnDeserialization(sender);
        }

        // The child is looked up by the literal name clipboardProjectData; if it is missing, null
        // is passed to the constructor.
        ProjectData = new ClipboardProjectData(element.Element("clipboardProjectData"), context);
        var manifestFeatureNamesElement = element.Element(SerializationConstants.ManifestFeatureNames);
        if (manifestFeatureNamesElement != null)
        {
            // A HashSet drops repeated feature names; when the names element is absent,
            // ManifestFeatureNames keeps its current value.
            var manifestFeatureNames = new HashSet<string>();
            foreach (var featureNameElement in manifestFeatureNamesElement.Elements())
            {
                manifestFeatureNames.Add(featureNameElement.Value);
            }
            ManifestFeatureNames = manifestFeatureNames;
        }
    }

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    private static class SerializationConstants
    {
        [UsedImplicitly] public const string ManifestFeatureName = "manifestFeatureName";
        [UsedImplicitly] public const string ManifestFeatureNames = "manifestFeatureNames";
    }

    #endregion Serialization
}
