/*
 * Delegate type for handlers that receive the sender and a LayerMoveEventArgs.
 */
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging;

public delegate void LayerMoveEventHandler( object sender
                                            , LayerMoveEventArgs e );
