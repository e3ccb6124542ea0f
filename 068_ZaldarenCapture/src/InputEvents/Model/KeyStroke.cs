using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// A key with the modifiers held when it was pressed or released.
/// </summary>
[Serializable]
public sealed class KeyStroke : IKeyStroke
{
    public KeyStroke(Keys key, bool shiftDown, bool ctrlDown, bool altDown)
    {
        Key = key;
        ShiftDown = shiftDown;
        CtrlDown = ctrlDown;
        AltDown = altDown;
    }

    public KeyStroke(KeyStroke other, CopyOptions copyOptions)
        : this(other.Key, other.ShiftDown, other.CtrlDown, other.AltDown)
    {
    }

    public KeyStroke(XElement xelement)
        : this((Keys)(int)xelement.Attribute("key"), (bool)xelement.Attribute("shift"), (bool)xelement.Attribute("ctrl"), (bool)xelement.Attribute("alt"))
    {
    }

    public XElement CreateXElement(XName name) => new XElement(name,
        new XAttribute("key", (int)Key),
        new XAttribute("shift", ShiftDown),
        new XAttribute("ctrl", CtrlDown),
        new XAttribute("alt", AltDown));

    public Keys Key { get; }
    public bool ShiftDown { get; }
    public bool CtrlDown { get; }
    public bool AltDown { get; }

    public bool IsShiftKey => Key is Keys.Shift or Keys.ShiftKey or Keys.LShiftKey or Keys.RShiftKey;
    public bool IsControlKey => Key is Keys.Control or Keys.ControlKey or Keys.LControlKey or Keys.RControlKey;
    public bool IsAltKey => Key is Keys.Alt or Keys.Menu or Keys.LMenu or Keys.RMenu;
    public bool IsModifier => IsShiftKey || IsControlKey || IsAltKey || Key is Keys.LWin or Keys.RWin;
    public bool HasModifiers => CtrlDown || AltDown;

    /// <summary>
    /// A key that types nothing: function, navigation and editing keys.
    /// </summary>
    public bool IsControl => !IsAscii || IsAsciiControl;

    public bool IsAscii => DisplayChar != '\0';

    public bool IsAsciiControl => DisplayChar != '\0' && char.IsControl(DisplayChar);

    /// <summary>
    /// The character the key types with the held Shift (US layout); '\0' for keys that type none.
    /// </summary>
    public char DisplayChar
    {
        get
        {
            if (Key is >= Keys.A and <= Keys.Z)
                return (char)(ShiftDown ? 'A' + (Key - Keys.A) : 'a' + (Key - Keys.A));
            if (Key is >= Keys.D0 and <= Keys.D9)
                return ShiftDown ? ")!@#$%^&*("[Key - Keys.D0] : (char)('0' + (Key - Keys.D0));
            if (Key is >= Keys.NumPad0 and <= Keys.NumPad9)
                return (char)('0' + (Key - Keys.NumPad0));
            return Key switch
            {
                Keys.Space => ' ',
                Keys.Enter => '\r',
                Keys.Tab => '\t',
                Keys.Back => '\b',
                Keys.Escape => '\u001b',
                Keys.OemMinus => ShiftDown ? '_' : '-',
                Keys.Oemplus => ShiftDown ? '+' : '=',
                Keys.Oemcomma => ShiftDown ? '<' : ',',
                Keys.OemPeriod => ShiftDown ? '>' : '.',
                Keys.OemQuestion => ShiftDown ? '?' : '/',
                Keys.OemSemicolon => ShiftDown ? ':' : ';',
                Keys.OemQuotes => ShiftDown ? '"' : '\'',
                Keys.OemOpenBrackets => ShiftDown ? '{' : '[',
                Keys.OemCloseBrackets => ShiftDown ? '}' : ']',
                Keys.OemPipe => ShiftDown ? '|' : '\\',
                Keys.Oemtilde => ShiftDown ? '~' : '`',
                Keys.Multiply => '*',
                Keys.Add => '+',
                Keys.Subtract => '-',
                Keys.Divide => '/',
                Keys.Decimal => '.',
                _ => '\0'
            };
        }
    }
}
