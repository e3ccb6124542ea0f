/*
 * Holds extra data objects taken from clipboard providers, each mapped to a guid, writes them to
 * XML and hands them to another project on paste. GetExtraData gathers the objects once each;
 * Restore passes the whole map to the project's RestoreExtraData unless the target is the source
 * project; Update pushes every pair to a provider. Only Guid keys and IXSerializable objects are
 * written, and reading brings back plain Guids or objects built by the reader context. Dispose
 * disposes the held objects only after OnDeserialization has set the flag, so objects gathered by
 * GetExtraData are left alone.
 */
using Zaldaren.Document;
using Zaldaren.Runtime.Serialization;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design;

[Serializable]
public class ClipboardExtraData : IDisposable, IDeserializationCallback, IXSerializable
{
    public const string LocalName = "clipboardExtraData";

    /// <summary>
    /// Keys are provider objects or, after reading XML, plain Guids; values are the guid of each
    /// extra data entry.
    /// </summary>
    private Dictionary<object, Guid> ExtraData { get; } = new Dictionary<object, Guid>();
    /// <summary>
    /// Set only by OnDeserialization, and it decides whether Dispose disposes the keys.
    /// </summary>
    private bool disposeExtraData = false;
    private readonly Guid projectGuid;

    public ClipboardExtraData(Guid projectGuid)
    {
        this.projectGuid = projectGuid;
        this.disposeExtraData = false;
    }

    public ClipboardExtraData(XElement element, IXContext context)
    {
        ReadXElement(element, context);
    }

    public void Dispose()
    {
        if (disposeExtraData)
        {
            // Only keys implementing IDisposable are disposed; Guid keys are skipped.
            foreach (var obj in ExtraData.Keys.OfType<IDisposable>())
            {
                obj.Dispose();
            }
            ExtraData.Clear();
        }
    }

    public void GetExtraData(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
    {
        var providers = projectDataProviders ?? throw new ArgumentNullException(nameof(projectDataProviders));

        foreach (var provider in providers)
        {
            // As in asset gathering, a provider's own project replaces the current one and is
            // passed to later providers too.
            project = provider.Project ?? project;
            var extraDataGuids = provider.GetExtraDataGuids(project);
            foreach (var extraDataGuid in extraDataGuids)
            {
                var extraDataObject = provider.GetExtraDataObject(extraDataGuid);
                // Null objects are dropped, and an object returned by several providers keeps the
                // guid it was first added with.
                if (extraDataObject != null && !ExtraData.ContainsKey(extraDataObject))
                {
                    ExtraData.Add(extraDataObject, extraDataGuid);
                }
            }
        }
    }

    public void Restore(IProject project, Action<IClipboardProjectDataProvider> updateAssets)
    {
        // Pasting into the source project restores nothing.
        if (projectGuid.Equals(project.Guid))
        {
            return;
        }

        project.RestoreExtraData(ExtraData, updateAssets);
    }

    public void Update(IClipboardProjectDataProvider projectDataProvider)
    {
        if (ExtraData?.Count > 0)
        {
            foreach (var kvp in ExtraData)
            {
                projectDataProvider.UpdateExtraData(kvp.Key, kvp.Value);
            }
        }
    }

    public void OnDeserialization(object sender)
    {
        disposeExtraData = true;
    }

    #region Serialization

    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var element = new XElement(name ?? LocalName);
        if (ExtraData.Any())
        {
            var extraDataElement = new XElement(SerializationConstants.ExtraData);
            foreach (var kvp in ExtraData)
            {
                XElement newElement;
                // Guid keys are written as extraDataKey text and IXSerializable keys write
                // themselves; any other key is skipped and so is not persisted.
                switch (kvp.Key)
                {
                    case Guid parameterGuid:
                        newElement = new XElement(SerializationConstants.ExtraDataKey, parameterGuid);
                        break;
                    case IXSerializable iXSerializable:
                        newElement = iXSerializable.CreateXElement(writer, null);
                        break;
                    default:
                        continue;
                }

                // Each entry's guid value is carried as an attribute on its element.
                newElement.Add(new XAttribute(SerializationConstants.ExtraDataValue, kvp.Value));
                extraDataElement.Add(newElement);
            }
            element.Add(extraDataElement);
        }
        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        var extraDataElement = element.Element(SerializationConstants.ExtraData);
        var nodeElements = extraDataElement?.Elements();
        if (nodeElements == null)
        {
            return;
        }

        foreach (var extraDataNodeElement in nodeElements)
        {
            if (string.Equals(extraDataNodeElement.Name.LocalName, SerializationConstants.ExtraDataKey, StringComparison.Ordinal))
            {
                // Key text that is not a valid guid is skipped without error.
                if (Guid.TryParse(extraDataNodeElement.Value, out var guid))
                {
                    ExtraData.Add(guid, (Guid)extraDataNodeElement.Attribute(SerializationConstants.ExtraDataValue));
                }
            }
            else
            {
                // Any element other than extraDataKey is turned into an object by the reader
                // context and added under its attribute guid.
                var extraDataElementObject =
                    context.Create<object>(extraDataNodeElement);

                ExtraData.Add(extraDataElementObject, 
                    (Guid)extraDataNodeElement.Attribute(SerializationConstants.ExtraDataValue));
            }
        }
    }

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    private static class SerializationConstants
    {
        [UsedImplicitly] public const string ExtraData = "extraData";

        [UsedImplicitly] public const string ExtraDataKey = "extraDataKey";

        [UsedImplicitly] public const string ExtraDataValue = "extraDataValue";
    }
    #endregion Serialization
}
