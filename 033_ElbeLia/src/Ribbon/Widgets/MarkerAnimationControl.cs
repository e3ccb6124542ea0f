/*
 * Declares the handler signature raised when a marker animation is selected.
 */
namespace ElbeLia.Ribbon.Widgets;

using System.Windows.Forms;
using Zaldaren.Design;

public delegate void MarkerAnimationSelectedEventHandler(object sender, MarkerAnimationSelectedEventArgs e);
