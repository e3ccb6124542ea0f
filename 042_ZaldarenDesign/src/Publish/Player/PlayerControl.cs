/*
 * Describes one player control, serialized as a control element with name, description, triggers
 * and visibility attributes plus an optional nested controls list, so controls form a tree.
 * Orig_Visible is a saved copy of Visible: Save records the current visibility and Reset returns
 * to it.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("control")]
public sealed class PlayerControl : IPlayerControl
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("triggers")]
    public string Triggers { get; set; }

    /// <summary>
    /// Both flags start as true, so a control whose XML omits them is visible.
    /// </summary>
    [XmlAttribute("visible")]
    public bool Visible { get; set; } = true;

    [XmlAttribute("orig_visible")]
    public bool Orig_Visible { get; set; } = true;

    public PlayerControl()
    {
    }

    public void Reset()
    {
        Visible = Orig_Visible;
    }

    public void Save()
    {
        Orig_Visible = Visible;
    }

    [XmlArray("controls")]
    [XmlArrayItem(typeof(PlayerControl), ElementName = "control")]
    public PlayerControls Controls { get; set; }

    // IPlayerControl interface implementation

    string IPlayerControl.Name { get => Name; set => Name = value; }
    string IPlayerControl.Description { get => Description; set => Description = value; }
    string IPlayerControl.Triggers { get => Triggers; set => Triggers = value; }
    bool IPlayerControl.Visible { get => Visible; set => Visible = value; }
    /// <summary>
    /// The getter returns a fresh list of the children, so changes to the returned list do not
    /// reach Controls.
    /// </summary>
    IList<IPlayerControl>? IPlayerControl.Controls
    {
        get
        {
            if (Controls == null)
            {
                // A control with no child list has no controls to return.
                return null;
            }
            List<IPlayerControl> controls = [];
            foreach (PlayerControl control in Controls)
            {
                controls.Add(control);
            }
            return controls;
        }
        set
        {
            // The setter replaces the children in place: the list is created if missing and
            // cleared before it is refilled.
            Controls ??= new PlayerControls();
            Controls.Clear();
            foreach (IPlayerControl control in value)
            {
                // Only PlayerControl items can be stored in the child list.
                if (control is PlayerControl playerControl)
                {
                    Controls.Add(playerControl);
                }
            }
        }
    }
}
