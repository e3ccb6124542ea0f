/*
 * Declares two event handler signatures. One is for a selected control variable. The other is for
 * a selected update action on a draggable control.
 */
namespace ElbeLia.Ribbon.Widgets;

using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;

public delegate void ControlVariableSelectedEventHandler(object sender, ControlVariableSelectedEventArgs e);

public delegate void DraggableControlUpdateActionSelectedEventHandler(object sender, DraggableControlUpdateActionSelectedEventArgs e);
