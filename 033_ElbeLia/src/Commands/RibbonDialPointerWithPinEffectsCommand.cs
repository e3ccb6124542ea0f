/*
 * Public variant for the pin pointer that inherits the pointer-with-face effects command
 * unchanged.
 */
namespace ElbeLia.Commands
{
    public sealed class RibbonDialPointerWithPinEffectsCommand : RibbonDialPointerWithFaceEffectsCommand
    {
        public RibbonDialPointerWithPinEffectsCommand()
        {
        }
    }
}
