using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// One recorded keyboard shortcut of a typing step: its keys and the Shift, Control and Alt flags
/// held with them. The plain counterpart of the DataModel generation's Shortcut, which keeps the
/// same fields in its model.
/// </summary>
[Serializable]
public sealed class Shortcut : IShortcut, IXElementCreator
{
    public Shortcut()
    {
    }

    public Shortcut(Shortcut other, CopyOptions copyOptions)
    {
        Keys.AddRange(other.Keys);
        Shift = other.Shift;
        Ctrl = other.Ctrl;
        Alt = other.Alt;
        Index = other.Index;
        EventTime = other.EventTime;
        StartMarkerID = other.StartMarkerID;
        EndMarkerID = other.EndMarkerID;
    }

    /// <summary>
    /// Read from a "shortCut" element; the attribute names are the model schema's.
    /// </summary>
    public Shortcut(XElement xelement, IXContext context)
    {
        Keys.AddRange(xelement.Elements("key").Select(key => (Keys)(int)key));
        Shift = (bool?)xelement.Attribute("shift") ?? false;
        Ctrl = (bool?)xelement.Attribute("ctrl") ?? false;
        Alt = (bool?)xelement.Attribute("alt") ?? false;
        StartMarkerID = (int?)xelement.Attribute("startId") ?? 0;
        EndMarkerID = (int?)xelement.Attribute("endId") ?? 0;
        EventTime = (DateTime?)xelement.Attribute("eventDT") ?? DateTime.MinValue;
        Index = (int?)xelement.Attribute("idx") ?? 0;
    }

    public XElement CreateXElement(IXWriter writer, XName name = null) => new XElement(name ?? "shortCut",
        new XAttribute("shift", Shift),
        new XAttribute("ctrl", Ctrl),
        new XAttribute("alt", Alt),
        new XAttribute("startId", StartMarkerID),
        new XAttribute("endId", EndMarkerID),
        new XAttribute("eventDT", EventTime),
        new XAttribute("idx", Index),
        Keys.Select(key => new XElement("key", (int)key)));

    public List<Keys> Keys { get; } = new List<Keys>();

    public bool Shift { get; private set; }

    public bool Ctrl { get; private set; }

    public bool Alt { get; private set; }

    /// <summary>
    /// The setters only turn a modifier on.
    /// </summary>
    public void SetShift() => Shift = true;

    public void SetCtrl() => Ctrl = true;

    public void SetAlt() => Alt = true;

    /// <summary>
    /// Matches one recorded key held with exactly the same Shift, Alt and Control flags.
    /// </summary>
    public bool Compare(Keys key, Keys modifiers) =>
        Keys.Count == 1 && key == Keys[0] &&
        Shift == ((modifiers & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift) &&
        Alt == ((modifiers & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt) &&
        Ctrl == ((modifiers & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control);

    /// <summary>
    /// The modifiers with the first recorded key; Keys.None when no key is recorded.
    /// </summary>
    public Keys FirstShortcut => Keys.Count > 0 ? GetModifiers() | Keys[0] : System.Windows.Forms.Keys.None;

    /// <summary>
    /// One value per recorded key, each with the modifier bits.
    /// </summary>
    public Keys[] ParseShortcuts()
    {
        var modifiers = GetModifiers();
        return Keys.Select(key => modifiers | key).ToArray();
    }

    private Keys GetModifiers() =>
        (Shift ? System.Windows.Forms.Keys.Shift : System.Windows.Forms.Keys.None) |
        (Ctrl ? System.Windows.Forms.Keys.Control : System.Windows.Forms.Keys.None) |
        (Alt ? System.Windows.Forms.Keys.Alt : System.Windows.Forms.Keys.None);

    public int Index { get; set; }

    public DateTime EventTime { get; set; }

    public int StartMarkerID { get; set; }

    public int EndMarkerID { get; set; }

    /// <summary>
    /// Shift, Control, Alt, then each key, joined by " + ".
    /// </summary>
    public override string ToString()
    {
        var values = new List<string>();
        if (Shift) values.Add("Shift");
        if (Ctrl) values.Add("Control");
        if (Alt) values.Add("Alt");
        var converter = new KeysConverter();
        values.AddRange(Keys.Select(key => Zaldaren.Windows.Forms.Common.SpaceText(converter.ConvertToString(key))));
        return string.Join(" + ", values);
    }
}
