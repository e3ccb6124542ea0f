/*
 * Declares internal state names for building text runs and the two run kinds, typing and shortcut.
 */
using Zaldaren.Attributes;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Globalization;

namespace ElbeLia.Capture.Actions.Controller;

internal enum TextRunStates
{
    Initialize,
    Start,
    CreateShortcut,
    CreateTyping,
    InModifier,
    NoModifier,
    Exit
}

public enum TextRunType
{
    Typing,
    Shortcut
}
