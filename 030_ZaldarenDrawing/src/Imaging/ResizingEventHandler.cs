/*
 * Delegate type for handlers that receive the sender and a ResizingEventArgs.
 */
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging;

public delegate void ResizingEventHandler( object sender
                                           , ResizingEventArgs e );
