using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// One recorded input event.
/// </summary>
[Serializable]
public sealed class InputEvent : IInputEvent
{
    public InputEvent()
    {
    }

    public InputEvent(InputEvent other, CopyOptions copyOptions)
    {
        EventType = other.EventType;
        Index = other.Index;
        MarkerID = other.MarkerID;
        EventTime = other.EventTime;
        CursorPosition = other.CursorPosition;
        MouseTravel = other.MouseTravel;
        WheelDelta = other.WheelDelta;
        KeyStroke = other.KeyStroke;
        HWnd = other.HWnd;
        ForegroundWindowHandle = other.ForegroundWindowHandle;
        Role = other.Role;
        State = other.State;
        Name = other.Name;
        ControlText = other.ControlText;
        ControlLocation = other.ControlLocation;
        ControlLocationAtMouse = other.ControlLocationAtMouse;
        CaretLocation = other.CaretLocation;
        RecordingRect = other.RecordingRect;
        ControlFont = other.ControlFont;
    }

    public InputEvent(XElement xelement)
    {
        EventType = (InputEventType)Enum.Parse(typeof(InputEventType), (string)xelement.Attribute("type"));
        Index = (int)xelement.Attribute("index");
        MarkerID = (int)xelement.Attribute("marker");
        EventTime = (DateTime)xelement.Attribute("time");
        CursorPosition = ReadPoint(xelement.Attribute("cursor"));
        var travel = ReadPoint(xelement.Attribute("travel"));
        MouseTravel = new Size(travel.X, travel.Y);
        WheelDelta = (int?)xelement.Attribute("wheel") ?? 0;
        HWnd = (nint)((long?)xelement.Attribute("hwnd") ?? 0);
        ForegroundWindowHandle = (nint)((long?)xelement.Attribute("fgHwnd") ?? 0);
        Role = (AccessibilityHelper.Role)((int?)xelement.Attribute("role") ?? 0);
        State = (AccessibilityHelper.ObjectState)((int?)xelement.Attribute("state") ?? 0);
        Name = (string)xelement.Attribute("name");
        ControlText = (string)xelement.Attribute("text");
        ControlLocation = ReadRectangle(xelement.Attribute("ctrlRect"));
        ControlLocationAtMouse = ReadRectangle(xelement.Attribute("ctrlRectAtMouse"));
        CaretLocation = ReadRectangle(xelement.Attribute("caretRect"));
        RecordingRect = ReadRectangle(xelement.Attribute("recRect"));
        var key = xelement.Element("key");
        if (key != null)
        {
            KeyStroke = new KeyStroke(key);
        }
    }

    public XElement CreateXElement(XName name)
    {
        var element = new XElement(name,
            new XAttribute("type", EventType),
            new XAttribute("index", Index),
            new XAttribute("marker", MarkerID),
            new XAttribute("time", EventTime),
            new XAttribute("cursor", $"{CursorPosition.X},{CursorPosition.Y}"),
            new XAttribute("travel", $"{MouseTravel.Width},{MouseTravel.Height}"),
            new XAttribute("wheel", WheelDelta),
            new XAttribute("hwnd", (long)HWnd),
            new XAttribute("fgHwnd", (long)ForegroundWindowHandle),
            new XAttribute("role", (int)Role),
            new XAttribute("state", (int)State),
            new XAttribute("ctrlRect", WriteRectangle(ControlLocation)),
            new XAttribute("ctrlRectAtMouse", WriteRectangle(ControlLocationAtMouse)),
            new XAttribute("caretRect", WriteRectangle(CaretLocation)),
            new XAttribute("recRect", WriteRectangle(RecordingRect)));
        if (Name != null)
        {
            element.Add(new XAttribute("name", Name));
        }
        if (ControlText != null)
        {
            element.Add(new XAttribute("text", ControlText));
        }
        if (KeyStroke is KeyStroke keyStroke)
        {
            element.Add(keyStroke.CreateXElement("key"));
        }
        return element;
    }

    private static string WriteRectangle(Rectangle r) => $"{r.X},{r.Y},{r.Width},{r.Height}";

    private static Rectangle ReadRectangle(XAttribute attribute)
    {
        var parts = ((string)attribute)?.Split(',');
        return parts is { Length: 4 }
            ? new Rectangle(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]))
            : Rectangle.Empty;
    }

    private static Point ReadPoint(XAttribute attribute)
    {
        var parts = ((string)attribute)?.Split(',');
        return parts is { Length: 2 } ? new Point(int.Parse(parts[0]), int.Parse(parts[1])) : Point.Empty;
    }

    public object Clone() => new InputEvent(this, CopyOptions.None);

    public InputEventType EventType { get; set; }
    public int Index { get; set; }
    public int MarkerID { get; set; }
    public DateTime EventTime { get; set; }
    public Point CursorPosition { get; set; }
    public Size MouseTravel { get; set; }
    public int WheelDelta { get; set; }
    public IKeyStroke KeyStroke { get; set; }
    public nint HWnd { get; set; }
    public nint ForegroundWindowHandle { get; set; }
    public AccessibilityHelper.Role Role { get; set; }
    public AccessibilityHelper.ObjectState State { get; set; }
    public string Name { get; set; }
    public string ControlText { get; set; }
    public Rectangle ControlLocation { get; set; }
    public Rectangle ControlLocationAtMouse { get; set; }
    public Rectangle CaretLocation { get; set; }
    public Rectangle RecordingRect { get; set; }
    public IFontDescriptor ControlFont { get; set; }
}
