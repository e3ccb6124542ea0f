/*
 * Browser window options: window type, controls and size, plus a custom size, cloning and XElement
 * output. BrowserWindowType and BrowserWindowSize are read-only, while Action and WindowSize use
 * the same types and have setters.
 */
using System;
using Zaldaren.Enums;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IBrowserOptions : ICloneable
{
    BrowserWindowType BrowserWindowType { get; }

    BrowserControls BrowserControls { get; set; }

    BrowserWindowSize BrowserWindowSize { get; }

    Size CustomWindowSize { get; set; }

    BrowserWindowType Action { get; set; }

    BrowserWindowSize WindowSize { get; set; }

    object DeepClone(IBrowserOptions browserOptions);

    XElement CreateXElement(IXWriter writer, XName name);
}
