namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// A movie of its own that a shape's export carries beside its metafiles. The caller that would
/// build the list (the text box's GetExternalSwfs) is not in the code, so nothing says what one
/// holds; <see cref="Emf2Swf.Add"/> takes the list and writes none.
/// </summary>
public sealed class ExternalSwf
{
}
