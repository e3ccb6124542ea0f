/*
 * Delegate type for handlers that receive the sender and an EditEventArgs.
 */
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging;

public delegate void EditEventHandler( object sender
                                       , EditEventArgs e );
