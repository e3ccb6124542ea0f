/*
 * Public variant for the pin pointer; text, tooltip and fill behaviour come unchanged from the
 * pointer-with-face fill command.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialPointerWithPinFillCommand : RibbonDialPointerWithFaceFillCommand
    {
        public RibbonDialPointerWithPinFillCommand()
        {
        }
    }
}
