/*
 * Public variant for the pin pointer that inherits the pointer-with-face border command unchanged.
 */
namespace ElbeLia.Commands
{
    public sealed class RibbonDialPointerWithPinOutlineCommand : RibbonDialPointerWithFaceOutlineCommand
    {
        public RibbonDialPointerWithPinOutlineCommand()
        {
        }
    }
}
