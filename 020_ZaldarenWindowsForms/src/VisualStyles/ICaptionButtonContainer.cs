/*
 * Container reporting whether it is a tool window and whether it is active.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public interface ICaptionButtonContainer
    {
        bool IsToolWindow { get; }
        bool IsActive { get; }
    }
}
