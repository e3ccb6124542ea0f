using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

/// <summary>
/// The background colours seen behind the controls clicked or typed into during a recording, by
/// control location; written and read with the recording.
/// </summary>
[Serializable]
public sealed class BackgroundColorLookup : IBackgroundColorLookup, IXElementCreator
{
    private readonly Dictionary<Rectangle, Color> colors = new();

    public BackgroundColorLookup()
    {
    }

    public BackgroundColorLookup(XElement xelement, IXContext context)
    {
        foreach (var element in xelement?.Elements("bg") ?? Enumerable.Empty<XElement>())
        {
            colors[new Rectangle((int)element.Attribute("x"), (int)element.Attribute("y"), (int)element.Attribute("w"), (int)element.Attribute("h"))] =
                Color.FromArgb((int)element.Attribute("argb"));
        }
    }

    public void AddColor(Rectangle controlLocation, Color color)
    {
        lock (colors)
        {
            colors[controlLocation] = color;
        }
    }

    public Color GetBackgroundColor(Rectangle controlLocation)
    {
        lock (colors)
        {
            return colors.TryGetValue(controlLocation, out var color) ? color : Color.Empty;
        }
    }

    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        lock (colors)
        {
            return new XElement(name ?? "bgLst", colors.Select(pair => new XElement("bg",
                new XAttribute("x", pair.Key.X), new XAttribute("y", pair.Key.Y),
                new XAttribute("w", pair.Key.Width), new XAttribute("h", pair.Key.Height),
                new XAttribute("argb", pair.Value.ToArgb()))));
        }
    }
}
