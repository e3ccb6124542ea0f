/*
 * A named, file-backed player layout: unique key, modified flag, controls, mapped slide types,
 * preview XML, and reset and save of its controls.
 */
using System.Collections.Generic;
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerLayout
{
    string UniqueKey { get; }
    string Name { get; set; }
    bool Modified { get; set; }
    string FileName { get; set; }
    IList<IPlayerControl> Controls { get; }
    List<string> SlideTypeMappings { get; set; }
    string ToString();
    string ControlsAsPreviewXML();
    void ResetControls();
    void SaveControls();
}
