/*
 * Captures browser options from a source object: the action, browser controls and window size mode
 * as integers, plus a custom window size as a System.Drawing.Size, all read by property name when
 * constructed.
 */
using System;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class BrowserOptions : ImportBase
{
    public int Action { get; private set; }

    public int BrowserControls { get; private set; }

    public int WindowSize { get; private set; }

    public Size CustomWindowSize { get; private set; }

    public BrowserOptions(object browserOptions)
    {
        this.Action = GetProperty<int>(browserOptions, "Action");
        this.BrowserControls = GetProperty<int>(browserOptions, "BrowserControls");
        this.WindowSize = GetProperty<int>(browserOptions, "WindowSize");
        this.CustomWindowSize = GetProperty<Size>(browserOptions, "CustomWindowSize");
    }
}
