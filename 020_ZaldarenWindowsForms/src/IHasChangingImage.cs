namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Marks a command whose image changes while it lives, so the controls that show it take each new image.
    /// </summary>
    public interface IHasChangingImage
    {
    }
}
