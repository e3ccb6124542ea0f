/*
 * Wraps a single XmlNode so that callers can read its attributes and children through
 * IXmlNodeParser. Each call goes to the static XmlParser and XmlHelper helpers, and GetChild
 * returns a new wrapper for navigating down the tree.
 */
using System.Xml;
using ElbeLia.Import.PowerPoint.ObjectModel;
using Zaldaren.Xml;
using System;

namespace ElbeLia.Import.PowerPoint;

internal sealed class XmlNodeParser : IXmlNodeParser {
  private readonly XmlNode xmlNode;

  public XmlNodeParser(XmlNode xmlNode) {
    this.xmlNode = xmlNode;
  }

  #region IXmlNodeParser Members

  public bool ParseAttributeAsBool(string attributeName) {
    return XmlParser.ParseAttributeAsBool(xmlNode, attributeName);
  }

  public string ParseChildNodeAsString(string nodeName) {
    return XmlParser.ParseChildNodeAsString(xmlNode, nodeName);
  }

  public bool ParseChildNodeAsBool(string nodeName) {
    return XmlParser.ParseChildNodeAsBool(xmlNode, nodeName);
  }

  /// <summary>
  /// The enum parse is case-sensitive and throws when the text names no member of T.
  /// </summary>
  public T ParseChildNodeAsEnum<T>(string nodeName) {
    var value = XmlParser.ParseChildNodeAsString(xmlNode, nodeName);
    return (T)Enum.Parse(typeof(T), value);
  }

  public bool HasChild(string nodeName) {
    return XmlHelper.GetChildNode(xmlNode, nodeName) != null;
  }

  /// <summary>
  /// Throws InvalidOperationException when the child is absent, so callers check HasChild first for
  /// optional children.
  /// </summary>
  public IXmlNodeParser GetChild(string nodeName) {
    var child = XmlHelper.GetChildNode(xmlNode, nodeName);
    if ( child == null ) {
      throw new InvalidOperationException();
    }

    return new XmlNodeParser(child);
  }

  public float ParseChildNodeAsFloat(string nodeName) {
    return XmlParser.ParseChildNodeAsFloat(xmlNode, nodeName);
  }

  #endregion
}
