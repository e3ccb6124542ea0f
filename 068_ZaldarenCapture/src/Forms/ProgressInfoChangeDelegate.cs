/*
 * Delegate that receives changed progress text, which may be null.
 */
namespace Zaldaren.Capture.Forms;

public delegate void ProgressInfoChangeDelegate(string? value);
