/*
 * Delegate type for handlers that receive the sender and a LayerEventArgs.
 */
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging;

public delegate void LayerEventHandler( object sender
                                        , LayerEventArgs e );
