/*
 * Painter modes: none, once or always, implicitly numbered 0 to 2.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public enum PainterMode
    {
        None,
        Once,
        Always
    }
}
