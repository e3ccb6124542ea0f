/*
 * Callback signature for handing a finished thumbnail, with its state, to a listener.
 */
namespace Zaldaren.Design;

public delegate void ThumbnailReadyDelegate(ThumbnailReadyEventArgs e);
