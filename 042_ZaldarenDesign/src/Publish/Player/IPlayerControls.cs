/*
 * Models player controls as a tree, where each control has a name, description, triggers,
 * visibility and child controls. The container can also render the controls as preview XML.
 */
using System.Collections.Generic;
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerControl
{
    string Name { get; set; }
    string Description { get; set; }
    string Triggers { get; set; }
    bool Visible { get; set; }
    IList<IPlayerControl> Controls { get; set; }
}

public interface IPlayerControls
{
    IList<IPlayerControl> Controls { get; }
    string AsPreviewXML();
}
