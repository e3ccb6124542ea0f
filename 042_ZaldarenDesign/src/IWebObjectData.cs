using System.Drawing;
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design;

/// <summary>
/// Strongly typed facade for in-document properties of Web Objects
/// </summary>
public interface IWebObjectData
{
    /// <summary>
    /// Target address of the web object; the remaining members control how it is shown.
    /// </summary>
    string Url { get; set; }
    VideoDisplayMode VideoDisplayMode { get; set; }
    PlayMovie LoadMode { get; set; }
    BrowserControls BrowserControls { get; set; }
    BrowserWindowSize BrowserWindowSize { get; set; }
    Size CustomWindowSize { get; set; }
    /// <summary>
    /// Null means no start time has been set.
    /// </summary>
    TimeSpan? StartTime { get; set; }
    bool ScaleToFitSlide { get; set; }
}
