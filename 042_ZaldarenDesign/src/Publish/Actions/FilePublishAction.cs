using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Zaldaren.Doubles.Xml;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// A publish action done with the published files. Its settings (the public properties that carry
/// a DefaultValue) are kept in the publish settings as an "action" element named by its type.
/// </summary>
public abstract class FilePublishAction : PublishAction, ISharePublishAction
{
    private const string ActionNodeName = "action";
    private const string TypeAttributeName = "type";

    /// <summary>The installation's id, which an upload can name.</summary>
    public string UUID { get; set; }

    [DefaultValue(false)]
    public bool Zip { get; set; }

    [DefaultValue("")]
    public string ZipFileName { get; set; } = string.Empty;

    /// <summary>The folder the files' paths are taken relative to.</summary>
    [DefaultValue("")]
    public string RelativePath { get; set; } = string.Empty;

    public abstract IconType IconType { get; }

    public abstract void Execute(IList<string> files);

    private IEnumerable<PropertyInfo> SettingProperties =>
        GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(property => property.CanRead && property.CanWrite && property.GetCustomAttribute<DefaultValueAttribute>() != null);

    /// <summary>Writes the settings that differ from their defaults.</summary>
    public void GetState(IXmlTextWriter writer)
    {
        writer.WriteStartElement(ActionNodeName);
        writer.WriteAttributeString(TypeAttributeName, GetType().Name);
        foreach (var property in SettingProperties)
        {
            var value = property.GetValue(this);
            if (!Equals(value, property.GetCustomAttribute<DefaultValueAttribute>().Value))
            {
                writer.WriteAttributeString(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Reads the settings from the publish settings, or from the default ones where none are
    /// kept; a setting the state doesn't name takes its default.
    /// </summary>
    public void SetState(string state, string defaultState)
    {
        var node = FindActionNode(state) ?? FindActionNode(defaultState);
        foreach (var property in SettingProperties)
        {
            var text = node?.Attributes?[property.Name]?.Value;
            property.SetValue(this, text == null
                ? property.GetCustomAttribute<DefaultValueAttribute>().Value
                : Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture));
        }
    }

    private XmlNode FindActionNode(string state)
    {
        if (string.IsNullOrEmpty(state))
        {
            return null;
        }

        var document = new XmlDocument();
        document.LoadXml(state);
        return document.DocumentElement?.SelectNodes(ActionNodeName)?.Cast<XmlNode>()
            .FirstOrDefault(node => node.Attributes?[TypeAttributeName]?.Value == GetType().Name);
    }
}
