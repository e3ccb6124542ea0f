// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the native scope that
// switched a device context to GDI's advanced graphics mode (for world transforms) and back. The
// stand-in's device contexts keep their transform themselves, so no such scope is opened.
namespace Zaldaren.Text.Platform
{
    internal struct GraphicsModeScope
    {
        public int PreviousMode;
    }
}
