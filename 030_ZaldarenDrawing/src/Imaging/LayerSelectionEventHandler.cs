/*
 * Delegate type for handlers that receive the sender and a LayerSelectionEventArgs.
 */
using System.Drawing.Drawing2D;
namespace Zaldaren.Drawing.Imaging
{
    public delegate void LayerSelectionEventHandler(object sender
        , LayerSelectionEventArgs e);
}
