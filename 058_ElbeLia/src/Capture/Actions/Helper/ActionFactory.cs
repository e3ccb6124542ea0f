/*
 * Builds the concrete action object for a serialized action element by matching the element's
 * local name, ignoring any namespace, and passing the element and context to that type's XML
 * constructor. An unrecognized name throws NotImplementedException.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Actions.Model.ActionTypes;

namespace ElbeLia.Capture.Actions.Helper;

public static class ActionFactory
{
    public static IAction Create(XElement xelement, IXContext context)
    {
        IAction action;

        switch (xelement.Name.LocalName)
        {
            // The tooltip case uses the class's own LocalName constant, which is also the element
            // name it writes, so reading and writing share one name.
            case TooltipAction.LocalName:     action = new TooltipAction(xelement, context); break;
            case "dblClickAction":            action = new DoubleClickAction(xelement, context); break;
            case "shortcutAction":            action = new KeyboardShortcutAction(xelement, context); break;
            case "typingAction":              action = new KeyboardTypingAction(xelement, context); break;
            case "dragAction":                action = new MouseDragAction(xelement, context); break;
            case "wheelAction":               action = new MouseWheelAction(xelement, context); break;
            case "screenShotAction":          action = new ScreenshotAction(xelement, context); break;
            case "singleClickAction":         action = new SingleClickAction(xelement, context); break;
            default: throw new NotImplementedException();
        }

        return action;
    }
}
