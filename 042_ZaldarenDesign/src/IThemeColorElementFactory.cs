namespace Zaldaren.Design;

/// <summary>
/// A private factory for Theme color elements..
/// </summary>
public interface IThemeColorElementFactory
{
    Zaldaren.Design.Drawing.IThemeColorElement CreateElement(System.Xml.Linq.XElement element);

    Zaldaren.Design.Drawing.IThemeColorElement CreateElement(System.Xml.XmlReader reader);

    Zaldaren.Design.Drawing.IThemeColorElement CreateElement(string localName);

    /// <summary>
    /// Overloads accept a LINQ element, a streaming reader, a bare local name or an Open XML SDK
    /// element.
    /// </summary>
    Zaldaren.Design.Drawing.IThemeColorElement CreateElement(DocumentFormat.OpenXml.OpenXmlElement element);

    /// <summary>
    /// Creates the theme color element and returns the element if it is the wrong type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="localName"></param>
    /// <returns></returns>
    T CreateElement<T>(string localName) where T : class, Zaldaren.Design.Drawing.IThemeColorElement;
}
