namespace Zaldaren.Windows.Forms.Forms
{
    /// <summary>
    /// Interface for the application main form.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>
        /// Gets the current view the main form is displaying.
        /// </summary>
        /// <value>The current view.</value>
        int CurrentView { get; }
    }
}
