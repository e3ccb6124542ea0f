using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// The XML forms that a recording writes its rectangle and lists in, and reads them back from.
/// </summary>
internal static class RecordingXElementExtensions
{
    public static XElement CreateXElement(this Rectangle rect, XName name) => new XElement(name,
        new XAttribute("x", rect.X), new XAttribute("y", rect.Y),
        new XAttribute("w", rect.Width), new XAttribute("h", rect.Height));

    public static Rectangle ToRectangle(this XElement element) => new Rectangle(
        (int)element.Attribute("x"), (int)element.Attribute("y"),
        (int)element.Attribute("w"), (int)element.Attribute("h"));

    public static XElement CreateXElement<T>(this IEnumerable<T> items, XName name, Func<T, XElement> createItem) =>
        new XElement(name, items.Select(createItem));

    public static List<T> ToList<T>(this XElement element, Func<XElement, T> readItem) =>
        element?.Elements().Select(readItem).ToList() ?? new List<T>();

    public static bool HasElement(this XElement element, XName name) => element.Element(name) != null;
}
